/*
 * Keeps the user's favorite device configurations in MAUI Preferences as one JSON list, and writes
 * a stored favorite back to the device. CreateNewLocalFavorite reads a parameter dump and the
 * SoftwarePrototype value through the resolved services, builds a Favorite and appends it to the
 * list. The edit, replace and delete methods each read the whole list, change it and write the
 * whole list back. ApplyFavorite turns each stored key/value pair into a write command, sends it,
 * and reports progress through WeakReferenceMessenger as it goes.
 */
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Dump;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace QUAVOVIK.Barracuda.Favorites.Logic
{
    public class LocalFavoriteManager : ILocalFavoriteManager
    {
        private readonly IDumpFetcher _dumpFetcher;
        private readonly ICommandFetcher _commandFetcher;
        private readonly ICommandWriter _commandWriter;

        /// <summary>
        /// The entire favorite list lives under this one Preferences key as a single JSON array, so
        /// every method here reads and rewrites the whole list; changing the key leaves favorites
        /// saved under the old key unreachable.
        /// </summary>
        private readonly string _localStoredKey = "favorite_configurations";

        /// <summary>
        /// Collaborators come from the static resolver rather than constructor parameters, so all
        /// three interfaces must be registered before the first instance is created.
        /// </summary>
        public LocalFavoriteManager()
        {
            _dumpFetcher = DependencyResolver.Resolve<IDumpFetcher>();
            _commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();
            _commandWriter = DependencyResolver.Resolve<ICommandWriter>();
        }

        /// <summary>
        /// Returns false instead of throwing on every failure path: a failed or null dump, a non-OK
        /// firmware read, or any exception raised while building or saving the favorite.
        /// </summary>
        public async Task<bool> CreateNewLocalFavorite(string name)
        {
            try
            {
                // The dump skips the parameters listed in GetExcludedUserParametersForFavorite, so
                // those values are never captured and never written back by ApplyFavorite.
                var dump = await _dumpFetcher.GetDump(GetExcludedUserParametersForFavorite());
                if (dump == null || !dump.Success)
                {
                    return false;
                }

                var swResult = await _commandFetcher.GetSoftwarePrototype();
                if (swResult.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.OK)
                {
                    return false;
                }

                // The stored list is read once before the loop. NextInt64 excludes its upper
                // bound, so ids fall in -10000..-2. A candidate that matches any stored id is
                // redrawn.
                var existingIds = RetrieveAllFromMemory().Select(x => x.Id).ToHashSet();
                long newId;
                do
                {
                    newId = new Random().NextInt64(-10000, -1);
                }
                while (existingIds.Contains(newId));

                // Only enabled dump entries whose check type is not None are kept, keyed by the
                // integer value of their UserParameter and stored as strings. If two kept entries
                // share a parameter, ToDictionary throws, and the catch below turns that into
                // false.
                var favoriteConfiguration = new Favorite()
                {
                    Id = newId,
                    Name = name,
                    FirmwareVersion = swResult.Result.Value.ToString(),
                    FavoriteValues = dump.Dump.Where(x => x.IsEnabled && x.DumpDataCheckType != DumpDataCheckType.None).ToDictionary(dumpData => (int)dumpData.UserParameter, dumpData => dumpData.CurrentValue.ToString()),
                    CreatedAt = DateTime.Now,
                };

                // This overload appends to the list already in Preferences and sorts the values by
                // key before writing.
                SaveInMemory(favoriteConfiguration);
                return true;
            }
            catch (Exception)
            {
                // Any exception is swallowed here, so a caller cannot tell a device error from a
                // storage or duplicate-key error.
                return false;
            }
        }

        /// <summary>
        /// Works as an upsert by Id. An existing entry with the same Id is removed and the new one
        /// is added at the end, so a replaced favorite changes position. SingleOrDefault throws if
        /// the stored list already holds two entries with that Id.
        /// </summary>
        public void AddFavorite(QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite.Favorite favorite)
        {
            var currentFavorites = RetrieveAllFromMemory();

            var transferedFavorite = currentFavorites.SingleOrDefault(x => x.Id == favorite.Id);
            if (transferedFavorite != null)
            {
                currentFavorites.Remove(transferedFavorite);
            }
            currentFavorites.Add(favorite);

            SaveInMemory(currentFavorites);
        }

        /// <summary>
        /// Gets the all the user's favorites from local memory.
        /// </summary>
        public List<Favorite> GetLocalFavorites()
        {
            return RetrieveAllFromMemory();
        }

        /// <summary>
        /// Only the name changes. An unknown id returns false and leaves storage untouched.
        /// </summary>
        public bool UpdateLocalFavoriteName(long favoriteId, string newName)
        {
            var currentFavorites = RetrieveAllFromMemory();
            var favoriteToUpdate = currentFavorites.SingleOrDefault(x => x.Id == favoriteId);
            if (favoriteToUpdate == null)
            {
                return false;
            }
            favoriteToUpdate.Name = newName;
            SaveInMemory(currentFavorites);
            return true;
        }

        /// <summary>
        /// Runs two separate read-modify-write cycles. If oldId does not match exactly one entry,
        /// nothing is added. The new favorite may carry a different Id, and AddFavorite will also
        /// drop any entry that already has that Id.
        /// </summary>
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
        /// Deletes the favorite local to the user with the specified id.
        /// </summary>
        /// <param name="favoriteToDeleteId">The favorite id.</param>
        public bool DeleteLocalFavorite(long favoriteToDeleteId)
        {
            var currentFavorites = RetrieveAllFromMemory();
            // Anything other than exactly one removal, whether no match or duplicates, returns
            // false before saving. The stored list then stays as it was, even when duplicates were
            // removed in memory.
            if (currentFavorites.RemoveAll(x => x.Id == favoriteToDeleteId) != 1)
            {
                return false;
            }
            SaveInMemory(currentFavorites);
            return true;
        }

        /// <summary>
        /// Writes every value even after failures and gathers the names of the failed parameters.
        /// Example with three values where only the second write fails: progress 1/3, 2/3 and 3/3
        /// is sent, then a completion message with that parameter's name, and the report has
        /// Success false.
        /// </summary>
        public async Task<ApplyFavoriteReport> ApplyFavorite(Favorite favoriteToApply)
        {
            if (favoriteToApply == null)
            {
                // A null favorite returns before any message is sent, and Errors is left unset in
                // this report.
                return new ApplyFavoriteReport { Success = false };
            }

            var errorList = new List<string>();
            var processingItem = 0;
            foreach (var favoriteValue in favoriteToApply.FavoriteValues)
            {
                processingItem++;
                try
                {
                    // processingItem is 1-based and MaxToProcess is the dictionary's Count, so the
                    // last progress message reads Count/Count.
                    WeakReferenceMessenger.Default.Send(new ApplyFavoriteProgressMessage(new ApplyFavoriteProgressionData { CurrentProcessing = processingItem, MaxToProcess = favoriteToApply.FavoriteValues.Count }));
                    var dumpUserParameter = (UserParameter)favoriteValue.Key;
                    // The string value saved by CreateNewLocalFavorite is converted back into a
                    // command type and a typed value for the writer.
                    var usageType = DumpUserParameterConverter.ConvertToCommandTypeUsage(dumpUserParameter, favoriteValue.Value);
                    var writingResult = await _commandWriter.Write(usageType.commandType, usageType.value);
                    if (writingResult.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.OK)
                    {
                        errorList.Add($"{dumpUserParameter}");
                    }
                }
                catch (Exception)
                {
                    // A throwing conversion or write is recorded like a non-OK status, so one bad
                    // entry does not stop the remaining ones.
                    errorList.Add($"{(UserParameter)favoriteValue.Key}");
                }
            }
            // The completion message is sent whether or not errors occurred, and it carries the
            // same list that the returned report holds.
            WeakReferenceMessenger.Default.Send(new ApplyFavoriteProgressMessage(new ApplyFavoriteProgressionData { Completed = true, Errors = errorList }));

            return new ApplyFavoriteReport { Success = errorList.Count == 0, Errors = errorList };
        }

        /// <summary>
        /// An unknown id yields null from SingleOrDefault, which ApplyFavorite answers with Success
        /// false.
        /// </summary>
        public async Task<ApplyFavoriteReport> ApplyLocalFavorite(long favoriteId)
        {
            var currentFavorites = RetrieveAllFromMemory();
            var favoriteToApply = currentFavorites.SingleOrDefault(x => x.Id == favoriteId);
            return await ApplyFavorite(favoriteToApply);
        }

        /// <summary>
        /// Clears all the user's favorites from memory.
        /// </summary>
        public void ClearAllLocalFavorites()
        {
            // Once the key is removed, RetrieveAllFromMemory returns a new empty list.
            Preferences.Remove(_localStoredKey);
        }

        /// <summary>
        /// Gets the excluded user parameters, which are the parameters excluded by default when retrieving a dump for creating a new favorite.
        /// </summary>
        private List<UserParameter> GetExcludedUserParametersForFavorite()
        {
            // A new list is built on each call, so callers may change it without affecting later
            // calls.
            return new List<UserParameter>
            {
                UserParameter.UserPassword,
                UserParameter.JingleVersion,
                UserParameter.TypeOfLcd,

                UserParameter.ValiditeFirmwareHigh,
                UserParameter.ValiditeFirmwareLow,
                UserParameter.AddressA,
                UserParameter.AddressB,
                UserParameter.AddressC,
                UserParameter.AddressD,
                UserParameter.AddressE,
                UserParameter.AddressF,
                UserParameter.AddressG,
                UserParameter.AddressH,
                UserParameter.AddressI,
                UserParameter.AddressJ,
                UserParameter.LastSeverSerialNumberMSB,
                UserParameter.LastSeverSerialNumberLSB,
                UserParameter.PraxisCalibrationCounter,
                UserParameter.NameA,
                UserParameter.NameB,
                UserParameter.NameC,
                UserParameter.LanguageIndex,
                UserParameter.DeviceVersion,
                UserParameter.BuildVersion,

                UserParameter.NumberOfChannelsNormally
            };
        }

        /// <summary>
        /// Saves the favorites in memory.
        /// </summary>
        /// <param name="favorites">The favorites to save.</param>
        private void SaveInMemory(List<Favorite> favorites)
        {
            // Replaces whatever is stored under the key with this list, so callers must pass the
            // complete set of favorites.
            var serialized = JsonSerializer.Serialize(favorites);
            Preferences.Set(_localStoredKey, serialized);
        }

        /// <summary>
        /// Saves the new favorite configuration in memory.
        /// </summary>
        /// <param name="newFavoriteConfiguration">The new favorite configuration.</param>
        private void SaveInMemory(Favorite newFavoriteConfiguration)
        {
            // The entry is added before its values are sorted, but the list holds the same object,
            // so the serialized copy already has its values in ascending key order.
            var current = RetrieveAllFromMemory();
            current.Add(newFavoriteConfiguration);
            newFavoriteConfiguration.FavoriteValues = newFavoriteConfiguration.FavoriteValues.OrderBy(x => x.Key).ToDictionary();

            var serialized = JsonSerializer.Serialize(current);
            Preferences.Set(_localStoredKey, serialized);
        }

        /// <summary>
        /// Retrieves all the favorites saved in the app memory.
        /// </summary>
        private List<Favorite> RetrieveAllFromMemory()
        {
            // A missing key returns the null default, which is mapped to an empty list. Callers
            // can therefore always add to the result.
            var serialized = Preferences.Get(_localStoredKey, null);
            if (serialized != null)
            {
                return JsonSerializer.Deserialize<List<Favorite>>(serialized);
            }
            return new List<Favorite>();
        }
    }
}
