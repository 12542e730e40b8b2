using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth
{
    /// <summary>
    /// Class allow to verify Bluetooth State before doing any commands
    /// </summary>
    public abstract class BaseBluetoothCommunication
    {
        private readonly IGlobalErrorNotifier _errorNotifier;

        /// <summary>
        /// Empty constructor
        /// </summary>
        protected BaseBluetoothCommunication()
        {
            _errorNotifier = DependencyResolver.Resolve<IGlobalErrorNotifier>();
        }

        /// <summary>
        /// Check if OS do not have any issues with Bluetooth
        /// </summary>
        /// <returns>If valid, state of permission, Bluetooth on/off</returns>
        public BluetoothStateReport IsBluetoothStateValid()
        {
            string error = null;
            if(!CommonBluetoothInitializer.IsBluetoothActivated())
            {
                _errorNotifier?.Notify(GlobalErrorType.BluetoothOff);
                error = "Bluetooth not activated";
            }

            if(!CommonBluetoothInitializer.IsBluetoothAuthorized())
            {
                _errorNotifier?.Notify(GlobalErrorType.BluetoothPermission);
                error = "Bluetooth permissions not granted";
            }

            return new BluetoothStateReport
            {
                Success = string.IsNullOrEmpty(error),
                ErrorMessage = error
            };
        }
    }
}
