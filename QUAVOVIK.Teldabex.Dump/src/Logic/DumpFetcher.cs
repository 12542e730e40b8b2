/*
 * Reads parameter descriptions from the device over the message communicator. Every request uses
 * the same two-byte command code. A single read asks for one parameter id and retries up to three
 * times. A batch read sends all ids at once and slices the reply into fixed records. Both paths
 * skip a three-byte header and decode each 33-byte record in Extract, taking the parameter id from
 * the record itself. GetDump walks the parameters one by one and publishes progress messages
 * through WeakReferenceMessenger, so listeners can follow it.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Logic;

public class DumpFetcher : MessageCommunicatorBase, IDumpFetcher
{
    private readonly byte[] _dumpCommand;
    
    private readonly ILogger _logger = LoggerFactory.GetLogger("DumpFetcher");

    public DumpFetcher()
    {
        // GetBytes yields the value in host byte order, and the resulting array is reused by every
        // request.
        _dumpCommand = BitConverter.GetBytes((ushort)75);
    }
    
    /// <summary>
    /// Any parameter that fails all its retries or decodes badly aborts the whole dump. The report
    /// then has Success false and Dump left unset.
    /// </summary>
    public async Task<DumpReport> GetDump(List<UserParameter>? excludedUserParameters = null)
    {
        var report = new DumpReport();
        
        try
        {
            var dump = new List<DumpData>();
            // Parameters past 100 are the web app's (as in DumpDataCache): the sensor dumps only its own, by a one-byte id
            var toDump = Enum.GetValues<UserParameter>().Where(x => (int)x <= 100).ToList();
            if (excludedUserParameters != null)
            {
                toDump = toDump.Except(excludedUserParameters).ToList();
            }
            var userParamsToDump = toDump.Count;
            var processingCount = 0;
            
            foreach (var userParam in toDump)
            {
                // Progress is sent before each read with the count before incrementing. For three
                // parameters, listeners see 0/3, 1/3 and 2/3, then a Completed message.
                WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData
                {
                    CurrentProcessing = processingCount++, MaxToProcess = userParamsToDump
                }));
                var rawParameterDump = await GetParameterDump(userParam);
                // The first three bytes of the reply are a header. The remaining 33 bytes are the
                // record.
                dump.Add(Extract(rawParameterDump.Skip(3).ToArray()));
            }
            
            report.Dump = dump;
            report.Success = true;
            
            WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData
            {
                Completed = true
            }));
        }
        catch (Exception e)
        {
            _logger.Error("Error when try to get dump : " + e.Message);
            report.Success = false;
            
            // Listeners get Completed on both paths, with Failed added here, so a progress view
            // can always close.
            WeakReferenceMessenger.Default.Send(new DumpProgressionMessage(new DumpProgressionData
            {
                Completed = true,
                Failed = true
            }));
        }
        
        return report;
    }

    public async Task<List<DumpData>?> GetCurrentDumpValues(List<UserParameter> userParameters)
    {
        try
        {
            // Each id is narrowed to one byte, so the batch request carries one byte per
            // parameter.
            var rawResults = await SendMultiDumpCommand(_dumpCommand, userParameters.Select(x => (byte)x).ToList(), 5000);
            if (rawResults?.Result == null)
            {
                return null;
            }
            // Records are decoded in reply order, so the list can be shorter than, or ordered
            // differently from, userParameters.
            return ExtractMany(userParameters, rawResults.Result.Value);
        }
        catch (Exception e)
        {
            _logger.Error("Error when try to get dump values : " + e.Message);
            return null;
        }
    }
    
    public async Task<DumpData?> GetCurrentDumpValue(UserParameter userParameter)
    {
        try
        {
            var rawParameterDump = await GetParameterDump(userParameter);
            return Extract(rawParameterDump.Skip(3).ToArray());
        }
        catch (Exception e)
        {
            _logger.Error($"Error when try to get dump for param [{userParameter}] : {e.Message}");
            return null;
        }
    }
    
    /// <summary>
    /// A status other than Ok is retried up to three attempts in total, then an exception is
    /// thrown. Exceptions from the send itself are not caught here and propagate at once.
    /// </summary>
    private async Task<byte[]> GetParameterDump(UserParameter userParameter)
    {
        var tryCounter = 0;
        MessageReportWithData<byte[]> report;
        do
        {
            report = await SendDumpCommand(_dumpCommand, Convert.ToByte(userParameter), 5000, 1);
            
            if(report.Status == MessageReportStatus.Ok)
            {
                return report.Result!.Value;
            }
            
            tryCounter++;
        } while (report.Status != MessageReportStatus.Ok && tryCounter < 3);

        throw new Exception($"Can't fetch dump for parameter [{userParameter}]");
    }
    
    private List<DumpData> ExtractMany(List<UserParameter> userParameters, byte[] rawParameterDump)
    {
        var parameters = new List<DumpData>();
        for (var i = 0; i < userParameters.Count; i++)
        {
            // Stops at the first record that doesn't fit whole in the buffer. Two parameters need
            // 3 + 66 = 69 bytes, so a 60-byte reply yields only the first record.
            if (3 + (i + 1) * 33 > rawParameterDump.Length)
            {
                return parameters;
            }
            parameters.Add(Extract(rawParameterDump.Skip(3 + i * 33).Take(33).ToArray()));
        }
        return parameters;
    }

    private DumpData Extract(byte[] rawParameterDump)
    {
        // Callers slice exactly 33 bytes, so any other length means the reply was shorter than
        // expected.
        if(rawParameterDump == null || rawParameterDump.Length != 33)
        {
            throw new Exception($"RawDump is not complete, can't extract it. Expected 33 bytes but got [{rawParameterDump?.Length}]");
        }
        
        // Record layout: id at 0, enabled flag at 1, check type at 2, data type at 3, safety flag
        // at 4, pending flag at 5 and the byte at 6. Four-byte values follow: factory at 17,
        // current at 21, pending at 25 and preset at 29. Each multi-byte value is read in host
        // byte order.
        var parameter = new DumpData
        {
            UserParameter = (UserParameter)rawParameterDump[0],
            ParamId = rawParameterDump[0],
            IsEnabled = rawParameterDump[1] == 1,
            DumpDataCheckType = (DumpDataCheckType)rawParameterDump[2],
            DumpDataType = (DumpDataType)rawParameterDump[3],
            IsSafety = rawParameterDump[4] == 1,
            IsPending = rawParameterDump[5] == 1,
            Dip = rawParameterDump[6],
            FactoryValue = BitConverter.ToUInt32(new ReadOnlySpan<byte>([rawParameterDump[17], rawParameterDump[18], rawParameterDump[19], rawParameterDump[20]])),
            CurrentValue = BitConverter.ToInt32(new ReadOnlySpan<byte>([rawParameterDump[21], rawParameterDump[22], rawParameterDump[23], rawParameterDump[24]])),
            PendingValue = BitConverter.ToInt32(new ReadOnlySpan<byte>([rawParameterDump[25], rawParameterDump[26], rawParameterDump[27], rawParameterDump[28]])),
        };
        
        // Bytes 7 to 16 are read only for the matching check type: a two-byte mask of allowed
        // values, or four-byte min and max limits. Other check types leave those properties unset.
        switch (parameter.DumpDataCheckType)
        {
            case DumpDataCheckType.MinAndMaxValues:
                parameter.MinValue = BitConverter.ToInt32(new ReadOnlySpan<byte>([rawParameterDump[9], rawParameterDump[10], rawParameterDump[11], rawParameterDump[12] ]));
                parameter.MaxValue = BitConverter.ToInt32(new ReadOnlySpan<byte>([ rawParameterDump[13], rawParameterDump[14], rawParameterDump[15], rawParameterDump[16] ]));
                break;
            case DumpDataCheckType.EnabledValues:
                parameter.EnabledValues = BitConverter.ToUInt16(new ReadOnlySpan<byte>([rawParameterDump[7], rawParameterDump[8]]));
                break;
        }
        if (rawParameterDump.Length == 33)
        {
            parameter.Preset = BitConverter.ToUInt32(new ReadOnlySpan<byte>([
                rawParameterDump[29],
                rawParameterDump[30],
                rawParameterDump[31],
                rawParameterDump[32]
            ]));
        }
        
        return parameter;
    }
}
