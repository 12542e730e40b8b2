/*
 * Code-behind for a XAML page that builds its controls and binds them to a view model obtained
 * from the dependency resolver.
 */
using QUAVOVIK.Barracuda.App.ViewModels.UserFeedback;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.UserFeedback
{
    public partial class ThankYouForFeedbackPage : ContentPage
    {
        #region Constructor

        public ThankYouForFeedbackPage()
        {
            // Creates the controls declared in the page's XAML, which the binding context set next
            // then applies to.
            InitializeComponent();
            // Resolve the corresponding ViewModel
            BindingContext = DependencyResolver.Resolve<ThankYouForFeedbackViewModel>();
        }

        #endregion
    }
}
