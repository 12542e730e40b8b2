/*
 * Backs a page where the user fills in a diagnostic or installation report, attaches up to five
 * photos and sends it. Shell query parameters set IsInstallation, MustAddEmail and
 * MustAddSensorId, and these decide which data forms Send validates and which message and
 * recipients it sends. Photos from the gallery or the camera are copied into a cache folder and
 * compressed, and the compressed copy is added to Sample as an Image; CheckPhotosVisibility
 * refreshes the counter and the add button after each change. The constructor empties that cache
 * folder, and Init must be awaited separately to load the sensor name.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.PhotoManagement;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers.ImageCompression;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using NativeMedia;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

/// <summary>
/// Shell navigation fills these three properties from query parameters of the same names, after the
/// constructor has already run.
/// </summary>
[QueryProperty(nameof(IsInstallation), nameof(IsInstallation))]
[QueryProperty(nameof(MustAddEmail), nameof(MustAddEmail))]
[QueryProperty(nameof(MustAddSensorId), nameof(MustAddSensorId))]
public class DiagnosticReportViewModel : BaseViewModel
{
    /// <summary>
    /// Caps Sample: AddPhoto refuses beyond it, SelectPhotos asks the picker for only the remaining
    /// slots, and the counter text shows it as the denominator.
    /// </summary>
    private const int MAX_PHOTOS = 5;
    private const string PHOTO_CACHE_DIRECTORY_NAME = "diagnostic_photos";
    private readonly IDiagnosticsReportInitializer _reportInitializer;
    private readonly IDiagnosticsReportSender _reportSender;
    /// <summary>
    /// Computed once in the constructor; SelectPhotos and TakePhoto rebuild the same path from
    /// FileSystem.CacheDirectory and the same folder name.
    /// </summary>
    private readonly string _diagnosticPhotosDirectoryPath;
    private string _technicalSupportMail;
    private string _model;
    private string _location;
    private string _diagnosticMessage;
    private string _installationNote;
    private string _navigationTitle;
    private string _sensorName;
    /// <summary>
    /// Holds Image controls whose sources are the compressed cached copies; this collection is what
    /// Send attaches to the report.
    /// </summary>
    private ObservableCollection<Image> _sample;
    private bool _isPhotosVisible;
    private string _totalPhotosText;
    private bool _isInstallation;
    private string _diagnosticMessageCharactersText;
    private string _installationNoteCharactersText;
    private string _messageLengthText;
    private string _operatorBrandModelLengthText;
    private string _sensorLocationLengthText;
    private bool _isAddPhotoEnabled;
    private bool _mustAddEmail;
    private bool _mustAddSensorId;
    /// <summary>
    /// Nullable, so Send can treat null as missing when MustAddSensorId is set.
    /// </summary>
    private int? _sensorId;
    private string _email;
    

    /// <summary>
    /// MODEL PROPERTIES
    /// </summary>

    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    public string Model
    {
        get => _model;
        set => SetProperty(ref _model, value);
    }
    
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
    public string Location
    {
        get => _location;
        set => SetProperty(ref _location, value);
    }
    
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName="VALIDATION_REQUIRED")]
    [Display(Name = "DIAGNOSTIC_REPORT_MESSAGE",ResourceType = typeof(CommonResources))]
    public string DiagnosticMessage
    {
        get => _diagnosticMessage;
        set => SetProperty(ref _diagnosticMessage, value);
    }
    
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName="VALIDATION_REQUIRED")]
    [Display(Name = "INSTALLATION_REPORT_NOTE",ResourceType = typeof(CommonResources))]
    public string InstallationNote
    {
        get => _installationNote;
        set => SetProperty(ref _installationNote, value);
    }
    
    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);
    }
    
    public string SensorName
    {
        get => _sensorName;
        set => SetProperty(ref _sensorName, value);
    }
    
    public ObservableCollection<Image> Sample
    {
        get => _sample;
        set => SetProperty(ref _sample, value);
    }
    
    /// <summary>
    /// For installation reports, the Text of each entry is joined with ";" into the recipient
    /// string; an empty list gives an empty string.
    /// </summary>
    public List<Entry> InstallationRecipients { get; set; } = new(); 
    
    public bool IsPhotosVisible
    {
        get => _isPhotosVisible;
        set => SetProperty(ref _isPhotosVisible, value);
    }

    public string TotalPhotosText
    {
        get => _totalPhotosText;
        set => SetProperty(ref _totalPhotosText, value);
    }
    
    /// <summary>
    /// Only MaxMessageLength is read in this class, by both length-text updaters; the two
    /// 50-character limits are only exposed as properties.
    /// </summary>
    public int MaxMessageLength { get; set; } = 350;

    public int MaxOperatorBrandModelLength { get; set; } = 50;

    public int MaxSensorLocationLength { get; set; } = 50;

    public bool IsInstallation
    {
        get => _isInstallation;
        set
        {
            // Only true changes the title, so false keeps whatever title is already set, normally
            // the diagnostic title set by the constructor.
            SetProperty(ref _isInstallation, value);

            if (value)
            {
                NavigationTitle = CommonResources.INSTALLATION_REPORT;
            }
        }
    }

    public string DiagnosticMessageCharactersText
    {
        get => _diagnosticMessageCharactersText;
        set => SetProperty(ref _diagnosticMessageCharactersText, value);
    }
    
    public string InstallationNoteCharactersText
    {
        get => _installationNoteCharactersText;
        set => SetProperty(ref _installationNoteCharactersText, value);
    }

    public string MessageLengthText
    {
        get => _messageLengthText;
        set => SetProperty(ref _messageLengthText, value);
    }
    
    public string OperatorBrandModelLengthText
    {
        get => _operatorBrandModelLengthText;
        set => SetProperty(ref _operatorBrandModelLengthText, value);
    }

    public string SensorLocationLengthText
    {
        get => _sensorLocationLengthText;
        set => SetProperty(ref _sensorLocationLengthText, value);
    }

    public bool IsAddPhotoEnabled
    {
        get => _isAddPhotoEnabled;
        set => SetProperty(ref _isAddPhotoEnabled, value);
    }
    
    public bool MustAddEmail
    {
        get => _mustAddEmail;
        set => SetProperty(ref _mustAddEmail, value);
    }
    
    public bool MustAddSensorId
    {
        get => _mustAddSensorId;
        set => SetProperty(ref _mustAddSensorId, value);
    }
    
    public int? SensorId
    {
        get => _sensorId;
        set => SetProperty(ref _sensorId, value);
    }
    
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName="VALIDATION_REQUIRED")]
    [RegularExpression(@"^[\p{L}\w\.\-]+@([\p{L}\w-]+\.)+[\p{L}\w]{2,}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    [Display(Name = "ACCOUNT_EMAIL_ADDRESS",ResourceType = typeof(CommonResources))]
    public string EMail
    {
        get => _email;
        set => SetProperty(ref _email, value);
    }
    
    public RadDataForm EmailDataForm { get; set; }
    
    public RadDataForm SensorIdDataForm { get; set; }
    
    public RadDataForm SensorInfoDataForm { get; set; }
    
    public RadDataForm DiagnosticMessageDataForm { get; set; }
    
    public RadDataForm InstallationMessageDataForm { get; set; }
    
    /// <summary>
    /// COMMAND PROPERTIES
    /// </summary>
    
    public AsyncCommand SendCommand { get; set; }
    
    public AsyncCommand AddPhotoCommand { get; set; }
    
    public AsyncCommand<object> DeleteImageCommand { get; set; }

    public AsyncCommand<object> ShowImageCommand { get; set; }
    
    /// <summary>
    /// Constructor
    /// </summary>
    public DiagnosticReportViewModel(IDiagnosticsReportSender diagnosticsReportSender, IDiagnosticsReportInitializer diagnosticsReportInitializer)
    {
        _reportSender = diagnosticsReportSender;
        _reportInitializer = diagnosticsReportInitializer;
        // This folder under the app cache holds both the raw copies and the compressed copies of
        // attached photos.
        _diagnosticPhotosDirectoryPath = Path.Combine(FileSystem.Current.CacheDirectory, PHOTO_CACHE_DIRECTORY_NAME);
        // Sample must exist before CheckPhotosVisibility, which reads its count to set the initial
        // "0/5" text and enable the add button.
        Sample = [];
        CheckPhotosVisibility();
        // Either creates the folder or empties it; the photo methods write into it without
        // creating it, so this call is what makes sure it exists.
        DeletePhotosFromCache();
        // Starting from empty strings lets the length-text updaters read Length without a null
        // check.
        DiagnosticMessage = "";
        InstallationNote = "";
        IsAddPhotoEnabled = true;
        MustAddEmail = false;
        MustAddSensorId = false;
        /*ADD COMMAND PROPERTIES*/
        SendCommand = new AsyncCommand(Send);
        AddPhotoCommand = new AsyncCommand(AddPhoto);
        DeleteImageCommand = new AsyncCommand<object>(DeleteImage);
        ShowImageCommand = new AsyncCommand<object>(ShowImage);

        // Default title; if the query later sets IsInstallation to true, its setter replaces this.
        NavigationTitle = CommonResources.DIAGNOSTIC_REPORT_TITLE;
    }
    
    /// <summary>
    /// Not called by the constructor, so SensorName stays null until the page awaits this.
    /// </summary>
    public async Task Init()
    {
        SensorName = await _reportInitializer.GetSensorName();
    }
    
    public void UpdateDiagnosticMessageLengthText()
    {
        // With a 12-character message this yields "12/350".
        MessageLengthText = $"{DiagnosticMessage.Length}/{MaxMessageLength}";
    }
    
    public void UpdateInstallationNoteLengthText()
    {
        // Writes to the same MessageLengthText as the diagnostic counter, so whichever updater ran
        // last decides the shown text.
        MessageLengthText = $"{InstallationNote.Length}/{MaxMessageLength}";
    }


    /// <summary>
    /// Validates in a fixed order: the message form for the current mode, then sensor info, then
    /// sensor id and email only when required, and then connectivity. Each failure shows a
    /// two-second snackbar and stops before anything is sent.
    /// </summary>
    private async Task Send()
    {
        if (IsInstallation)
        {
            if (!InstallationMessageDataForm.ValidateChanges())
            {
                SnackBarNotifier.Notify(SnackBarType.Fail, 
                    CommonResources.DIAGNOSTICS_INVALID_DATA, 
                    2);
                return;
            }
        }
        else
        {
            if (!DiagnosticMessageDataForm.ValidateChanges())
            {
                SnackBarNotifier.Notify(SnackBarType.Fail, 
                    CommonResources.DIAGNOSTICS_INVALID_DATA, 
                    2);
                return;
            }
        }

        if (!SensorInfoDataForm.ValidateChanges())
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.DIAGNOSTICS_INVALID_DATA, 
                2);
            return;
        }

        // The null check runs first, so SensorIdDataForm is validated only when an id has been
        // entered.
        if (MustAddSensorId && (SensorId is null || !SensorIdDataForm.ValidateChanges()))
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.DIAGNOSTICS_INVALID_DATA, 
                2);
            return;
        }

        if (MustAddEmail && !EmailDataForm.ValidateChanges())
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.DIAGNOSTICS_INVALID_DATA, 
                2);
            return;
        }
        
        // Connectivity is checked only after all forms pass, so a user without a connection has
        // already fixed any invalid data before seeing the offline popup.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            await PopupGenerator.Show(new MessagePopup(
                message: CommonResources.POPUP_NO_INTERNET_ACTION_MESSAGE,
                alertLevel: EnumAlertLevel.Warning.ToString(),
                okButtonText: CommonResources.GENERAL_OK,
                title: CommonResources.POPUP_NO_INTERNET_TITLE,
                icon: "diag_no_internet_icon"));
            return;
        }

        LoaderPopupPage loader = new LoaderPopupPage(CommonResources.DIAGNOSTICS_SENDING_REPORT);

        // Not awaited, because the toolkit's ShowPopupAsync task finishes only when the popup
        // closes; the loader stays up while SendReport runs and is closed explicitly below.
        Shell.Current.ShowPopupAsync(loader);

        // The recipient string comes from the installation entries, or from the initializer's
        // support address for diagnostic reports. EMail and SensorId are passed even when they
        // were not required.
        var sendReportResult = await _reportSender.SendReport(new DiagnosticDataParameters
        {
            SensorName = this.SensorName,
            Message = IsInstallation ? InstallationNote : DiagnosticMessage,
            Localization = Location,
            OperatorBrandModel = Model,
            SendTo = IsInstallation ? string.Join(";", InstallationRecipients.Select(x => x.Text)) : await _reportInitializer.GetTechnicalSupportMail(),
            Images = Sample.ToList(),
            SendToSpecificEmail = EMail,
            SensorId = SensorId,
        }, IsInstallation);
        
        loader.Close();
        
        // The first element of the returned tuple is the success flag; on failure the page stays
        // open so the user can retry.
        if (!sendReportResult.Item1)
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.GENERAL_OPERATION_FAILED, 
                2);
            return;
        }

        SnackBarNotifier.Notify(SnackBarType.Success,
            CommonResources.GENERAL_OPERATION_SUCCEEDED,
            2);
        // Pops back to the previous page only after a successful send.
        await Shell.Current.GoToAsync("..");
    }
    
    private async Task AddPhoto()
    {
        // At the cap this also disables the add button, so the control matches the limit even if
        // the button was enabled.
        if (Sample.Count >= MAX_PHOTOS)
        {
            IsAddPhotoEnabled = MAX_PHOTOS > Sample.Count;
            return;
        }
        
        var configurationList = new List<ConfigurationListItem>
        {
            new()
            {
                Parameter = new PhotoPickerActionModel { ActionType = PhotoPickerActionType.PhotoGallery },
                Text = CommonResources.GENERAL_PHOTO_GALLERY,
            },
            new()
            {
                Parameter = new PhotoPickerActionModel { ActionType = PhotoPickerActionType.Camera },
                Text = CommonResources.GENERAL_CAMERA,
            }
        };

        // A dismissed sheet returns no ConfigurationListItem, so nothing happens.
        if (await Application.Current.MainPage.ShowPopupAsync(new ListBottomSheet(configurationList)) is not ConfigurationListItem rs)
        {
            return;
        }

        // The cast holds because both sheet items above carry a PhotoPickerActionModel.
        switch (((PhotoPickerActionModel)rs.Parameter).ActionType)
        {
            case PhotoPickerActionType.PhotoGallery:
                await SelectPhotos();
                break;
            case PhotoPickerActionType.Camera:
                await TakePhoto();
                break;
        }
    }

    private async Task SelectPhotos()
    {
        try
        {
            // With 3 photos already attached, the picker allows at most 2 more.
            int photosToSelect = MAX_PHOTOS - Sample.Count;
            
            var result = await MediaGallery.PickAsync(photosToSelect, MediaFileType.Image);

            if (result?.Files is null)
            {
                return;
            }
            
            var rootFileDirectory = Path.Combine(FileSystem.CacheDirectory, PHOTO_CACHE_DIRECTORY_NAME);
            
            foreach (var file in result.Files)
            {
                // The name is rebuilt from the picked file, so two picks with the same name map to
                // the same cache path.
                var fullName = $"{file.NameWithoutExtension}.{file.Extension}";
                var localFilePath = Path.Combine(rootFileDirectory, fullName);
                
                using var sourceStream = await file.OpenReadAsync();
                using var localFileStream = File.OpenWrite(localFilePath);

                await sourceStream.CopyToAsync(localFileStream);
                
                // Disposing here, before compression, makes sure the copy is fully written and
                // released before ImageCompressor reads it; the using declarations then dispose
                // the streams a second time, which streams allow.
                sourceStream.Dispose();
                localFileStream.Dispose();

                var localCompressedFilePath = Path.Combine(rootFileDirectory, $"compressed_{fullName}");

                // The compressed copy is written under a "compressed_" prefix, and only that copy
                // is shown and sent; the raw copy stays in the folder until the next constructor
                // run empties it.
                ImageCompressor.CompressImage(localFilePath, localCompressedFilePath, 1920, 1080, 85);

                Sample.Add(new Image { Source = ImageSource.FromFile(localCompressedFilePath) });
            }
            
            // The counter and button are refreshed only once, after all picked files are added.
            CheckPhotosVisibility();
        }
        catch (Exception)
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.GENERAL_OPERATION_FAILED, 
                2);
        }
    }
    private async Task TakePhoto()
    {
        try
        {
            // When capture is unsupported, nothing happens and no message is shown.
            if (MediaPicker.IsCaptureSupported)
            {
                FileResult photo = await MediaPicker.CapturePhotoAsync();

                if (photo != null)
                {
                    var rootFileDirectory = Path.Combine(FileSystem.CacheDirectory, PHOTO_CACHE_DIRECTORY_NAME);
                    
                    // The camera's own file name is used, so the raw and compressed copies sit
                    // beside any gallery copies in the same folder.
                    var localFilePath = Path.Combine(rootFileDirectory, photo.FileName);
                    
                    using Stream sourceStream = await photo.OpenReadAsync();
                    using FileStream localFileStream = File.OpenWrite(localFilePath);

                    await sourceStream.CopyToAsync(localFileStream);
                    
                    sourceStream.Dispose();
                    localFileStream.Dispose();

                    var localCompressedFilePath = Path.Combine(rootFileDirectory, $"compressed_{photo.FileName}");

                    ImageCompressor.CompressImage(localFilePath, localCompressedFilePath, 1920, 1080, 85);

                    var image = new Image()
                    {
                        Source = ImageSource.FromFile(localCompressedFilePath),
                    };

                    Sample.Add(image);
                }

                // Runs even when the user cancels the capture, which just re-applies the current
                // state.
                CheckPhotosVisibility();
            }
        }
        catch (Exception)
        {
            SnackBarNotifier.Notify(SnackBarType.Fail, 
                CommonResources.GENERAL_OPERATION_FAILED, 
                2);
        }
    }

    /// <summary>
    /// Removes the photo only from Sample, so it is no longer sent; its cached files stay until the
    /// folder is next emptied.
    /// </summary>
    private async Task DeleteImage(object image)
    {
        Sample.Remove((Image)image);
        CheckPhotosVisibility();
    }

    /// <summary>
    /// Passes the live Sample collection along with the tapped image, so the visualization page
    /// works on the same instances.
    /// </summary>
    private async Task ShowImage(object image)
    {
        Image img = (Image)image;
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "ImageList", Sample },
            { "Image", img }
        };

        await Shell.Current.GoToAsync("DiagnosticPhotoVisualizationPage", parameters);
    }
    
    /// <summary>
    /// With 2 photos this shows the list, sets "2/5" and keeps adding enabled; at 5 the button is
    /// disabled.
    /// </summary>
    private void CheckPhotosVisibility()
    {
        IsPhotosVisible = Sample.Any();
        TotalPhotosText = $"{Sample.Count}/{MAX_PHOTOS}";
        IsAddPhotoEnabled = MAX_PHOTOS > Sample.Count;
    }
    
    /// <summary>
    /// Deletes only the files directly in the folder; a missing folder is created instead, since
    /// there is nothing to delete.
    /// </summary>
    private void DeletePhotosFromCache()
    {
        if (!Directory.Exists(_diagnosticPhotosDirectoryPath))
        {
            Directory.CreateDirectory(_diagnosticPhotosDirectoryPath);
            return;
        }

        foreach (var file in Directory.GetFiles(_diagnosticPhotosDirectoryPath, "*.*"))
        {
            File.Delete(file);
            Console.WriteLine("File deleted:" + file);
        }
    }
}
