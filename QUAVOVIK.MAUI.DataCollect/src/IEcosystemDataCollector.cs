/*
 * Contract for collecting data: set the session id, canId and user token, queue single values or
 * whole batches, and stop sending. Implemented by the real collector and by a no-op mock.
 */
using System;
using System.Collections.Generic;
using QUAVOVIK.MAUI.DataCollect.Domain;

namespace QUAVOVIK.MAUI.DataCollect;

public interface IEcosystemDataCollector
{
    void SetAppSessionId(Guid sessionId);
    void SetDeviceCanId(uint canId);
    void Collect(string key, object value, DataCollectingType dataType);
    void Collect(List<DataToCollect> dataToCollect);
    void CollectDataBatch(DataBatchType batchType, string freeIdentifier, List<DataToCollect> dataToCollect);
    void StopCollecting();
    void SetUserToken(string token);
}
