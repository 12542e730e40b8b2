/*
 * Contract for collecting data in an app session, either one item through Collect or a batch
 * through CollectBatch, each giving a CalvinixReport asynchronously.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IDataCollector : IManagerBase
    {
        Task<CalvinixReport> Collect(Guid appSessionId, DataToCollect dataToCollect);
        Task<CalvinixReport> CollectBatch(Guid appSessionId, DataBatchToCollect batchToCollect);
    }
}
