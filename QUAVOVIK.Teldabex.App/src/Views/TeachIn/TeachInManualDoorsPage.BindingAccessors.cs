/*
 * Reads and writes the error and warning properties and commands of a TeachInManualDoorsViewModel
 * through static accessor methods, in sets of a getter, a setter and a source method. Each getter
 * returns the property value paired with a flag that says whether a view model was there to read
 * from. Each setter writes through to the view model and does nothing when it is null. Each source
 * method hands back the view model itself as an object. The methods ending in 2 read and write
 * exactly the same properties as their unnumbered counterparts, so a change to one property must
 * be applied to both copies.
 */
namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

using System;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using Microsoft.Maui.Controls;

public partial class TeachInManualDoorsPage : ContentPage
{
    /// <summary>
    /// Writes ErrorIcon on the view model; a null view model makes this a no-op and the value is
    /// discarded without an error.
    /// </summary>
    private static void SetErrorIcon(TeachInManualDoorsViewModel viewModel, string value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorIcon = value;
            return;
        }
    }

    /// <summary>
    /// Returns the object the ErrorIcon value lives on, which is the view model itself, null
    /// included.
    /// </summary>
    private static object GetErrorIconSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Returns (ErrorTitle, true) for a live view model and (null, false) otherwise, so the flag,
    /// not the string, tells a missing view model apart from a title that is null: a live view
    /// model with no title gives (null, true).
    /// </summary>
    private static ValueTuple<string, bool> GetErrorTitle(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<string, bool>(target.ErrorTitle, true);
        }

        // The default tuple carries false as its flag, marking that no value could be read.
        return default(ValueTuple<string, bool>);
    }

    /// <summary>
    /// Same null guard as SetErrorIcon: without a view model the assignment is skipped.
    /// </summary>
    private static void SetErrorTitle(TeachInManualDoorsViewModel viewModel, string value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorTitle = value;
            return;
        }
    }

    private static object GetErrorTitleSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Follows the GetErrorTitle pattern, so callers must check the flag before treating a null
    /// ErrorText as real.
    /// </summary>
    private static ValueTuple<string, bool> GetErrorText(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<string, bool>(target.ErrorText, true);
        }

        return default(ValueTuple<string, bool>);
    }

    private static void SetErrorText(TeachInManualDoorsViewModel viewModel, string value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorText = value;
            return;
        }
    }

    private static object GetErrorTextSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// For a bool property the flag matters most: (false, true) means the warning is hidden on a
    /// live view model, while (false, false) from the default tuple means there was no view model
    /// to ask.
    /// </summary>
    private static ValueTuple<bool, bool> GetIsWarningVisible(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<bool, bool>(target.IsWarningVisible, true);
        }

        return default(ValueTuple<bool, bool>);
    }

    /// <summary>
    /// Assigning IsWarningVisible here has the same effect as SetIsWarningVisible2, since both
    /// target the one property.
    /// </summary>
    private static void SetIsWarningVisible(TeachInManualDoorsViewModel viewModel, bool value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.IsWarningVisible = value;
            return;
        }
    }

    private static object GetIsWarningVisibleSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Returns the current ErrorRetryCommand instance, which may itself be null on a live view
    /// model; the flag is still true in that case.
    /// </summary>
    private static ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool> GetErrorRetryCommand(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>(target.ErrorRetryCommand, true);
        }

        return default(ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>);
    }

    /// <summary>
    /// Replaces the command object on the view model; without a view model the new command is
    /// dropped.
    /// </summary>
    private static void SetErrorRetryCommand(TeachInManualDoorsViewModel viewModel, MvvmHelpers.Commands.AsyncCommand value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorRetryCommand = value;
            return;
        }
    }

    private static object GetErrorRetryCommandSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    private static ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool> GetErrorAbortCommand(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>(target.ErrorAbortCommand, true);
        }

        return default(ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>);
    }

    private static void SetErrorAbortCommand(TeachInManualDoorsViewModel viewModel, MvvmHelpers.Commands.AsyncCommand value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorAbortCommand = value;
            return;
        }
    }

    private static object GetErrorAbortCommandSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Duplicate of GetIsWarningVisible; both read the same IsWarningVisible property and return
    /// identical tuples for the same view model.
    /// </summary>
    private static ValueTuple<bool, bool> GetIsWarningVisible2(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<bool, bool>(target.IsWarningVisible, true);
        }

        return default(ValueTuple<bool, bool>);
    }

    private static void SetIsWarningVisible2(TeachInManualDoorsViewModel viewModel, bool value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.IsWarningVisible = value;
            return;
        }
    }

    private static object GetIsWarningVisible2Source(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Returns WarningConfirmCommand with the same flag rules as the other command getters.
    /// </summary>
    private static ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool> GetWarningConfirmCommand(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>(target.WarningConfirmCommand, true);
        }

        return default(ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>);
    }

    private static void SetWarningConfirmCommand(TeachInManualDoorsViewModel viewModel, MvvmHelpers.Commands.AsyncCommand value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.WarningConfirmCommand = value;
            return;
        }
    }

    private static object GetWarningConfirmCommandSource(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Duplicate of GetErrorRetryCommand; both read ErrorRetryCommand.
    /// </summary>
    private static ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool> GetErrorRetryCommand2(TeachInManualDoorsViewModel viewModel)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            return new ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>(target.ErrorRetryCommand, true);
        }

        return default(ValueTuple<MvvmHelpers.Commands.AsyncCommand, bool>);
    }

    /// <summary>
    /// Writes the same ErrorRetryCommand property as SetErrorRetryCommand, so the last setter
    /// called wins.
    /// </summary>
    private static void SetErrorRetryCommand2(TeachInManualDoorsViewModel viewModel, MvvmHelpers.Commands.AsyncCommand value)
    {
        TeachInManualDoorsViewModel? target = viewModel;
        if (target != null)
        {
            target.ErrorRetryCommand = value;
            return;
        }
    }

    /// <summary>
    /// Like every other source method here, returns the view model unchanged.
    /// </summary>
    private static object GetErrorRetryCommand2Source(TeachInManualDoorsViewModel viewModel)
    {
        return viewModel;
    }
}
