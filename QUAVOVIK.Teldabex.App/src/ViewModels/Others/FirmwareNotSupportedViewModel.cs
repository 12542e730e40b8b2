/*
 * Shows a page telling the user that a firmware version is not supported. Version arrives as a
 * Shell query parameter, and its setter rebuilds Message whenever the value changes. BackCommand
 * returns to the previous page.
 */
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Teldabex.App.ViewModels.Others;

/// <summary>
/// View model for the firmware not supported page.
/// </summary>
[QueryProperty(nameof(Version), nameof(Version))]
public class FirmwareNotSupportedViewModel : MvvmHelpersCommonBaseViewModel
{
    #region Backing fields

    private int _version;
    private string _message;

    #endregion
    #region Bindable properties
    
    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    public int Version
    {
        get => _version;
        set
        {
            // SetProperty returns true only when the value changes. Message is rebuilt on every
            // set so that a query passing 0, the default, still gets its text.
            SetProperty(ref _version, value);
            UpdateMessage();
        }
    }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    #endregion
    
    #region Commands

    /// <summary>
    /// Gets or sets the back command.
    /// </summary>
    public Command BackCommand { get; set; }

    #endregion
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FirmwareNotSupportedViewModel"/> class.
    /// </summary>
    public FirmwareNotSupportedViewModel()
    {
        BackCommand = new Command(Back);
    }

    /// <summary>
    /// Updates the message.
    /// </summary>
    private void UpdateMessage()
    {
        // For example, Version 12 inserts "12" into the localized format string.
        Message = string.Format(AppResources.FIRMWARE_NOT_SUPPORTED_MESSAGE, Version.ToString());
    }

    /// <summary>
    /// Handles the back button event.
    /// </summary>
    private void Back()
    {
        GoToPreviousPage(false);
    }
}
