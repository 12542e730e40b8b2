/*
 * Uploads collected application data for a session to two POST endpoints, one for a single item
 * and one for a batch. Each call first passes the base CanExecute guard, then converts the domain
 * input together with the session id into a payload. Only a status comes back, because no response
 * body is read.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

public abstract class DataCollector : ManagerBase, IDataCollector
{
    protected DataCollector(string apiUrl) : base(apiUrl)
    {
    }

    public async Task<CalvinixReport> Collect(Guid appSessionId, DataToCollect dataToCollect)
    {
        // When the guard fails, CannotExecute is returned before any conversion or network call.
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        var result = await RestCommunicator.Post("v2/application/data", DataCollectingConverter.Convert(appSessionId, dataToCollect));

        return GetReport(result);
    }
    
    public async Task<CalvinixReport> CollectBatch(Guid appSessionId, DataBatchToCollect batchToCollect)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        var result = await RestCommunicator.Post("v2/application/data/batch", DataCollectingConverter.Convert(appSessionId, batchToCollect));

        return GetReport(result);
    }
}
