/*
 * Abstract base for teach-in view models that turns a failed teach-in status into an error or
 * warning panel exposed through bindable properties. The constructor creates a logger from the
 * subclass's LoggerName and binds the three panel commands to abstract actions each subclass
 * supplies. HandleTeachInErrorStatus broadcasts a failed TeachInResultMessage, picks resource keys
 * by status group and fills the panel through DisplayError. HandleUserFeedback separately queries
 * the feedback service and opens a share-experience page when a form is enabled.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

public abstract class TeachInViewModelBase : BleMvvmHelpersCommonBaseViewModel
{
    protected ILogger Logger;
    protected IEcosystemUserFeedbackManager EcosystemUserFeedbackManager;

    private bool _isErrorVisible;
    private bool _isWarningVisible;
    private string _errorTitle;
    private string _errorText;
    private string _errorIcon;

    /// <summary>
    /// Read from the base constructor, so an override must not rely on state set in the derived
    /// constructor body, which has not run yet.
    /// </summary>
    protected abstract string LoggerName { get; }

    protected abstract Task ErrorRetryCommandAction();

    protected abstract Task ErrorAbortCommandAction();

    protected abstract Task WarningConfirmCommandAction();

    protected abstract void HandleTeachInError(string errorMessage = null);

    public bool IsErrorVisible
    {
        get { return _isErrorVisible; }
        set { SetProperty(ref _isErrorVisible, value); }
    }

    public bool IsWarningVisible
    {
        get { return _isWarningVisible; }
        set { SetProperty(ref _isWarningVisible, value); }
    }

    public string ErrorTitle
    {
        get { return _errorTitle; }
        set { SetProperty(ref _errorTitle, value); }
    }

    public string ErrorText
    {
        get { return _errorText; }
        set { SetProperty(ref _errorText, value); }
    }

    public string ErrorIcon
    {
        get { return _errorIcon; }
        set { SetProperty(ref _errorIcon, value); }
    }

    public AsyncCommand ErrorRetryCommand { get; set; }
    public AsyncCommand ErrorAbortCommand { get; set; }
    public AsyncCommand WarningConfirmCommand { get; set; }

    protected TeachInViewModelBase(
        ICommandFetcher commandFetcher,
        ICommandWriter commandWriter,
        IEcosystemUserFeedbackManager ecosystemUserFeedbackManager)
        : base(commandFetcher, commandWriter)
    {
        Logger = LoggerFactory.GetLogger(LoggerName);
        EcosystemUserFeedbackManager = ecosystemUserFeedbackManager;

        // Each command wraps the subclass's abstract action, so the panel buttons need no further
        // wiring by derived classes.
        ErrorRetryCommand = new AsyncCommand(ErrorRetryCommandAction);
        ErrorAbortCommand = new AsyncCommand(ErrorAbortCommandAction);
        WarningConfirmCommand = new AsyncCommand(WarningConfirmCommandAction);
    }

    protected void HandleTeachInErrorStatus(TeachInStatus? errorStatus)
    {
        // Sent before any check, so listeners hear about the failure even when no status is
        // available.
        WeakReferenceMessenger.Default.Send(new TeachInResultMessage(false));

        if (!errorStatus.HasValue)
        {
            // A missing status shows only a snack bar and leaves the error panel untouched.
            SnackBarNotifier.Notify(SnackBarType.Warning, AppResources.TEACH_IN_GLOBAL_ERROR, 2);

            return;
        }

        string errorTitleKey = "";
        string errorTextKey = "";
        bool isWarning = false;

        if (errorStatus is TeachInStatus.TagFoundAndNotClaimed or TeachInStatus.TagFoundAndClaimedByCurrentUser or
            TeachInStatus.TagFoundMissingDependenciesEquipment or
            TeachInStatus.TagFoundMissingDependenciesToulingPef or
            TeachInStatus.TagFoundMissingDependenciesToulingSocket or
            TeachInStatus.TagFoundMissingRights or TeachInStatus.TagFoundMissingDependenciesAquisition or
            TeachInStatus.TagFoundMissingDependenciesLocation or
            TeachInStatus.TagFoundMissingDependenciesProject or TeachInStatus.TagFoundMissingDependenciesWorkCenter or
            TeachInStatus.TagFoundAndDifferentFunctionScannerType)
        {
            errorTitleKey = "TEACH_IN_ERROR_TITLE";
            // The key joins the numeric value and the upper-cased enum name, e.g.
            // TagFoundAndNotClaimed with value n gives TEACH_IN_ERROR_n_TAGFOUNDANDNOTCLAIMED, so
            // resource names must follow this pattern exactly.
            errorTextKey = $"TEACH_IN_ERROR_{(int)errorStatus.Value}_{errorStatus.ToString().ToUpperInvariant()}";
        }
        else if (errorStatus is TeachInStatus.TagFoundMissingVehicleNumber or TeachInStatus.TagFoundMissingTaskId
                 or TeachInStatus.TagAlreadyClaimed)
        {
            errorTitleKey = "TEACH_IN_WARNING_TITLE";
            errorTextKey = $"TEACH_IN_WARNING_{(int)errorStatus.Value}_{errorStatus.ToString().ToUpperInvariant()}";
            // Only this group is flagged as a warning, which changes the icon and sets
            // IsWarningVisible.
            isWarning = true;
        }

        // The title resource can carry a {0} placeholder filled with the numeric status; a missing
        // title resource yields an empty title.
        string errorTitle = string.Format(AppResources.ResourceManager.GetString(errorTitleKey) ?? string.Empty, (int)errorStatus);
        // A missing text resource falls back to a fixed message instead of null.
        string errorText = AppResources.ResourceManager.GetString(errorTextKey) ?? "Unknown error";

        DisplayError(errorTitle, errorText, isWarning);
    }

    /// <summary>
    /// Returns true only after navigating; a failed report, a disabled form or a blank URL all
    /// return false without navigation.
    /// </summary>
    protected async Task<bool> HandleUserFeedback(string pathToDashboard)
    {
        var userFeedbackReport = await EcosystemUserFeedbackManager.GetUserFeedback();

        if (userFeedbackReport.Status != MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.Success ||
            !userFeedbackReport.Data.IsEnable ||
            string.IsNullOrWhiteSpace(userFeedbackReport.Data.FormUrl))
            return false;

        // The URL is passed under the key "FormUrl", which the target page must use to read it.
        await GoToPage($"{pathToDashboard}/ShareExperiencePage",
            new Dictionary<string, object> { { nameof(userFeedbackReport.Data.FormUrl), userFeedbackReport.Data.FormUrl } });

        return true;
    }

    private void DisplayError(string errorTitle, string errorText, bool isWarning = false)
    {
        // IsErrorVisible is set for both errors and warnings; IsWarningVisible is what tells them
        // apart.
        IsErrorVisible = true;
        ErrorTitle = errorTitle;
        ErrorText = errorText;
        ErrorIcon = isWarning ? "warning_icon" : "error_icon";
        IsWarningVisible = isWarning;
    }
}
