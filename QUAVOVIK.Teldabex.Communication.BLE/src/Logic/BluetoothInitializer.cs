/*
 * Prepares Bluetooth for use. The constructor runs the common initializer, and Initialize checks
 * permission before wiring state-change error reporting, the connection behaviour and the
 * reconnector. If permission is refused, a BluetoothStateUnauthorized error is raised and nothing
 * else is set up.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
using MetroLog;
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Teldabex.Communication.BLE.Logic;

public class BluetoothInitializer : IBluetoothInitializer
{

    #region ATTRIBUTES

    private readonly IBluetoothConnectionBehaviour _connectionBehaviour;

    private readonly IBluetoothReconnector _reconnector;
    
    private readonly IGlobalErrorNotifier _errorNotifier;

    #endregion

    #region CONSTRUCTORS

    public BluetoothInitializer(IBluetoothConnectionBehaviour connectionBehaviour, IBluetoothReconnector reconnector, IGlobalErrorNotifier errorNotifier)
    {
        _connectionBehaviour = connectionBehaviour;
        _reconnector = reconnector;
        _errorNotifier = errorNotifier;
        
        // Runs at construction, before and apart from the permission check in Initialize.
        CommonBluetoothInitializer.Initialize();
    }

    #endregion

    #region METHODS PUBLIC

    /// <summary>
    /// Initialize
    /// </summary>
    public async void Initialize()
    {
        // Initialize is async void, so callers cannot await it or catch its exceptions. The
        // remaining steps run only once the permission check completes.
        if (!await CommonBluetoothInitializer.CheckAndRequestBluetoothPermission())
        {
            _errorNotifier.Notify(GlobalErrorType.BluetoothStateUnauthorized, "Permissions not granted");
            return;
        }
        
        InitializeBluetoothStateChanged();

        _connectionBehaviour.Initialize();
        _reconnector.StartListening();
    }

    #endregion

    #region TOOLS METHODS

    /// <summary>
    /// Initialize state changed spectator
    /// </summary>
    private void InitializeBluetoothStateChanged()
    {
        // Each call adds another handler, and none is removed here. Unknown is reported the same
        // way as Unauthorized, and states other than Unknown, Unauthorized and Off raise nothing.
        CommonBluetoothInitializer.GetBluetoothManager().StateChanged += (sender, args) =>
        {
            switch (args.NewState)
            {
                case BluetoothState.Unknown:
                case BluetoothState.Unauthorized:
                    _errorNotifier.Notify(GlobalErrorType.BluetoothStateUnauthorized);
                    break;
                case BluetoothState.Off:
                    _errorNotifier.Notify(GlobalErrorType.BluetoothStateNotEnabled);
                    break;
            }
        };
    }

    #endregion
}
