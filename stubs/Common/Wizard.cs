// Stand-in for the host program's framework, written from the project's callers:
// torneTec.Common.Wizard, torneTec.Common.HelpAccess, torneTec.Common.UndoService.
using System;
using System.Collections.Generic;

namespace torneTec.Common.Wizard
{
    /// <summary>
    /// A page of the host's wizard, told when it is entered or left and when the wizard ends.
    /// </summary>
    public interface IWizardPane
    {
        /// <summary>The page has been shown.</summary>
        void PaneEntered();

        /// <summary>The page is being left for another page.</summary>
        void PaneLeft();

        /// <summary>The wizard was canceled.</summary>
        void WizardCanceled();

        /// <summary>The wizard was finished.</summary>
        void WizardFinished();
    }

    /// <summary>
    /// A page that gives the caption the wizard shows for it.
    /// </summary>
    public interface IWizardCaptionStringProvider
    {
        /// <summary>The page's caption.</summary>
        string CaptionString { get; }
    }

    /// <summary>
    /// A page that can be enabled or disabled.
    /// </summary>
    public interface IWizardEnabledControl
    {
        /// <summary>Whether the wizard shows the page.</summary>
        bool PaneEnabled { get; }

        /// <summary>Raised when <see cref="PaneEnabled"/> may have changed.</summary>
        event EventHandler PaneEnabledChanged;
    }

    /// <summary>
    /// A page that can keep the wizard from moving to the next page.
    /// </summary>
    public interface IWizardInhibitNextPage
    {
        /// <summary>Whether the wizard may move to the next page.</summary>
        bool IsSwitchToNextPageAllowed { get; }
    }

    /// <summary>
    /// A page that tells whether its configuration is complete.
    /// </summary>
    public interface IWizardPaneFlowControl
    {
        /// <summary>Raised when the page's configuration changed.</summary>
        event EventHandler PaneConfigurationChanged;

        /// <summary>Whether the page's configuration is complete, so the wizard may finish.</summary>
        bool PaneConfigurationComplete { get; }
    }
}

namespace torneTec.Common.HelpAccess
{
    /// <summary>
    /// An object with a help topic.
    /// </summary>
    public interface IHelpIDSupporter
    {
        /// <summary>The help topic's id.</summary>
        int HelpID { get; }
    }
}

namespace torneTec.Common.UndoService
{
    /// <summary>
    /// The undo stack of the host's editors; the project's grids are handed none.
    /// </summary>
    public class UndoStack
    {
    }
}
