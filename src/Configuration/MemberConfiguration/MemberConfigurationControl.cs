/*
 * Wizard pane holding a property grid for the member configuration, with Add and Remove buttons
 * beneath it. The buttons only raise AddButtonClicked or RemoveButtonClicked, so adding or
 * removing members and then resetting GridObject is left to the subscriber.
 */
using System;
using System.Windows.Forms;

using torneTec.Common.UndoService;
using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    public partial class MemberConfigurationControl : WizardUserControl
    {
        #region Event Handling
        public event EventHandler AddButtonClicked;
        public event EventHandler RemoveButtonClicked;
        #endregion

        public MemberConfigurationControl()
        {
            HelpID = 41051;
            InitializeComponent();
        }


        /// <summary>
        /// Wired to the Add button in InitializeComponent; a new EventArgs is sent rather than the
        /// click arguments.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            if (AddButtonClicked != null)
                AddButtonClicked(this, new EventArgs());
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (RemoveButtonClicked != null)
                RemoveButtonClicked(this, new EventArgs());
        }

        #region Setter
        public object GridObject
        {
            set
            {
                // Currently, we don't use the Undo service
                Grid.SetSelectedObject(value, null);
            }
        }
        #endregion
    }
}
