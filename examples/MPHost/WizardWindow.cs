/*
 * Hosts the wizard pages in a modal form. The constructor keeps the pages, sizes the window and
 * wires the buttons. ShowPage swaps in one page at a time, calling PaneLeft on the old page and
 * PaneEntered on the new one. UpdateButtons recomputes the button states after every page switch
 * and every configuration change. Finish and Cancel close the form through their DialogResult, and
 * OnFormClosed then notifies every page once.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Wizard;

namespace MPHost
{
    /// <summary>
    /// The host's wizard window: shows the provided pages one at a time with Back, Next, Finish and
    /// Cancel, lets Next through only when the page allows it and Finish only when every page is
    /// complete, and tells the pages when they are entered or left and how the wizard ended.
    /// </summary>
    internal sealed class WizardWindow : Form
    {
        private readonly Control[] pages;
        private readonly Button back = new Button { Text = "< Back" };
        private readonly Button next = new Button { Text = "Next >" };
        private readonly Button finish = new Button { Text = "Finish", DialogResult = DialogResult.OK };
        private readonly Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private int current = -1;

        public WizardWindow(object[] providedPages)
        {
            // Only controls that implement IWizardPane are kept. The later casts also assume every
            // page implements the caption, next-page and flow-control interfaces. With no pages,
            // Max throws InvalidOperationException.
            pages = providedPages.OfType<Control>().Where(p => p is IWizardPane).ToArray();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            // RightToLeft flow puts the first control added at the right edge, so the buttons read
            // Back, Next, Finish, Cancel from left to right.
            buttons.Controls.AddRange(new Control[] { cancel, finish, next, back });
            Controls.Add(buttons);
            // Pages of 400x300 and 500x250 with a 35-pixel button strip give a client area of
            // 500x335.
            ClientSize = new System.Drawing.Size(pages.Max(p => p.Width), pages.Max(p => p.Height) + buttons.Height);
            CancelButton = cancel;
            // Back and Next are clicked only while UpdateButtons has them enabled, which keeps the
            // index inside the pages array.
            back.Click += (sender, e) => ShowPage(current - 1);
            next.Click += (sender, e) => ShowPage(current + 1);
            foreach (IWizardPaneFlowControl page in pages.OfType<IWizardPaneFlowControl>())
            {
                page.PaneConfigurationChanged += (sender, e) => UpdateButtons();
            }
            // Because current starts at -1, the first ShowPage calls no PaneLeft.
            ShowPage(0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (IWizardPane page in pages)
            {
                // Closing the dialog any way other than Finish leaves a result other than OK, so
                // the pages are told the wizard was canceled.
                if (DialogResult == DialogResult.OK)
                {
                    page.WizardFinished();
                }
                else
                {
                    page.WizardCanceled();
                }
            }
            base.OnFormClosed(e);
        }

        private void ShowPage(int index)
        {
            if (current >= 0)
            {
                ((IWizardPane)pages[current]).PaneLeft();
                Controls.Remove(pages[current]);
            }
            current = index;
            pages[current].Dock = DockStyle.Fill;
            Controls.Add(pages[current]);
            // Bringing the page to the front makes it dock last, so it fills the space left above
            // the bottom button strip.
            pages[current].BringToFront();
            Text = ((IWizardCaptionStringProvider)pages[current]).CaptionString;
            ((IWizardPane)pages[current]).PaneEntered();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            back.Enabled = current > 0;
            // Next needs both a following page and the current page's permission.
            next.Enabled = current < pages.Length - 1 && ((IWizardInhibitNextPage)pages[current]).IsSwitchToNextPageAllowed;
            // Finish checks every page, not just the one shown.
            finish.Enabled = pages.All(p => ((IWizardPaneFlowControl)p).PaneConfigurationComplete);
        }
    }
}
