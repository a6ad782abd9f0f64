namespace torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration
{
    partial class GeneralConfigurationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Grid = new global::torneTec.Visualization.PropertyGrid.XGrid();
            this.availableComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.InfoText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Grid
            // 
            this.Grid.AccessibleName = "";
            this.Grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Grid.CellBackgroundColor = System.Drawing.SystemColors.Window;
            this.Grid.DisplayMode = global::torneTec.Visualization.PropertyGrid.DisplayMode.Local;
            this.Grid.FooterHeight = 94;
            this.Grid.FooterVisible = true;
            this.Grid.HeaderVisible = false;
            this.Grid.IsReadOnly = false;
            this.Grid.IsStoreExpandableStateActive = true;
            this.Grid.Location = new System.Drawing.Point(6, 62);
            this.Grid.Name = "Grid";
            this.Grid.PropertyChangeCounter = 0;
            this.Grid.SelectedObject = null;
            this.Grid.SelectedObjects = null;
            this.Grid.Size = new System.Drawing.Size(337, 274);
            this.Grid.TabIndex = 0;
            this.Grid.TableCellBackgroundColor = System.Drawing.SystemColors.Window;
            this.Grid.UndoStack = null;
            this.Grid.ViewMode = global::torneTec.Visualization.PropertyGrid.ViewMode.Integrated;
            this.Grid.ViewSerial = false;
            // 
            // availableComboBox
            // 
            this.availableComboBox.FormattingEnabled = true;
            this.availableComboBox.Location = new System.Drawing.Point(6, 18);
            this.availableComboBox.Name = "availableComboBox";
            this.availableComboBox.Size = new System.Drawing.Size(121, 21);
            this.availableComboBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Available Platforms:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "General Configuration:";
            // 
            // InfoText
            // 
            this.InfoText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InfoText.AutoSize = true;
            this.InfoText.Location = new System.Drawing.Point(3, 339);
            this.InfoText.Name = "InfoText";
            this.InfoText.Size = new System.Drawing.Size(0, 13);
            this.InfoText.TabIndex = 4;
            // 
            // GeneralConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.InfoText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.availableComboBox);
            this.Controls.Add(this.Grid);
            this.Name = "GeneralConfigurationControl";
            this.Size = new System.Drawing.Size(343, 352);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private torneTec.Visualization.PropertyGrid.XGrid Grid;
        private System.Windows.Forms.ComboBox availableComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label InfoText;

    }
}
