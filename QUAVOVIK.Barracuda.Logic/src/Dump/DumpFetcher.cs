/*
 * Reads parameter descriptors from the device with the READ_USER_PARAM_DATA command and decodes
 * each 33-byte record into a DumpData. Single parameters go through GetParameterDump, which
 * retries up to three times, and then through Extract. Lists go through one multi-parameter
 * request decoded by ExtractMany. GetDump walks every parameter up to 100 one at a time and
 * reports progress through WeakReferenceMessenger. GetCurrentDumpValues and GetCurrentDumpValue
 * turn any error into a logged null for callers such as the cache.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Domain.Dump;
using MetroLog;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.Logic.Dump;

public class DumpFetcher : MessageCommunicatorBase, IDumpFetcher
{
    private readonly byte[] _dumpCommand;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(DumpFetcher));

    public DumpFetcher()
    {
        // The command id is sent as its two bytes, in the host byte order that BitConverter uses.
        _dumpCommand = BitConverter.GetBytes((ushort)BarracudaUIMessage.READ_USER_PARAM_DATA);
    }

    /// <summary>
    /// Any failing parameter aborts the whole run. The report then has Success false and no Dump,
    /// and a Completed plus Failed progress message is sent instead of the plain completion.
    /// </summary>
    public async Task<DumpReport> GetDump(List<UserParameter> excludedUserParameters = null)
    {
        var report = new DumpReport();
        try
        {
            var dump = new List<DumpData>();
            // Parameters above 100 are left out of the dump, and Distinct drops enum members that
            // share a value.
            var userParamTake = Enum.GetValues<UserParameter>().Distinct().Where(x => (int)x <= 100).ToList();

            // Exclude the unwanted user parameters
            if (excludedUserParameters != null)
            {
                userParamTake = userParamTake.Except(excludedUserParameters).ToList();
            }

            // Start a counter on the user parameters to dump
            int userParamsToDump = userParamTake.Count;

            // Counter for fetch in progress
            int processingCount = 0;
            
            // Progress is sent before each fetch with a zero-based count, so for 10 parameters the
            // messages run from 0 to 9 of 10. Completion is signalled only by the separate
            // Completed message.
            foreach (var parameter in userParamTake)
            {
                // Send the current progress
                WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData()
                {
                    CurrentProcessing = processingCount++,
                    MaxToProcess = userParamsToDump
                }));

                var rawParameterDump = await GetParameterDump(parameter);
                // The first 3 bytes of a single-parameter response are a header. The remaining
                // bytes must number exactly 33, or Extract throws and the run aborts.
                dump.Add(Extract(rawParameterDump.Skip(3).ToArray()));
            }
            report.Dump = dump;
            report.Success = true;

            // Send the completion of the dump process
            WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData()
            {
                Completed = true
            }));
        }
        catch (Exception ex)
        {
            _logger.Error("Error when try to get dump : " + ex.Message);
            report.Success = false;

            WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData()
            {
                Completed = true,
                Failed = true
            }));
        }

        return report;
    }

     /// <summary>
     /// Parameter ids are narrowed to a byte for the request. Returns null on a missing report, a
     /// missing result or any exception. Otherwise the list can hold fewer records than were
     /// requested when the response is short.
     /// </summary>
     public async Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters)
     {
        try
        {
            var reportData = await SendMultiDumpCommand(_dumpCommand, userParameters.Select(x => (byte)x).ToList(), 5000);
            if (reportData == null || reportData.Result == null)
            {
                return null;
            }

            return ExtractMany(userParameters, reportData.Result.Value);
        }
        catch (Exception ex)
        {
            _logger.Error($"Error when try to get dump for params [{string.Join(", ", userParameters)}] : {ex.Message}");
            return null;
        }
     }

    public async Task<DumpData> GetCurrentDumpValue(UserParameter userParameter)
    {
        try
        {
            var rawParameterDump = await GetParameterDump(userParameter);
            return Extract(rawParameterDump.Skip(3).ToArray());
        }
        catch (Exception ex)
        {
            _logger.Error($"Error when try to get dump for param [{userParameter}] : {ex.Message}");
            return null;
        }

    }

    /// <summary>
    /// Makes up to three attempts, and the first Success returns its payload. Example: fail, fail,
    /// success returns on the third try, while three failures leave tryCounter at 3 and throw.
    /// </summary>
    private async Task<byte[]> GetParameterDump(UserParameter userParameter)
    {
        int tryCounter = 0;
        MessageReportWithData<byte[]> parameterDumpReport;
        do
        {
            parameterDumpReport = await SendDumpCommand(_dumpCommand, Convert.ToByte(userParameter), 5000);
            if (parameterDumpReport.Status == MessageReportStatus.Success)
            {
                return parameterDumpReport.Result.Value;
            }

            tryCounter++;

        } while (parameterDumpReport.Status != MessageReportStatus.Success && tryCounter < 3);

        throw new Exception($"Can't fetch dump for parameter [{userParameter}]");
    }

    /// <summary>
    /// Function for extracting a list of dumps data
    /// </summary>
    /// <param name="rawParameterDump">rawParameterDump</param>
    /// <returns>the result of the dump</returns>
    private List<DumpData> ExtractMany(List<UserParameter> userParameters, byte[] rawParameterDump)
    {
        // Records follow a 3-byte header, 33 bytes each, with record i at offset 3 + i*33.
        // Example: for two parameters, a 60-byte response fits record 0 (needs 36) but not record
        // 1 (needs 69), so one DumpData is returned. Each result takes its parameter id from its
        // own byte 0, not from userParameters.
        var result = new List<DumpData>();

        // Each packet is 33 long. Start at 3 because first 3 bytes are the header
        for (int i = 0; i < userParameters.Count; i++)
        {
            if (3 + ((i + 1) * 33) > rawParameterDump.Length)
            {
                return result;
            }

            result.Add(Extract(rawParameterDump.Skip(3 + (i * 33)).Take(33).ToArray()));
        }

        return result;
    }

    /// <summary>
    /// Function for extracting the dump data
    /// </summary>
    /// <param name="rawParameterDump">rawParameterDump</param>
    /// <returns>the result of the dump</returns>
    /// <exception cref="ArgumentException">When the frame is not as expected</exception>
    private DumpData Extract(byte[] rawParameterDump)
    {

        /*
         * index of rawParameterDump :
         * 0 : DumpDataParameter
         * 1 : DumpDataIsEnabled
         * 2 : DumpDataCheckType
         * 3 : DumpDataType
         * 4 : DumpDataIsSafety
         * 5 : DumpDataIsPending
         * 6 : DumpDataDip
         * 7 : DumpDataEnabledValues
         * 9 : DumpDataMin
         * 13 : DumpDataMax
         * 17 : DumpDataFactoryValue
         * 21 : DumpDataCurrentValue
         * 25 : DumpDataPendingValue
         * 29 : DumpDataPresetConstant (not implemented on firmwares < 4.2)
         */


        if(rawParameterDump is null || rawParameterDump.Length != 33)
        {
            // Any other length is rejected before indexing, so every fixed offset read below stays
            // in range.
            throw new Exception($"RawDump is not complete, can't extract it. Expected 33 bytes but got [{rawParameterDump?.Length}]");
        }

        // Flags count as true only when the byte is exactly 1. Multi-byte values are read in host
        // byte order: the factory value as unsigned, the current and pending values as signed.
        var dump = new DumpData()
        {
            UserParameter = (UserParameter)rawParameterDump[0],
            ParamId = rawParameterDump[0],
            IsEnabled = rawParameterDump[1] == 1,
            DumpDataCheckType = (DumpDataCheckType)rawParameterDump[2],
            DumpDataType = (DumpDataType)rawParameterDump[3],
            IsSafety = rawParameterDump[4] == 1,
            IsPending = rawParameterDump[5] == 1,
            Dip = rawParameterDump[6],
            FactoryValue = BitConverter.ToUInt32(new[] { rawParameterDump[17], rawParameterDump[18], rawParameterDump[19], rawParameterDump[20] }),
            CurrentValue = BitConverter.ToInt32(new[] { rawParameterDump[21], rawParameterDump[22], rawParameterDump[23], rawParameterDump[24] }),
            PendingValue = BitConverter.ToInt32(new[] { rawParameterDump[25], rawParameterDump[26], rawParameterDump[27], rawParameterDump[28] }),
        };

        // Min and max are decoded only for IntRangeCheck, and the enabled-values mask only for
        // EnumCheck. Other check types leave those properties at their defaults.
        switch(dump.DumpDataCheckType)
        {
            case DumpDataCheckType.IntRangeCheck:
            dump.MinValue = BitConverter.ToInt32(new[] { rawParameterDump[9], rawParameterDump[10], rawParameterDump[11], rawParameterDump[12] });
            dump.MaxValue = BitConverter.ToInt32(new[] { rawParameterDump[13], rawParameterDump[14], rawParameterDump[15], rawParameterDump[16] });
            break;

            case DumpDataCheckType.EnumCheck:
            dump.EnabledValues = BitConverter.ToUInt16(new[] { rawParameterDump[7], rawParameterDump[8] });
            break;
        }

        // Preset parameter not implemented on firmwares < 4.2, check dump array length
        if(rawParameterDump.Length == 33)
        {
            // Preset comes from bytes 29 to 32, read as an unsigned value.
            dump.Preset = BitConverter.ToUInt32(new[] { rawParameterDump[29], rawParameterDump[30], rawParameterDump[31], rawParameterDump[32] });
        }

        return dump;
    }
}
