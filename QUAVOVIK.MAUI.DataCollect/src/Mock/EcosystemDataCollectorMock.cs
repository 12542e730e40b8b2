/*
 * Implements the collector contract with empty bodies, so every call returns at once and nothing
 * is queued, sent or logged. The registrar picks it when mockMode is true, so no apiUrl is needed.
 */
using QUAVOVIK.MAUI.DataCollect.Domain;
using System;
using System.Collections.Generic;

namespace QUAVOVIK.MAUI.DataCollect.Mock;

public class EcosystemDataCollectorMock : IEcosystemDataCollector
{
    public void SetAppSessionId(Guid sessionId)
    {
    }
    
    public void SetDeviceCanId(uint canId)
    {
    }
    
    public void Collect(string key, object value, DataCollectingType dataType)
    {
    }

    public void Collect(List<DataToCollect> dataToCollect)
    {
    }
    
    public void CollectDataBatch(DataBatchType batchType, string freeIdentifier, List<DataToCollect> dataToCollect)
    {
    }

    public void StopCollecting()
    {
    }

    public void SetUserToken(string token)
    {
    }
}
