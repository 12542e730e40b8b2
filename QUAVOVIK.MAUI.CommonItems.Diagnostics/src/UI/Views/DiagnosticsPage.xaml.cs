/*
 * Builds a three-tab diagnostics page and fills each tab's content when that tab is selected. The
 * constructor adds the tabs, and only the first gets content up front; the selection handler then
 * sets the selected tab's content, creating new general and log views on every visit while reusing
 * one settings view.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views
{
    public partial class DiagnosticsPage : ContentPage
    {
        /// <summary>
        /// Created on the first visit to the second tab and reused afterwards, so that tab keeps
        /// its state across switches.
        /// </summary>
        private DiagnosticsSettingsView _settingsView;

        public DiagnosticsPage()
        {
            InitializeComponent();

            this.DiagnosticsTabView.Items.Add(new TabViewItem()
            {
                HeaderText = CommonResources.DIAGNOSTICS_GENERAL,
                Content = new DiagnosticsGeneralView()
            });

            this.DiagnosticsTabView.Items.Add(new TabViewItem()
            {
                HeaderText = CommonResources.DIAGNOSTICS_ALL_SETTINGS
            });

            this.DiagnosticsTabView.Items.Add(
                new TabViewItem() { HeaderText = CommonResources.DIAGNOSTICS_EVENT_LOGS });
        }

        private void DiagnosticsTabView_OnSelectionChanged(object sender, EventArgs e)
        {
            // The content change is posted to the main thread, so it runs later rather than inside
            // this handler, and UI objects are touched only there.
            Task.Factory.StartNew(() =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The indices follow the order the tabs were added in the constructor; any
                    // other index leaves the content unchanged.
                    switch (this.DiagnosticsTabView.SelectedIndex)
                    {
                        case 0:
                        {
                            this.DiagnosticsTabView.SelectedItem.Content = new DiagnosticsGeneralView();

                            break;
                        }

                        case 1:
                        {
                            this.DiagnosticsTabView.SelectedItem.Content =
                                this._settingsView ??= new DiagnosticsSettingsView();

                            break;
                        }

                        case 2:
                        {
                            this.DiagnosticsTabView.SelectedItem.Content = new DiagnosticsLogsView();

                            break;
                        }
                    }
                });
            });
        }
    }
}
