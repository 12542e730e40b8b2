/*
 * Puts two sending pipelines behind the collector contract: single values go to one processor and
 * batches to another. Session id, canId and user token are forwarded to both, so every request
 * carries the same context. Both background loops start in the constructor and run until
 * StopCollecting, and nothing restarts them after that.
 */
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.DataCollect.Processors;
using MetroLog;
using System;
using System.Collections.Generic;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;

namespace QUAVOVIK.MAUI.DataCollect;

internal class EcosystemDataCollector : IEcosystemDataCollector
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("EcosystemDataCollector");
    
    private readonly DataCollectProcessor _dataCollectProcessor;
    private readonly DataBatchCollectProcessor _dataBatchCollectProcessor;

    public EcosystemDataCollector(string apiUrl)
    {
        _dataCollectProcessor = new DataCollectProcessor(apiUrl);
        _dataBatchCollectProcessor = new DataBatchCollectProcessor(apiUrl);

        // The loops start before any setter can run, so values sent early carry Guid.Empty and
        // CanId 0.
        StartCollectingProcess();
    }
    
    public void SetAppSessionId(Guid sessionId)
    {
        _dataCollectProcessor.SetAppSessionId(sessionId);
        _dataBatchCollectProcessor.SetAppSessionId(sessionId);
    }
    
    public void SetDeviceCanId(uint canId)
    {
        _dataCollectProcessor.SetDeviceCanId(canId);
        _dataBatchCollectProcessor.SetDeviceCanId(canId);
    }
    
    public void Collect(string key, object value, DataCollectingType collectingType)
    {
        _dataCollectProcessor.Collect(key, value, collectingType);
    }

    /// <summary>
    /// Goes item by item through the single-value path, so a name still waiting gets its value
    /// replaced rather than a second entry.
    /// </summary>
    public void Collect(List<DataToCollect> dataToCollect)
    {
        foreach (var data in dataToCollect)
        {
            Collect(data.Name, data.Value, data.CollectingType);
        }
    }

    public void CollectDataBatch(DataBatchType batchType, string freeIdentifier, List<DataToCollect> dataToCollect)
    {
        _dataBatchCollectProcessor.Collect(batchType, freeIdentifier, dataToCollect);
    }

    public void SetUserToken(string token)
    {
        _dataCollectProcessor.SetUserToken(token);
        _dataBatchCollectProcessor.SetUserToken(token);
    }

    /// <summary>
    /// After this, Collect calls still queue values until the queues fill, but the loops take
    /// nothing more.
    /// </summary>
    public void StopCollecting()
    {
        _dataCollectProcessor.StopCollecting();
        _dataBatchCollectProcessor.StopCollecting();
        _logger.Info("Data collecting stopped");
    }
    
    private void StartCollectingProcess()
    {
        _dataCollectProcessor.StartCollecting();
        _dataBatchCollectProcessor.StartCollecting();
        _logger.Info("Data collecting started");
    }
}
