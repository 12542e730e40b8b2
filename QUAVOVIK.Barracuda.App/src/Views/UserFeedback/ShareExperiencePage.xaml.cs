using QUAVOVIK.Barracuda.App.ViewModels.UserFeedback;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.UserFeedback;

// Disable obsolete warning.
#pragma warning disable CS0618

/// <summary>
/// Page for Sharing the User Experience
/// </summary>
public partial class ShareExperiencePage : ContentPage
{

    /// <summary>
    /// Initializes a new instance of the <see cref="ShareExperiencePage" /> class.
    /// </summary>
    public ShareExperiencePage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<ShareExperienceViewModel>();
    }
}
