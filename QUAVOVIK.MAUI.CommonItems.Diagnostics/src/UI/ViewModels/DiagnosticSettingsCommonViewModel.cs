/*
 * Base view model for a diagnostic settings screen. It shows a loading popup, asks the subclass
 * for data through LoadData, stores the result in AllSettings, lets the subclass react through
 * AfterDataLoaded, then reveals the list and closes the popup.
 */
using Microsoft.Maui.Controls;
using MvvmHelpers;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels
{
    public abstract class DiagnosticSettingsCommonViewModel : BaseViewModel
    {
        private ObservableRangeCollection<DiagnosticDataModel> _allSettings;
        private bool _showSettingsList;

        public ObservableRangeCollection<DiagnosticDataModel> AllSettings
        {
            get => _allSettings;
            set => SetProperty(ref _allSettings, value);
        }
        public bool ShowSettingsList
        {
            get => _showSettingsList;
            set => SetProperty(ref _showSettingsList, value);
        }

        public abstract Task<ObservableRangeCollection<DiagnosticDataModel>> LoadData();

        public virtual Task AfterDataLoaded(ObservableRangeCollection<DiagnosticDataModel> loadedData)
        {
            return Task.CompletedTask;
        }
        internal async Task InternalLoadData()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // The popup task is discarded so loading starts while the popup is shown, and the
            // popup is closed by hand on both return paths.
            _ = Shell.Current.ShowPopupAsync(loader);

            var parameters = await LoadData();

            // A null result hides the list and skips AfterDataLoaded.
            if (parameters == null)
            {
                loader.Close();
                ShowSettingsList = false;
                return;
            }

            AllSettings = parameters;

            // AfterDataLoaded runs before ShowSettingsList turns true, so changes made by the
            // subclass happen before the list is shown.
            await AfterDataLoaded(parameters);

            ShowSettingsList = true;

            // Small delay to let the ObservableCollection trigger on the UI
            await Task.Delay(250);
            loader.Close();
        }
    }
}
