/*
 * Feedback page that builds its XAML layout, then takes its ShareExperienceViewModel from the
 * dependency resolver as binding context.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.UserFeedback;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.UserFeedback;

public partial class ShareExperiencePage : ContentPage
{
    public ShareExperiencePage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<ShareExperienceViewModel>();
    }
}
