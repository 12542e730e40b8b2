/*
 * Sends whole batches, one request each. Collect puts a batch on a bounded queue of ten, and a
 * background loop takes batches in order, turns each into a payload keyed by item name and sends
 * it with the current session id and Device. A batch that fails, by status or by exception, goes
 * back on the queue, and the loop waits 60 seconds before the next take.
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
using DataBatchToCollect = QUAVOVIK.MAUI.DataCollect.Domain.DataBatchToCollect;

namespace QUAVOVIK.MAUI.DataCollect.Processors;

internal class DataBatchCollectProcessor : DataCollectProcessorBase
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("DataBatchCollectProcessor");
    
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly BlockingCollection<DataBatchToCollect> _dataBatchToCollectWaitingList = new (10);

    public DataBatchCollectProcessor(string apiUrl) : base(apiUrl)
    {
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public void Collect(DataBatchType type, string freeIdentifier, List<DataToCollect> dataToCollect)
    {
        // With ten batches already waiting, the new one is dropped instead of waiting in Add for
        // room.
        if (_dataBatchToCollectWaitingList.Count == _dataBatchToCollectWaitingList.BoundedCapacity)
        {
            // Waiting list is full
            return;
        }

        _dataBatchToCollectWaitingList.Add(new DataBatchToCollect()
        {
            Type = type,
            Identifier = freeIdentifier,
            Data = dataToCollect
        });
    }
    
    public override async void StartCollecting()
    {
        // Because the lambda is async, StartNew's outer task completes once the loop first yields,
        // so the caller goes on while the loop keeps running on the thread pool.
        await Task.Factory.StartNew(async () =>
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                DataBatchToCollect dataBatchToSend = null;

                try
                {
                    // Blocks until a batch arrives. Cancelling throws OperationCanceledException,
                    // which is caught below with dataBatchToSend still null, so nothing is
                    // re-queued.
                    dataBatchToSend = _dataBatchToCollectWaitingList.Take(_cancellationTokenSource.Token);

                    // DistinctBy keeps the first item per name so that ToDictionary gets unique
                    // keys: items a=1, a=2, b=3 give {a: "1", b: "3"}. A batch with null Data
                    // throws here, and it is logged and re-queued.
                    var batchResult = await CollectBatch(AppSessionId, new QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting.DataBatchToCollect()
                    {
                        BatchInfo = new BatchInfo()
                        {
                            Type = dataBatchToSend.Type.ToString(),
                            FreeIdentifier = dataBatchToSend.Identifier
                        },
                        DataCollection = new QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting.DataToCollect()
                        {
                            Device = Device,
                            // Spellings share values: a value read under two names is collected once
                            Data = dataBatchToSend.Data.DistinctBy(data => data.Name).Select(data => new
                                {
                                    data.Name,
                                    Value = new DataInfo()
                                    {
                                        CreationDate = System.DateTime.UtcNow,
                                        DataCategory = data.CollectingType.ToString(),
                                        Value = System.Convert.ToString(data.Value),
                                        DataType = data.Value?.GetType().Name
                                    }
                                }).ToDictionary(x => x.Name, x => x.Value)
                        },
                    });
                    if (batchResult.Status == CalvinixReportStatus.Success)
                    {
                        // Success
                        continue;
                    }
                    // TryAdd does not block: the batch goes behind newer ones, or is dropped if
                    // the queue is full again.
                    _dataBatchToCollectWaitingList.TryAdd(dataBatchToSend);
                }
                catch (System.Exception ex)
                {
                    _logger.Error($"Can't collect data batch : {ex.Message}");

                    if (dataBatchToSend != null)
                    {
                        _dataBatchToCollectWaitingList.TryAdd(dataBatchToSend);
                    }
                }

                // Only a batch that was not sent gets here: it waits before its next try, online or not
                if (!ConnectivityHandler.IsInternetAvailable() || dataBatchToSend != null)
                {
                    // Cancelling during this wait throws out of the loop and ends it.
                    await Task.Delay(System.TimeSpan.FromSeconds(60), _cancellationTokenSource.Token);
                }
            }
        });
    }

    public override void StopCollecting()
    {
        // Only requests cancellation; a send already in progress is not cancelled by this token,
        // since CollectBatch is not given it.
        _cancellationTokenSource?.Cancel();
    }
}
