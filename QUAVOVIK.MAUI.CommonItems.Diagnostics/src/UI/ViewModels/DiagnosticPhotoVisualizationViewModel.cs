/*
 * Shows one diagnostic photo, with the image and its list both supplied through Shell navigation
 * under the keys "Image" and "ImageList". DeleteCommand removes the current image from that list
 * and navigates back one level.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Collections.ObjectModel;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

[QueryProperty(nameof(Sample), "ImageList")]
[QueryProperty(nameof(CurrentImage), "Image")]
public class DiagnosticPhotoVisualizationViewModel : BaseViewModel
{
    #region Attributes

    private Image _currentImage;
    private ObservableCollection<Image> _sample;

    public Image CurrentImage
    {
        get => _currentImage;
        set => SetProperty(ref _currentImage, value);
    }

    public ObservableCollection<Image> Sample
    {
        get => _sample;
        set => SetProperty(ref _sample, value);
    }

    public AsyncCommand DeleteCommand { get; set; }

    #endregion Attributes

    #region Methods

    public DiagnosticPhotoVisualizationViewModel()
    {
        // Starts as an empty list so Sample is never null before navigation supplies one.
        Sample = [];

        DeleteCommand = new AsyncCommand(Delete);
    }

    private async Task Delete()
    {
        // If CurrentImage is not found in Sample, Remove leaves the list unchanged, and the page
        // still navigates back.
        Sample.Remove(CurrentImage);
        await Shell.Current.GoToAsync("../");
    }

    #endregion Methods
}
