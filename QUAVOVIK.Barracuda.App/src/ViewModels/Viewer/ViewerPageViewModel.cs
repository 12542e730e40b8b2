/*
 * Tracks whether the viewer's service mode section is visible and opens the loop teach-in page for
 * a chosen loop. Visibility is read from the device once when the view model is built, then
 * follows every service mode activation message.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.ServiceMode;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;

namespace QUAVOVIK.Barracuda.App.ViewModels.Viewer
{
    public class ViewerPageViewModel : BleCommonBaseViewModel
    {
        private bool _serviceModeVisible;
        public bool ServiceModeVisible
        {
            get => _serviceModeVisible;
            set => SetProperty(ref _serviceModeVisible, value);
        }

        public ViewerPageViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
        {
            Init();
            WeakReferenceMessenger.Default.Register<ServiceModeActivationMessage>(this, (m, e) =>
            {
                ServiceModeVisible = e.Value == Activation.Active;
            });
        }

        public async void Init()
        {
            MessageReportWithData<Activation> report = await CommandFetcher.GetServiceMode();
            // A failed fetch leaves visibility at its previous value, which is false at first.
            if (report.Status != MessageReportStatus.Success) return;

            ServiceModeVisible = report.Result.Value == Activation.Active;
        }

        public void GoToLoopTeachInPage(LoopData selectedLoop)
        {
            // The dictionary tells the teach-in page that it was opened from the viewer popup and
            // which loop to use.
            GoToPage("LoopTeachInPage", new Dictionary<string, object>
            {
                { "FromViewerPopup", true },
                { "SelectedLoop", selectedLoop }
            }, false);
        }
    }
}
