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
            // MemberConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Grid);
            this.Name = "MemberConfigurationControl";
            this.Size = new System.Drawing.Size(405, 256);
            this.ResumeLayout(false);
        }

        #endregion

        public torneTec.Visualization.PropertyGrid.XGrid Grid;
    }
}
