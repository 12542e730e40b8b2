/*
 * Code-behind for the device connection page: loads its compiled XAML, binds it to a
 * DeviceConnectionViewModel from the dependency resolver, and blocks the back button.
 */
using QUAVOVIK.Barracuda.App.Commons.Popup.Alert.Model;
using QUAVOVIK.Barracuda.App.Commons.Popup.Alert.Service;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Barracuda.App.ContractImpl;
using QUAVOVIK.Barracuda.App.Commons.Ecosystem;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceConnectionPage : ContentPage
    {
        public DeviceConnectionPage()
        {
            InitializeComponent();
            BindingContext = DependencyResolver.Resolve<DeviceConnectionViewModel>();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does not
        /// leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
