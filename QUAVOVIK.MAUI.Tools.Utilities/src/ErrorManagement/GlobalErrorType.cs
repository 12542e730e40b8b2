/*
 * The errors notified app-wide through IGlobalErrorNotifier. The BLE layers (003, 014, 023) notify
 * under one spelling and the apps' NotifiedErrorActionProcessor and teach-in view models switch on
 * another: the spellings of one condition share a value so that each notification reaches the
 * consumer's branch, while the conditions a consumer tells apart keep distinct values.
 */
namespace QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

public enum GlobalErrorType
{
    OtherErrors = 0,
    Other = OtherErrors,

    // Bluetooth permission missing or not authorized
    BluetoothPermissionsNotGranted = 1,
    AskForBluetoothPermission = BluetoothPermissionsNotGranted,
    BluetoothPermission = BluetoothPermissionsNotGranted,
    BluetoothNotAuthorized = BluetoothPermissionsNotGranted,
    BluetoothStateUnauthorized = BluetoothPermissionsNotGranted,

    // Bluetooth switched off
    BluetoothNotActivated = 2,
    BluetoothOff = BluetoothNotActivated,
    BleDisabled = BluetoothNotActivated,
    BluetoothStateNotEnabled = BluetoothNotActivated,

    // Connected device lost: the notification carries DeviceId and DeviceName to reconnect
    DeviceDisconnected = 3,
    DeviceConnectionLost = DeviceDisconnected,
    ReconnectionInProgress = DeviceDisconnected,

    TeachInError = 4
}
