/*
 * Drives a two-step onboarding screen. It starts by showing the smart teach-in section. Continue
 * hides that section and shows the ease configuration section, and Ignore leaves for the root
 * page. The two visibility flags are always set as opposites.
 */
using Microsoft.Maui.Controls;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Logic.Interfaces;

namespace QUAVOVIK.Teldabex.App.ViewModels.Main;

public class OnBoardingViewModel : BleMvvmHelpersCommonBaseViewModel
{
    
	private bool _isEaseConfigurationVisible;
	private bool _isSmartTeachInVisible;
	
	public Command IgnoreCommand { get; set; }
	public Command ContinueCommand { get; set; }
	public bool IsEaseConfigurationVisible { get => _isEaseConfigurationVisible; set => SetProperty(ref _isEaseConfigurationVisible, value); }
	public bool IsSmartTeachInVisible { get => _isSmartTeachInVisible; set => SetProperty(ref _isSmartTeachInVisible, value); }
	
	public OnBoardingViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
	{   
		IgnoreCommand = new Command(Ignore);
		ContinueCommand = new Command(Continue);	
		
        InitUI();   
	}

	/// <summary>
	/// Sets the initial state, with teach-in visible and configuration hidden, and the constructor
	/// calls it after the commands are created.
	/// </summary>
	private void InitUI()
	{
		IsSmartTeachInVisible = true;
		IsEaseConfigurationVisible = false;
    }

	private void Ignore ()
	{
        GoToRootPage(false);
    }
    
	private void Continue ()
	{
		IsEaseConfigurationVisible = true;
        IsSmartTeachInVisible = false;
	}
}
