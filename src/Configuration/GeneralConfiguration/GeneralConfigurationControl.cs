/*
 * Wizard pane that lets the user pick a platform from a combo box and edit a configuration object
 * in a property grid, with an information label at the bottom. The owner fills the list through
 * ComboBoxItems, hands over the object to edit through GridObject, and reacts to
 * SelectedPlatformChanged by reading SelectedPlatform.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using torneTec.Common.UndoService;
using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;

namespace torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration
{
    public partial class GeneralConfigurationControl : WizardUserControl
    {
        #region Event Handling

        /// <summary>
        /// Raised with this control as sender whenever the combo box selection index changes,
        /// including a change made in code through SelectedPlatform.
        /// </summary>
        public event EventHandler SelectedPlatformChanged;

        #endregion

        // ------------------------------------------------------------
        // - Constructor -
        // ------------------------------------------------------------
        #region Constructors
        public GeneralConfigurationControl()
        {
            // Set before InitializeComponent; the base class reports it to the help system through
            // IHelpIDSupporter.
            HelpID = 41050;
            InitializeComponent();
            availableComboBox.SelectedIndexChanged += new EventHandler(availableComboBox_SelectedIndexChanged);
        }
        #endregion

        private void availableComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedPlatformChanged != null)
                SelectedPlatformChanged(this, e);
        }

        #region Setters
        public object GridObject
        {
            set
            {
                // Currently, we don't use the Undo service
                Grid.SetSelectedObject(value, null);
            }
        }

        public object[] ComboBoxItems
        {
            set
            {
                // Clearing first keeps the list equal to the given array; the previous selection
                // is dropped, so the owner may need to set SelectedPlatform again.
                availableComboBox.Items.Clear();
                availableComboBox.Items.AddRange(value);
            }
        }
        #endregion

        #region Getters
        public object SelectedPlatform
        {
            get
            {
                return availableComboBox.SelectedItem;

            }
            set
            {
                availableComboBox.SelectedItem = value;
            }
        }

        public string InformationText
        {
            get { return InfoText.Text; }
            set { InfoText.Text = value; }
        }
        #endregion
    }
}
