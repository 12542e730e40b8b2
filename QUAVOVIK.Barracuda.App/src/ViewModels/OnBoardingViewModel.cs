/*
 * Drives a two-step onboarding screen. It starts with the ease-configuration section shown and the
 * smart teach-in section hidden. The continue command swaps the two sections, and the ignore
 * command leaves through GoToRootPage with false. Both flags raise change notifications through
 * SetProperty, so a bound view can react to each step.
 */
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;
using QUAVOVIK.Barracuda.Logic.Interfaces;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class OnBoardingViewModel : BleCommonBaseViewModel
{
    private bool _isEaseConfigurationVisible;
    private bool _isSmartTeachInVisible;

    public Command IgnoreCommand { get; set; }
    public Command ContinueCommand { get; set; }

    public OnBoardingViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        IgnoreCommand = new Command(Ignore);
        ContinueCommand = new Command(Continue);
        // Runs after both commands exist, so the screen always opens on the ease-configuration
        // step.
        InitUI();
    }

    public bool IsEaseConfigurationVisible
    {
        get => _isEaseConfigurationVisible;
        set => SetProperty(ref _isEaseConfigurationVisible, value);
    }

    public bool IsSmartTeachInVisible
    {
        get => _isSmartTeachInVisible;
        set => SetProperty(ref _isSmartTeachInVisible, value);
    }

    private void InitUI()
    {
        IsSmartTeachInVisible = false;
        IsEaseConfigurationVisible = true;
    }

    private void Ignore()
    {
        GoToRootPage(false);
    }

    private void Continue()
    {
        IsEaseConfigurationVisible = false;
        IsSmartTeachInVisible = true;
    }
}
