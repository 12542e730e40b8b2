/*
 * Checks the Bluetooth permission. If it is granted, the code subscribes to adapter state changes,
 * then starts the connection behaviour and then the reconnector, in that order. If it is refused,
 * a permission error is reported and nothing is started. The shared common initializer already
 * runs in the constructor.
 */
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Barracuda.Communication.BLE.Bluetooth
{
    public class BluetoothInitializer : IBluetoothInitializer
    {
        private readonly IBluetoothConnectionBehaviour _connectionBehaviour;
        private readonly IBluetoothReconnector _reconnector;
        private readonly IGlobalErrorNotifier _errorNotifier;

        public BluetoothInitializer(IBluetoothConnectionBehaviour connectionBehaviour, IBluetoothReconnector reconnector, IGlobalErrorNotifier errorNotifier)
        {
            _connectionBehaviour = connectionBehaviour;
            _reconnector = reconnector;
            _errorNotifier = errorNotifier;

            CommonBluetoothInitializer.Initialize();
        }

        /// <summary>
        /// Being async void, this returns to its caller at the first await, and the remaining steps
        /// run after the permission check completes.
        /// </summary>
        public async void Initialize()
        {
            var permissionGranted = await CommonBluetoothInitializer.CheckAndRequestBluetoothPermission();
            if (!permissionGranted)
            {
                _errorNotifier.Notify(GlobalErrorType.AskForBluetoothPermission, "Permissions not granted");
                return;
            }

            InitializeBluetoothStateChanged();

            _connectionBehaviour.Initialize();

            _reconnector.StartListening();
        }

        private void InitializeBluetoothStateChanged()
        {
            CommonBluetoothInitializer.GetBluetoothManager().StateChanged += (_, args) =>
            {
                // Unknown and Unauthorized both raise a permission request and Off raises a
                // not-activated error. Any other state, such as On, is ignored.
                switch (args.NewState)
                {
                    case BluetoothState.Unknown:
                    case BluetoothState.Unauthorized:
                        _errorNotifier.Notify(GlobalErrorType.AskForBluetoothPermission);
                        return;

                    case BluetoothState.Off:
                        _errorNotifier.Notify(GlobalErrorType.BluetoothNotActivated);
                        return;
                }
            };
        }
    }
}
