/*
 * Reads command data as typed message reports: one value per call, several commands keyed by
 * command type, or area targets, where a null list is allowed.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Targets;

namespace QUAVOVIK.Teldabex.Logic.Interfaces;

public interface ICommandFetcher
{
    Task<MessageReportWithData<T>> Get<T>(CommandType command) where T : IConvertible;
    Task<List<AreaTarget>?> GetAreaTargets();
	Task<Dictionary<CommandType, IMessageReportWithData>> GetMultiData(List<CommandType> commands);
}
