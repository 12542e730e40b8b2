/*
 * Shows a captcha page and lets a caller await whether the view model marked the captcha as
 * validated, resolved when the page disappears. Entry focus changes go to a shared handler that
 * adjusts the scroll layout for the on-screen keyboard.
 */
using System;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountCreation
{
    public partial class CaptchaPage : ContentPage
    {

        private readonly TaskCompletionSource<bool> _pageClosedCompletionSource;

        public CaptchaPage()
        {
            InitializeComponent();
            BindingContext = new CaptchaPageViewModel();
            _pageClosedCompletionSource = new TaskCompletionSource<bool>();
        }

        /// <summary>
        /// The returned task stays pending until the page first disappears.
        /// </summary>
        public Task<bool> IsCaptchaValidated()
        {
            return _pageClosedCompletionSource.Task;
        }


        private void CaptchaPage_OnDisappearing(object sender, EventArgs e)
        {
            var viewModel = (CaptchaPageViewModel)BindingContext;
            // TrySetResult keeps later disappearances from throwing; the first value captured
            // stays final.
            _pageClosedCompletionSource.TrySetResult(viewModel.CaptchaValidated);
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
        }
    }
}
