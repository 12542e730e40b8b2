using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Helpers;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace QUAVOVIK.Teldabex.Favorites.Logic;

// Handles fetching and storing of favorites on local.
public class LocalFavoriteManager : ILocalFavoriteManager
{
    // Local key for retrieving stored favorites.
    private readonly string _localStoredKey = "favorite_configurations";

    // External dependencies.
    private readonly IDumpFetcher _dumpFetcher = null!;
    private readonly IDumpDataCache _dumpDataCache = null!;
    private readonly ICommandFetcher _commandFetcher = null!;
    private readonly ICommandWriter _commandWriter = null!;
    private readonly ICommonSettingDataFetcher _settingDataFetcher = null!;

    private TaskCompletionSource<Dictionary<CommandType, string>>? _parametersNameResponse;


    public LocalFavoriteManager()
    {
        _dumpFetcher = DependencyResolver.Resolve<IDumpFetcher>();
        _dumpDataCache = DependencyResolver.Resolve<IDumpDataCache>();
        _commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();
        _commandWriter = DependencyResolver.Resolve<ICommandWriter>();
        _settingDataFetcher = DependencyResolver.Resolve<ICommonSettingDataFetcher>();
    }

    /// <summary>
    /// Used to create favorite from current state (only retrieves default and favorite parameters).
    /// </summary>
    /// <param name="name">Name of the favorite to be created</param>
    /// <returns>
    /// True if favorite has been created.
    /// False otherwise.
    /// </returns>
    public async Task<bool> CreateNewLocalFavorite(string name)
    {
        try
        {
            var dumpResult = await _dumpFetcher.GetDump(AllCommands.GetFavoriteRelatedUserParams(false));
            if (dumpResult is null
                || !dumpResult.Success)
            {
                return false;
            }

            var firmwareVersion = await _commandFetcher.Get<ushort>(CommandType.DeviceFirmwareVersion);

            if (firmwareVersion.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
            {
                return false;
            }

            var existingIds = RetrieveAllFromMemory().Select(x => x.Id).ToHashSet();
            long newId;
            do
            {
                newId = new Random().NextInt64(-10000, -1);
            }
            while (existingIds.Contains(newId));

            Favorite favoriteToAdd = new()
            {
                CreatedAt = DateTime.Now,
                Id = newId,
                Name = name,
                FirmwareVersion = firmwareVersion.Result!.Value.ToString(),
                FavoriteValues = dumpResult.Dump
                .Where(x => x.IsEnabled && x.DumpDataCheckType != DumpDataCheckType.NoCheck)
                .ToDictionary(
                dumpData => (int)dumpData.UserParameter,
                dumpData => dumpData.CurrentValue.ToString()!
                )
            };

            SaveInMemory(favoriteToAdd);

            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Mostly used to store Favorite from sensor initialisation.
    /// </summary>
    /// <param name="favorite">favorite to be added</param>
    public void AddFavorite(Favorite favorite)
    {
        var favorites = RetrieveAllFromMemory();
        var existingFavorite = favorites.SingleOrDefault(x => x.Id == favorite.Id);

        if (existingFavorite is not null)
        {
            favorites.Remove(existingFavorite);
        }

        favorites.Add(favorite);
        SaveInMemory(favorites);
    }

    public List<Favorite> GetLocalFavorites()
    {
        return RetrieveAllFromMemory();
    }

    public bool UpdateLocalFavoriteName(long favoriteId, string newName)
    {
        var favorites = RetrieveAllFromMemory();

        var favoriteToUpdate = favorites.SingleOrDefault(x => x.Id == favoriteId);

        if (favoriteToUpdate is null)
        {
            return false;
        }

        favoriteToUpdate.Name = newName;

        SaveInMemory(favorites);

        return true;
    }

    /// <summary>
    /// Replaces an existing favorite with a new one (in memory).
    /// </summary>
    /// <param name="favorite">new favorite</param>
    /// <param name="oldId">old favorite Id to be redacted</param>
    /// <returns>
    /// True if redact worked.
    /// False if Id isn't in existing list of favorites.
    /// </returns>
    public bool ReplaceLocalFavorite(Favorite favorite, long oldId)
    {
        if (!DeleteLocalFavorite(oldId))
        {
            return false;
        }

        AddFavorite(favorite);

        return true;
    }

    /// <summary>
    /// Used to remove a favorite from memory, favorite to be deleted is correlated using Id.
    /// </summary>
    /// <param name="favoriteToDeleteId">Id of favorite to be deleted</param>
    /// <returns>
    /// True if delete worked.
    /// False if Id isn't in existing list of favorites.
    /// </returns>
    public bool DeleteLocalFavorite(
        long favoriteToDeleteId)
    {
        var allFavorites = RetrieveAllFromMemory();

        int currentRowCount = allFavorites.RemoveAll(x => x.Id == favoriteToDeleteId);

        if (currentRowCount != 1)
        {
            return false;
        }

        SaveInMemory(allFavorites);

        return true;
    }

    public async Task<bool> SafetyParamsInFavoriteValidated(Favorite favoriteToApply)
    {
        var requestedUserParameters = new Dictionary<CommandType, MAUI.Common.SensorSettings.Models.ParameterValidation>();

        var parametersName = await GetParametersName(favoriteToApply.FavoriteValues.Keys.Select(x => AllCommands.GetCommandDetailsFromUserParam((UserParameter)x).Item1).ToList());

        // Filter only safety command
        foreach (var favoriteValue in favoriteToApply.FavoriteValues)
        {
            if (await _dumpDataCache.IsSafety((UserParameter)favoriteValue.Key))
            {
                // Get command type from user parameter.
                var commandDetails = AllCommands.GetCommandDetailsFromUserParam((UserParameter)favoriteValue.Key);

                var currentValue = TypeConverter.ConvertStringToType(favoriteValue.Value, commandDetails.Item2.ReadDataType);

                requestedUserParameters.Add(commandDetails.Item1, new()
                {
                    Name = parametersName[commandDetails.Item1],
                    CurrentValue = currentValue is Enum ? (await _settingDataFetcher.GetSettingAvailableItems(commandDetails.Item1)).Single(x => x.Value!.Equals(currentValue)).Name : currentValue
                });
            }
        }

        // Handle safety parameters
        // (none in the favorite: nothing to read back and confirm; the multiple read refuses an empty request)
        if (requestedUserParameters.Count == 0)
        {
            return true;
        }

        var currentSafetyStateResponses = await _commandFetcher.GetMultiData(requestedUserParameters.Keys.ToList());

        if (currentSafetyStateResponses is null
            || currentSafetyStateResponses.Any(x => x.Value.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success))
        {
            return false;
        }

        // Retrieve current safety state
        Dictionary<CommandType, MAUI.Common.SensorSettings.Models.ParameterValidation> updatedParameters = new();

        // Get value from all retrieved responses.
        foreach (var response in currentSafetyStateResponses)
        {
            var favoriteValue = requestedUserParameters[response.Key].CurrentValue;
            var currentType = response.Value.GetType();

            object? currentValue = null;

            // Generic types within object that contains values.
            if (currentType.IsGenericType
                && currentType.GetGenericTypeDefinition() == typeof(MessageReportWithData<>))
            {
                var reportResult = currentType.GetProperty("Result")?.GetValue(response.Value);
                currentValue = reportResult!.GetType().GetProperty("Value")?.GetValue(reportResult);
            }

            // Handle whether the parameter is with enum, then retrieve binded value.
            if (currentValue is Enum currentValueEnum)
            {
                currentValue = (await _settingDataFetcher.GetSettingAvailableItems(response.Key)).Single(x => x.Value!.Equals(currentValueEnum)).Name;
            }

            // If not equal, add value to parameters to be validated.
            if (!Equals(currentValue, favoriteValue))
            {
                updatedParameters.Add(response.Key, requestedUserParameters[response.Key]);
            }
        }

        var validationReport = await SafetyParametersManager.ValidateParameters(updatedParameters);

        return validationReport.Item1;
    }

    public async Task<ApplyFavoriteReport> ApplyFavorite(Favorite favoriteToApply)
    {
        if (favoriteToApply is null)
            return new() { Success = false };

        List<CommandType> errorList = [];

        (CommandType, ExtendedCommandInfo)? commandDetails = null;

        // Retrieve all commands and convert them in format that is working with command writer.
        Dictionary<CommandType, string> parametersTranslation = new();

        var processing = 0;
        var hasUnresolvedError = false;

        foreach (var item in favoriteToApply.FavoriteValues)
        {
            commandDetails = null;
            try
            {
                WeakReferenceMessenger.Default.Send(
                    new ApplyFavoriteProgressMessage(
                        new ApplyFavoriteProgressionData
                        {
                            CurrentProcessing = ++processing,
                            MaxToProcess = favoriteToApply.FavoriteValues.Count
                        }));

                commandDetails = AllCommands.GetCommandDetailsFromUserParam((UserParameter)item.Key);
                var result = await _commandWriter.Write(commandDetails.Value.Item1, TypeConverter.ConvertStringToType(item.Value, commandDetails.Value.Item2.ReadDataType));

                if (result.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Error)
                {
                    // Conditions in fw not met to change parameter, set safety to false.
                    result = await _commandWriter.Write(CommandType.SafetyCommand, SafetyCommandAction.False);

                    if (result.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                    {
                        result = await _commandWriter.Write(commandDetails.Value.Item1, TypeConverter.ConvertStringToType(item.Value, commandDetails.Value.Item2.ReadDataType));
                    }
                }

                if (result.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                {
                    continue;
                }

                errorList.Add(commandDetails.Value.Item1);
            }
            catch (Exception ex)
            {
                if (commandDetails is not null)
                {
                    errorList.Add(commandDetails.Value.Item1);
                }
                else
                {
                    hasUnresolvedError = true;
                }
            }
        }

        if (errorList.Count != 0)
        {
            parametersTranslation = await GetParametersName(errorList);
        }

        WeakReferenceMessenger.Default.Send(
        new ApplyFavoriteProgressMessage(
            new ApplyFavoriteProgressionData
            {
                Completed = true,
                Errors = parametersTranslation.Values.ToList()
            }));

        return new()
        {
            Success = errorList.Count == 0 && !hasUnresolvedError, // If error count is at 0, this in safe to assume that all parameters has been correctly applied.
            Errors = parametersTranslation.Values.ToList()
        };
    }

    public async Task<ApplyFavoriteReport> ApplyLocalFavorite(long favoriteId)
    {
        return await ApplyFavorite(
            RetrieveAllFromMemory()
            .SingleOrDefault(x => x.Id == favoriteId));
    }

    public void ClearAllLocalFavorites()
    {
        Preferences.Default.Remove(_localStoredKey);
    }

    /// <summary>
    /// Handles parsing of favorites All list into JSON and storing it in memory.
    /// </summary>
    /// <param name="favorites">List of favorites to be saved</param>
    private void SaveInMemory(List<Favorite> favorites)
    {
        string saveValue = JsonSerializer.Serialize(favorites);

        Preferences.Default.Set(_localStoredKey, saveValue);
    }

    /// <summary>
    /// Stores a single favorite into memory (updating favorite list), ordering its values by key.
    /// </summary>
    /// <param name="newFavoriteConfiguration">Favorite object to be stored</param>
    private void SaveInMemory(Favorite newFavoriteConfiguration)
    {
        var currentList = RetrieveAllFromMemory();
        currentList.Add(newFavoriteConfiguration);
        newFavoriteConfiguration.FavoriteValues = newFavoriteConfiguration.FavoriteValues.OrderBy(x => x.Key).ToDictionary();


        string saveValue = JsonSerializer.Serialize(currentList);

        Preferences.Default.Set(_localStoredKey, saveValue);
    }

    /// <summary>
    /// Retrieves favorite list into memory.
    /// </summary>
    /// <returns>
    /// List of favorite stored in memory.
    /// Empty if not favorite has been found in memory.
    /// </returns>
    private List<Favorite> RetrieveAllFromMemory()
    {
        string? currentValue = Preferences.Default.Get<string>(_localStoredKey, null);

        if (currentValue is not null)
        {
            return JsonSerializer.Deserialize<List<Favorite>>(currentValue)!;
        }

        return new();
    }

    /// <summary>
    /// Used to validate the safety parameters contained in favorite values.
    /// </summary>
    /// <param name="favoriteValues">Favorite values from current favorite to apply</param>
    /// <returns>
    /// True if safety parameters have been validated.
    /// False otherwise.
    /// </returns>
    private async Task<bool> HandleSafetyParams(Dictionary<int, string> favoriteValues)
    {
        var safetyParameters = new Dictionary<CommandType, MAUI.Common.SensorSettings.Models.ParameterValidation>();

        var parametersName = await GetParametersName(favoriteValues.Keys.Select(x => AllCommands.GetCommandDetailsFromUserParam((UserParameter)x).Item1).ToList());

        // Keep only safety parameters.
        foreach (var element in favoriteValues)
        {
            if (!await _dumpDataCache.IsSafety((UserParameter)element.Key))
            {
                continue;
            }

            var details = AllCommands.GetCommandDetailsFromUserParam((UserParameter)element.Key);

            var elementValue = TypeConverter.ConvertStringToType(element.Value, details.Item2.ReadDataType);

            safetyParameters.Add(details.Item1, new()
            {
                Name = parametersName[details.Item1],
                CurrentValue = elementValue is Enum ? (await _settingDataFetcher.GetSettingAvailableItems(details.Item1)).Single(x => x.Value!.Equals(elementValue)).Name : elementValue
            });
        }

        var validationReport = await SafetyParametersManager.ValidateParameters(safetyParameters);

        return validationReport.Item1;
    }

    private async Task<Dictionary<CommandType, string>> GetParametersName(List<CommandType> requestedCommands)
    {
        _parametersNameResponse = new();

        WeakReferenceMessenger.Default.Register<ParametersNameResponseMessage>(this, (recipient, message) =>
        {
            WeakReferenceMessenger.Default.Unregister<ParametersNameResponseMessage>(recipient);
            _parametersNameResponse?.SetResult(message.Value);
        });

        WeakReferenceMessenger.Default.Send(new ParametersNameRequestMessage(requestedCommands));

        return await _parametersNameResponse.Task;
    }
}
