/*
 * Stands in for the dump data cache without reading any device. Initialization always succeeds,
 * and each parameter gets the same fixed entry. Every parameter reports enabled and not safety,
 * and enum queries return the declared members. The list overload builds its result by awaiting
 * the single-parameter overload in input order, so it returns one entry per input, duplicates
 * included. The force flag is accepted but never read.
 */
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Domain.Dump;
using MetroLog;

namespace QUAVOVIK.Teldabex.Dump.Logic.Mock
{
    public class DumpDataCacheMock : IDumpDataCache
    {
        /// <summary>
        /// IDumpDataCache declares only the firmware-version overload, so this parameterless one is
        /// reachable only through the concrete type.
        /// </summary>
        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<bool> Initialize(ushort? currentFirmwareVersion)
        {
            return Task.FromResult(true);
        }

        public Task<DumpData> GetDumpData(UserParameter userParameter, bool force = false)
        {
            // Every call builds a new entry with factory value 50 and current value 75. The check
            // type is EnabledValues while EnabledValues, MinValue and MaxValue are all null.
            return Task.FromResult(new DumpData
            {
                UserParameter = userParameter,
                ParamId = (byte)userParameter,
                IsEnabled = true,
                DumpDataCheckType = DumpDataCheckType.EnabledValues,
                DumpDataType = DumpDataType.Unsigned8,
                IsSafety = false,
                IsPending = false,
                Dip = 0,
                EnabledValues = null,
                MinValue = null,
                MaxValue = null,
                FactoryValue = 50,
                CurrentValue = 75,
                PendingValue = 0,
                Preset = null
            });
        }

        public async Task<List<DumpData>> GetDumpData(List<UserParameter> userParameters, bool force = false)
        {
            var dumpDataList = new List<DumpData>();
            foreach (var userParameter in userParameters)
            {
                // Entries are awaited one by one, so the output order matches the input list.
                dumpDataList.Add(await GetDumpData(userParameter));
            }
            return dumpDataList;
        }

        public Task<bool> IsParamEnabled(UserParameter userParameter, bool force = false)
        {
            return Task.FromResult(true);
        }

        public Task<bool> IsSafety(UserParameter userParameter, bool force = false)
        {
            return Task.FromResult(false);
        }

        public Task<List<T>> GetValidEnumValuesFromDumpData<T>(UserParameter userParameter, bool force = false) where T : Enum
        {
            // Return all enum values as valid for mock
            var validValues = new List<T>();
            // Enum.GetValues yields members sorted by underlying value. For a [Flags] enum with
            // None = 0, A = 1 and B = 2, the result is [A, B]. Without [Flags], a zero member is
            // kept.
            var enumValues = Enum.GetValues(typeof(T));

            foreach (T value in enumValues)
            {
                // Convert.ToInt32 throws OverflowException for a member whose value lies outside
                // the int range, such as a large long-based value.
                var intValue = Convert.ToInt32(value);

                // Skip the zero value for flags enums
                if (typeof(T).IsDefined(typeof(FlagsAttribute), false) && intValue == 0)
                    continue;

                validValues.Add(value);
            }

            return Task.FromResult(validValues);
        }
    }
}
