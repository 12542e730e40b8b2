/*
 * Overrides the base device-event handlers. Connect and disconnect events are only logged. A lost
 * connection is logged and then passed to the injected disconnection notifier, which relays it to
 * its subscribers.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
using MetroLog;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;

public class BluetoothConnectionBehaviour : BluetoothConnectionBehaviourDescriptor, IBluetoothConnectionBehaviour
{

    #region ATTRIBUTES

    private readonly IDisconnectionNotifier _disconnectionNotifier;

    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(BluetoothConnectionBehaviour));

    #endregion

    #region CONSTRUCTORS

    public BluetoothConnectionBehaviour(IDisconnectionNotifier disconnectionNotifier)
    {
        _disconnectionNotifier = disconnectionNotifier;
    }

    #endregion

    #region METHODS PUBLIC
    
    /// <summary>
    /// Explicit implementation so that callers holding the interface reach the base class
    /// Initialize.
    /// </summary>
    void IBluetoothConnectionBehaviour.Initialize()
    {
        Initialize();
    }

    public override void OnDeviceConnected(object sender, DeviceEventArgs e)
    {
        _logger.Debug($"Device connected : {e.Device?.Name}");
    }

    public override void OnDeviceDisconnected(object sender, DeviceEventArgs e)
    {
        _logger.Debug($"Device disconnected : {e.Device?.Name}");
    }

    public override void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs e)
    {
        _logger.Debug($"Device lost : {e.Device?.Name}");
        
        // The device is forwarded even when null, and this is the only place where a lost
        // connection reaches subscribers.
        _disconnectionNotifier.NotifyLostConnection(e.Device);
    }
    
    #endregion

}
