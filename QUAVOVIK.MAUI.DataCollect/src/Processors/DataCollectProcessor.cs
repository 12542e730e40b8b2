/*
 * Sends queued values, one request each. Collect puts a named value on a bounded queue of 100, or
 * replaces the value of a same-name entry still waiting. A background loop takes values in order,
 * wraps each in a one-entry payload with the current session id and Device, and sends it. A value
 * that fails goes back on the queue and the loop waits 60 seconds; StopCollecting cancels the
 * token that ends the loop.
 */
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MetroLog;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using DataToCollect = QUAVOVIK.MAUI.DataCollect.Domain.DataToCollect;

namespace QUAVOVIK.MAUI.DataCollect.Processors;

internal class DataCollectProcessor : DataCollectProcessorBase
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("DataCollectProcessor");
    
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly BlockingCollection<DataToCollect> _dataToCollectWaitingList = new (100);

    public DataCollectProcessor(string apiUrl) : base(apiUrl)
    {
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public void Collect(string key, object value, DataCollectingType collectingType)
    {
        // At 100 waiting values the call is dropped, even one that would only update a waiting
        // name.
        if (_dataToCollectWaitingList.Count == _dataToCollectWaitingList.BoundedCapacity)
        {
            // Waiting list is full
            return;
        }
        
        // Only Value is replaced; the first CollectingType stays. Example: Collect("t", 20, Value)
        // then Collect("t", 21, Metric) before sending leaves one entry t=21 with category Value.
        if (_dataToCollectWaitingList.Any(x => x.Name == key))
        {
            var data = _dataToCollectWaitingList.FirstOrDefault(x => x.Name == key);
            
            // This is null when the loop took the entry between Any and FirstOrDefault, and a new
            // entry is then added.
            if (data != null)
            {
                data.Value = value;
                return;
            }
        }
        
        _dataToCollectWaitingList.Add(new DataToCollect()
        {
            Name = key,
            Value = value,
            CollectingType = collectingType
        });
    }

    public void Collect(List<DataToCollect> dataToCollect)
    {
        foreach (var data in dataToCollect)
        {
            Collect(data.Name, data.Value, data.CollectingType);
        }
    }

    public override void StopCollecting()
    {
        _cancellationTokenSource?.Cancel();
    }
    
    public override async void StartCollecting()
    {
        await Task.Factory.StartNew(async () =>
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                DataToCollect dataToSend = null;
                
                try
                {
                    // A value being sent is out of the queue, so a Collect with its name in the
                    // meantime queues a separate entry.
                    dataToSend = _dataToCollectWaitingList.Take(_cancellationTokenSource.Token);
                    
                    // The value goes as its string form together with its runtime type name (null
                    // for a null value), stamped with the current UTC time.
                    var success = await Collect(AppSessionId,new QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting.DataToCollect()
                    {
                        Device = Device,
                        Data = new Dictionary<string, DataInfo>
                        {
                            {
                                dataToSend.Name , new DataInfo()
                                {
                                    CreationDate = System.DateTime.UtcNow,
                                    DataCategory = dataToSend.CollectingType.ToString(),
                                    Value = System.Convert.ToString(dataToSend.Value),
                                    DataType = dataToSend.Value?.GetType().Name
                                }
                            }
                        }
                    });

                    if (success.Status == CalvinixReportStatus.Success)
                    {
                        // Success
                        continue;
                    }
                    
                    // Goes behind newer values, or is dropped if the queue is full again.
                    _dataToCollectWaitingList.TryAdd(dataToSend);
                }
                catch (System.Exception e)
                {
                    _logger.Error($"Can't collect data : {e.Message}");

                    if (dataToSend != null)
                    {
                        _dataToCollectWaitingList.TryAdd(dataToSend);
                    }
                }

                // Only data that was not sent gets here: it waits before its next try, online or not
                if (!ConnectivityHandler.IsInternetAvailable() || dataToSend != null)
                {
                    await Task.Delay(System.TimeSpan.FromSeconds(60), _cancellationTokenSource.Token);
                }
            }
        });
    }
}
