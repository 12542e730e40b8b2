/*
 * Lists door data, updates one entry by type and reports success with an optional error, and maps
 * a door data type to its command.
 */
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface IDoorDataProcessor
{
    Task<List<DoorData>> GetDoorData();
    Task<(bool Result, string? Error)> UpdateDoorData(DoorDataType dataType, object newValue);

    CommandType GetCommand(DoorDataType doorDataType);
}
