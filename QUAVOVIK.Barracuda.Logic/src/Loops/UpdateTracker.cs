/*
 * Holds four static flags for whether an update is running on each of three loops or on other
 * settings. UpdateInProgress reports whether any of them is set. Callers set a flag either by
 * tracker type or by loop identifier, and the loop overload forwards to the tracker-type overload.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Loops;

namespace QUAVOVIK.Barracuda.Logic.Loops
{
    public static class UpdateTracker
    {
        #region Properties

        public static bool UpdateInProgressOnLoop1 { get; private set; }
        public static bool UpdateInProgressOnLoop2 { get; private set; }
        public static bool UpdateInProgressOnLoop3 { get; private set; }
        public static bool UpdateInProgressOnOthers { get; private set; }

        /// <summary>
        /// For example, if only Loop2's flag is true, this returns true, and it returns false only
        /// when all four flags are false.
        /// </summary>
        public static bool UpdateInProgress { get => UpdateInProgressOnLoop1 || UpdateInProgressOnLoop2 || UpdateInProgressOnLoop3 || UpdateInProgressOnOthers; }
        #endregion

        /// <summary>
        /// Each call overwrites a single flag with no counting, so overlapping updates on the same
        /// target are both cleared by whichever call passes false first. Values not listed leave
        /// every flag unchanged.
        /// </summary>
        public static void SetStatus(UpdateTrackerDataType type, bool updateInProgress)
        {
            switch (type)
            {
                case UpdateTrackerDataType.Loop1:
                    UpdateInProgressOnLoop1 = updateInProgress;
                    break;
                case UpdateTrackerDataType.Loop2:
                    UpdateInProgressOnLoop2 = updateInProgress;
                    break;
                case UpdateTrackerDataType.Loop3:
                    UpdateInProgressOnLoop3 = updateInProgress;
                    break;
                case UpdateTrackerDataType.Others:
                    UpdateInProgressOnOthers = updateInProgress;
                    break;
            }
        }

        /// <summary>
        /// Each loop identifier maps to its matching loop flag. The Others flag cannot be set
        /// through this overload, and identifiers not listed do nothing.
        /// </summary>
        public static void SetStatus(LoopIdentification loop, bool updateInProgress)
        {
            switch (loop)
            {
                case LoopIdentification.Loop1:
                    {
                        SetStatus(UpdateTrackerDataType.Loop1, updateInProgress);
                        break;
                    }
                case LoopIdentification.Loop2:
                    {
                        SetStatus(UpdateTrackerDataType.Loop2, updateInProgress);
                        break;
                    }
                case LoopIdentification.Loop3:
                    {
                        SetStatus(UpdateTrackerDataType.Loop3, updateInProgress);
                        break;
                    }
            }
        }
    }
}
