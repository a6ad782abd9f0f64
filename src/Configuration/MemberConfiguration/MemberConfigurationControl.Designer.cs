using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.UndoService;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    public partial class MemberConfigurationControl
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
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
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
            this.Grid.FooterHeight = 90;
            this.Grid.FooterVisible = true;
            this.Grid.HeaderVisible = true;
            this.Grid.IsReadOnly = false;
            this.Grid.IsStoreExpandableStateActive = true;
            this.Grid.Location = new System.Drawing.Point(0, 0);
            this.Grid.Name = "Grid";
            this.Grid.PropertyChangeCounter = 0;
            this.Grid.SelectedObject = null;
            this.Grid.SelectedObjects = null;
            this.Grid.Size = new System.Drawing.Size(402, 218);
            this.Grid.TabIndex = 0;
            this.Grid.TableCellBackgroundColor = System.Drawing.SystemColors.Window;
            this.Grid.UndoStack = null;
            this.Grid.ViewMode = global::torneTec.Visualization.PropertyGrid.ViewMode.Integrated;
            this.Grid.ViewSerial = false;
            // 
            // addButton
            // 
            this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.addButton.Location = new System.Drawing.Point(246, 226);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.removeButton.Location = new System.Drawing.Point(327, 226);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // MemberConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.Grid);
            this.Name = "MemberConfigurationControl";
            this.Size = new System.Drawing.Size(405, 256);
            this.ResumeLayout(false);
        }

        #endregion

        public torneTec.Visualization.PropertyGrid.XGrid Grid;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
    }
}
