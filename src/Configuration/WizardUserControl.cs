/*
 * Base user control for wizard panes that answers each wizard question through a settable delegate
 * and forwards notifications as events. Answers to enabled, next-page and completeness fall back
 * to true while their delegate is unset, and the caption falls back to ToString(). Subclasses set
 * HelpID, and owners wire the delegates and subscribe to PaneAction, PaneEnabledChanged and
 * PaneConfigurationChanged.
 */
using System;
using System.Windows.Forms;

using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;

namespace torneTec.MPExperimentAdapter.Configuration
{
    public class WizardUserControl : UserControl, IWizardPane, IWizardCaptionStringProvider, IWizardEnabledControl, IWizardInhibitNextPage, IWizardPaneFlowControl, IHelpIDSupporter
    {
        #region IWizardPane members
        public event EventHandler<WizardPaneEventArgs> PaneAction;

        /// <summary>
        /// Each of these four wizard callbacks raises PaneAction with the matching WizardPaneAction
        /// value and does nothing when no handler is attached.
        /// </summary>
        public void PaneEntered()
        {
            if (PaneAction != null)
                PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.PaneEntered));
        }

        public void PaneLeft()
        {
            if (PaneAction != null)
                PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.PaneLeft));
        }

        public void WizardCanceled()
        {
            if (PaneAction != null)
                PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.WizardCanceled));
        }

        public void WizardFinished()
        {
            if (PaneAction != null)
                PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.WizardFinished));
        }
        #endregion

        #region IWizardCaptionStringProvider members
        public string CaptionString
        {
            get
            {
                if (CaptionStringFunctor != null)
                    return CaptionStringFunctor();
                else
                    return this.ToString();
            }
        }

        StringProvider _captionStringHandler;

        public StringProvider CaptionStringFunctor
        {
            get { return _captionStringHandler; }
            set { _captionStringHandler = value; }
        }
        #endregion

        #region IWizardEnabledControl members
        /// <summary>
        /// True when no delegate is set; otherwise the delegate decides on every read, so the value
        /// is never cached.
        /// </summary>
        public bool PaneEnabled
        {
            get
            {
                return PaneEnabledFunctor == null || PaneEnabledFunctor();
            }
        }

        public BoolProvider PaneEnabledFunctor
        {
            get;
            set;
        }

        public event EventHandler PaneEnabledChanged;

        private EventHandler _paneEnabledHandler;
        public EventHandler PaneEnabledHandler
        {
            get { return _paneEnabledHandler; }
            // The stored delegate becomes the given one with OnPaneEnabled appended, so whoever
            // invokes PaneEnabledHandler also raises PaneEnabledChanged; assigning null leaves
            // only OnPaneEnabled.
            set
            {
                if (this.PaneEnabledHandler != null)
                {
                    _paneEnabledHandler -= OnPaneEnabled;
                }
                _paneEnabledHandler = value;
                _paneEnabledHandler += OnPaneEnabled;
            }
        }

        private void OnPaneEnabled(object o, EventArgs e)
        {
            if (PaneEnabledChanged != null)
                PaneEnabledChanged(o, e);
        }
        #endregion

        #region IWizardInhibitNextPage members
        /// <summary>
        /// Same rule as PaneEnabled: an unset delegate allows moving to the next page.
        /// </summary>
        public bool IsSwitchToNextPageAllowed
        {
            get
            {
                return NextPageAllowedFunctor == null || NextPageAllowedFunctor();
            }
        }

        public BoolProvider NextPageAllowedFunctor { get; set; }
        #endregion

        #region IWizardPaneFlowControl members
        public event EventHandler PaneConfigurationChanged;

        public bool PaneConfigurationComplete
        {
            get
            {
                return ConfigurationCompleteFunctor == null || ConfigurationCompleteFunctor();
            }
        }

        public BoolProvider ConfigurationCompleteFunctor
        {
            get;
            set;
        }

        /// <summary>
        /// Public with an event-handler signature so it can be attached directly to a change event;
        /// it passes the original sender on, not this control.
        /// </summary>
        public void OnConfigurationChanged(object o, EventArgs e)
        {
            if (PaneConfigurationChanged != null)
                PaneConfigurationChanged(o, e);
        }
        #endregion

        #region IHelpIDSupporter
        protected virtual int HelpID
        {
            get;
            set;
        }

        /// <summary>
        /// The explicit implementation exposes the protected, settable HelpID as read-only to the
        /// help system.
        /// </summary>
        int IHelpIDSupporter.HelpID
        {
            get
            {
                return HelpID;
            }
        }
        #endregion
    }
}
