/*
 * Holds the state both processors share with their loops: a session id, Guid.Empty until set, and
 * one Device object, CanId 0 until set. Each payload references that Device object, so
 * SetDeviceCanId reaches later sends. CanExecute follows internet availability, and subclasses
 * supply start and stop.
 */
using System;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using Device = QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting.Device;

namespace QUAVOVIK.MAUI.DataCollect.Processors;

internal abstract class DataCollectProcessorBase : DataCollector
{
    protected Guid AppSessionId;
    protected readonly Device Device;
    
    protected DataCollectProcessorBase(string apiUrl) : base(apiUrl)
    {
        AppSessionId = Guid.Empty;
        Device = new Device()
        {
            CanId = 0
        };
    }
    
    public void SetAppSessionId(Guid sessionId)
    {
        AppSessionId = sessionId;
    }
    
    public void SetDeviceCanId(uint canId)
    {
        Device.CanId = canId;
    }

    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
    
    public abstract void StartCollecting();
    
    public abstract void StopCollecting();
}
