/*
 * Event data that tells a wizard-page handler which pane action occurred, such as finish or
 * cancel.
 */
using System;

namespace torneTec.MPExperimentAdapter.Configuration
{
    public class WizardPaneEventArgs : EventArgs
    {
        public WizardPaneEventArgs(WizardPaneAction action)
        {
            Action = action;
        }
        public WizardPaneAction Action { get; set; }
    }
}
