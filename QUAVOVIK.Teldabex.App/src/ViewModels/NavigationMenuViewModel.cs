/*
 * Holds the navigation menu's opening mode. Shell fills it from the "OpeningMode" query parameter,
 * and SetProperty raises change notification so that bindings update.
 */
using QUAVOVIK.Teldabex.App.Models;
using MvvmHelpers;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.Teldabex.Dump.Logic;

namespace QUAVOVIK.Teldabex.App.ViewModels;


[QueryProperty("OpeningMode", "OpeningMode")]
public class NavigationMenuViewModel : BaseViewModel
{
    #region properties
    private NavigationMenuOpeningMode _openingMode;
    public NavigationMenuOpeningMode OpeningMode
    {
        get => _openingMode; 
        set => SetProperty(ref _openingMode, value);
    }
    #endregion
}
