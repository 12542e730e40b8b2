/*
 * Keeps a record of activation, detection type and park mode for each of three loops, and sends a
 * validation message through the weak-reference messenger after the record is refreshed or
 * changed. Init fills the record once from nine device reads. UpdateTrackingData merges partial
 * changes into an existing entry. Clear empties the record, and Reset clears it and runs Init
 * again. The static dictionary is the only shared state, and while it is empty, updates are
 * ignored, so Init must succeed before tracking works.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;

using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

using CommunityToolkit.Mvvm.Messaging;

using System.Collections.Concurrent;

namespace QUAVOVIK.Barracuda.Logic.Loops
{
    public static class LoopPassageControlTracker
    {
        // Stocke les données de chaque boucle
        private static ConcurrentDictionary<LoopIdentification, PassageControlTrackerData> ParkModeOnLoops { get; } = [];

        /// <summary>
        /// When the record already holds data, Init only revalidates and does not read the device
        /// again.
        /// </summary>
        public static async Task Init()
        {
            // Check if we already have data
            if (ParkModeOnLoops.IsEmpty == false)
            {
                // Check if we're still in dangerous situation
                ValidateParkModeProcess();
                return;
            }

            var commands = new List<CommandType>()
            {
                CommandType.GetLoopPresence,
                CommandType.GetLoopMode,
                CommandType.GetParkMode,
                CommandType.GetLoopPresence2,
                CommandType.GetLoopMode2,
                CommandType.GetParkMode2,
                CommandType.GetLoopPresence3,
                CommandType.GetLoopMode3,
                CommandType.GetParkMode3
            };

            // All nine reads go out in one call, and the result is keyed by CommandType, which the
            // loop blocks below index into.
            var commandsData = await DependencyResolver.Resolve<ICommandFetcher>().GetMultiData(commands);

            // If any read is missing or did not succeed, Init returns without filling the record
            // and without sending a validation message. The dictionary stays empty, so later
            // updates are dropped until Init runs again.
            if (commandsData == null || commandsData.Count != commands.Count || commandsData.Any(x => x.Value.Status != MessageReportStatus.Success))
            {
                return;
            }


            // Each loop takes its values from its own presence, mode and park-mode reads.
            // IsEnabled is true only when the activation equals Enabled.
            var loop1TrackerData = new PassageControlTrackerData
            {
                Loop = LoopIdentification.Loop1,
                IsEnabled = commandsData[CommandType.GetLoopPresence].GetLoopActivation().Result.Value == Domain.Data.Activation.Enabled,
                DetectionType = commandsData[CommandType.GetLoopMode].GetLoopDetectionType().Result.Value,
                ParkMode = commandsData[CommandType.GetParkMode].GetLoopParkMode().Result.Value
            };

            var loop2TrackerData = new PassageControlTrackerData
            {
                Loop = LoopIdentification.Loop2,
                IsEnabled = commandsData[CommandType.GetLoopPresence2].GetLoopActivation().Result.Value == Domain.Data.Activation.Enabled,
                DetectionType = commandsData[CommandType.GetLoopMode2].GetLoopDetectionType().Result.Value,
                ParkMode = commandsData[CommandType.GetParkMode2].GetLoopParkMode().Result.Value
            };

            var loop3TrackerData = new PassageControlTrackerData
            {
                Loop = LoopIdentification.Loop3,
                IsEnabled = commandsData[CommandType.GetLoopPresence3].GetLoopActivation().Result.Value == Domain.Data.Activation.Enabled,
                DetectionType = commandsData[CommandType.GetLoopMode3].GetLoopDetectionType().Result.Value,
                ParkMode = commandsData[CommandType.GetParkMode3].GetLoopParkMode().Result.Value
            };
            // AddOrUpdate replaces any existing entry for the loop with the fresh data.
            ParkModeOnLoops.AddOrUpdate(LoopIdentification.Loop1, loop1TrackerData, (_, _) => loop1TrackerData);
            ParkModeOnLoops.AddOrUpdate(LoopIdentification.Loop2, loop2TrackerData, (_, _) => loop2TrackerData);
            ParkModeOnLoops.AddOrUpdate(LoopIdentification.Loop3, loop3TrackerData, (_, _) => loop3TrackerData);

            // Check if we're still in dangerous situation
            ValidateParkModeProcess();
        }

        /// <summary>
        /// Only fields that have a value are copied, and null fields keep their stored value. If
        /// the record is empty or the loop is unknown, the update is dropped and no validation
        /// message is sent.
        /// </summary>
        public static void UpdateTrackingData(PassageControlTrackerData updatedTrackingData)
        {
            if (ParkModeOnLoops.IsEmpty)
            {
                return;
            }

            if (ParkModeOnLoops.TryGetValue(updatedTrackingData.Loop, out var trackingData) == false)
            {
                return;
            }

            if (updatedTrackingData.IsEnabled.HasValue)
            {
                trackingData.IsEnabled = updatedTrackingData.IsEnabled;
            }

            if (updatedTrackingData.DetectionType.HasValue)
            {
                trackingData.DetectionType = updatedTrackingData.DetectionType;
            }

            if (updatedTrackingData.ParkMode.HasValue)
            {
                trackingData.ParkMode = updatedTrackingData.ParkMode;
            }

            // The merged object is written back under the same loop key before revalidation.
            ParkModeOnLoops.AddOrUpdate(updatedTrackingData.Loop, trackingData, (_, _) => trackingData);

            // Check if we still in dangerous situation
            ValidateParkModeProcess();
        }

        /// <summary>
        /// Clearing first empties the dictionary, so Init takes its full read path instead of only
        /// revalidating.
        /// </summary>
        public static void Reset()
        {
            Clear();
            Init();
        }
        /// <summary>
        /// After clearing, updates are ignored until Init fills the record again, and no validation
        /// message is sent.
        /// </summary>
        public static void Clear()
        {
            ParkModeOnLoops.Clear();
        }

        private static void ValidateParkModeProcess()
        {
            // A loop counts only if IsEnabled is exactly true, so a null value counts as disabled,
            // and only if its detection type is not Opening, so a null detection type still
            // passes.
            var loopsEnable = ParkModeOnLoops.Where(x => x.Value.IsEnabled == true && x.Value.DetectionType != Domain.Data.LoopDetectionType.Opening).ToList();

            var loopWithParkModeStart = loopsEnable.Any(x => x.Value.ParkMode == Domain.Data.LoopParkMode.Start);
            var loopWithParkModeEnd = loopsEnable.Any(x => x.Value.ParkMode == Domain.Data.LoopParkMode.End);

            // Validation fails when exactly one of Start or End is present. For example, Loop1 at
            // Start and Loop2 at End gives true, Loop1 at Start alone gives false, and no loop at
            // Start or End gives true.
            if ((loopWithParkModeStart && !loopWithParkModeEnd) || (loopWithParkModeEnd && !loopWithParkModeStart))
            {
                // If we still have a loop with park mode != Disabled, we still in dangerous situation
                WeakReferenceMessenger.Default.Send(new PassageControlValidationMessage(false));
                return;
            }

            // Otherwise, we validate Park Mode process
            WeakReferenceMessenger.Default.Send(new PassageControlValidationMessage(true));
        }
    }
}
