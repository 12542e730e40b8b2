/*
 * Holds the state of one settings tab. It labels the activation field by the tab type given to
 * InitField, enables the viewer from teach-in status, and broadcasts an apply request that carries
 * that tab type. The constructor reads AppSessionContext.TeachInDone once, then follows later
 * TeachInResultMessage broadcasts. InitField should run before Apply or before any teach-in result
 * arrives, because both read the stored tab type. Until then, that field holds the enum's default
 * value.
 */
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

[ObservableObject]
public partial class SettingsTabViewModel : BleCommonBaseViewModel
{
    private readonly IViewerManager _viewerManager;
    private SettingsTabType _selectedSettingsTabType;
    private static bool _isViewerRefreshing = false;
    
    // Bindable properties

    /// <summary>
    /// Command if user pushed apply button
    /// </summary>
    public Command ApplyCommand { get; set; }
    
    [ObservableProperty]
    private string _activationFieldText;
    
    // Viewer
    [ObservableProperty]
    private bool _isViewerEnabled;
    
    [ObservableProperty]
    private bool _initializing;


    #region Constructor
    
    /// <summary>
    /// Initializes a new instance of the <see cref="SettingsTabViewModel"/> class.
    /// </summary>
    public SettingsTabViewModel(
        ICommandFetcher commandFetcher,
        ICommandWriter commandWriter, 
        IViewerManager viewerManager, 
        WebViewHolder webViewHolder) : base(commandFetcher, commandWriter)
    {
        ApplyCommand = new Command(Apply);
        
        IsViewerEnabled = AppSessionContext.TeachInDone;
        _viewerManager = viewerManager;

        // The handler reads _selectedSettingsTabType when the message arrives, not when it is
        // registered, so it always uses the latest tab type stored by InitField.
        WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
        {
            // On the additional-settings tab, teach-in results are ignored and the viewer flag
            // keeps whatever value it had before.
            if (_selectedSettingsTabType != SettingsTabType.ADDITIONAL_SETTINGS_TAB)
            {
                IsViewerEnabled = e.Value;
            }
        });
    }
    #endregion
    
    #region Commands
    
    /// <summary>
    /// Initializes the field within this view model of this page.
    /// </summary>
    /// <param name="settingsTabType">Type of the settings tab.</param>
    /// <returns></returns>
    public async Task InitField(SettingsTabType settingsTabType)
    {
        // The method contains no await, so it runs synchronously. Initializing is true only while
        // the label is chosen.
        Initializing = true;
        _selectedSettingsTabType = settingsTabType;
        // A tab type that is not listed below leaves ActivationFieldText unchanged from its
        // previous value.
        switch (_selectedSettingsTabType)
        {
            case SettingsTabType.OPENING_TAB:
                ActivationFieldText = AppResources.SETTINGS_OPENING_ACTIVATION;
                break;
            case SettingsTabType.SAFETY_TAB:
                ActivationFieldText = AppResources.SETTINGS_SAFETY_ACTIVATION;
                break;
            case SettingsTabType.ADDITIONAL_SETTINGS_TAB:
                ActivationFieldText = AppResources.SETTINGS_ADDITIONAL_SETTINGS;
                break;
        }

        Initializing = false;
    }

    public async Task InitializeViewer()
    {
        // The scene is cleared first so that the static scene is rebuilt on an empty viewer rather
        // than added on top of earlier content.
        await _viewerManager.ViewerService.ClearSceneAsync();
        await _viewerManager.InitializeStaticSceneAsync();
    }
    
    #endregion
    #region commandMethods

    private void Apply()
    {
        // Recipients get the tab type stored by the last InitField call and use it to decide which
        // settings to apply.
        WeakReferenceMessenger.Default.Send(new ApplySettingsMessage(_selectedSettingsTabType));
    }
    
    #endregion
}
