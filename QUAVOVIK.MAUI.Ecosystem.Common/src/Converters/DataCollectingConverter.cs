/*
 * Builds the JSON DTOs for data collection from the domain objects and stamps the given session id
 * on each DataToCollectDTO. The batch overload nests the single-collection overload, and private
 * overloads map the device, the batch info and each data entry field by field.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;
using Device = QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting.Device;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters;

internal static class DataCollectingConverter
{
    /// <summary>
    /// Null input gives null. Device must be set, because Convert(Device) reads CanId without a
    /// null check.
    /// </summary>
    public static DataToCollectDTO Convert(Guid appSessionId, DataToCollect dataToCollect)
    {
        if (dataToCollect is null) { return null; }
        
        return new DataToCollectDTO
        {
            IdSession = appSessionId,
            Device = Convert(dataToCollect.Device),
            Data = Convert(dataToCollect.Data)
        };
    }

    /// <summary>
    /// A null DataCollection passes through as a null DataToCollect. BatchInfo must be non-null,
    /// because Convert(BatchInfo) reads it directly.
    /// </summary>
    public static DataBatchToCollectDTO Convert(Guid appSessionId, DataBatchToCollect dataBatchToCollect)
    {
        if (dataBatchToCollect is null) { return null; }

        return new DataBatchToCollectDTO
        {
            Batch = Convert(dataBatchToCollect.BatchInfo),
            DataToCollect = Convert(appSessionId, dataBatchToCollect.DataCollection)
        };
    }

    private static DeviceDTO Convert(Device device)
    {
        return new DeviceDTO
        {
            CanId = device.CanId
        };
    }

    /// <summary>
    /// Only BatchType and FreeIdentifier are filled here; BatchId is not set.
    /// </summary>
    private static BatchDTO Convert(BatchInfo batchInfo)
    {
        return new BatchDTO
        {
            BatchType = batchInfo.Type,
            FreeIdentifier = batchInfo.FreeIdentifier
        };
    }

    private static Dictionary<string, DataInfoDTO>? Convert(Dictionary<string, DataInfo>? dataInfo)
    {
        // Keys are kept as they are; a null map stays null and an empty map gives an empty map.
        return dataInfo?.ToDictionary(info => info.Key, info => Convert(info.Value));
    }

    private static DataInfoDTO Convert(DataInfo dataInfo)
    {
        return new DataInfoDTO
        {
            CreationDate = dataInfo.CreationDate,
            DataCategory = dataInfo.DataCategory,
            Value = dataInfo.Value,
            DataType = dataInfo.DataType
        };
    }
}
