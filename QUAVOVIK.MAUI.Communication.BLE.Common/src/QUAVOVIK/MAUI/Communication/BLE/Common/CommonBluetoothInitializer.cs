using QUAVOVIK.MAUI.Communication.BLE.Common;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using MvvmCross.IoC;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public static class CommonBluetoothInitializer
    {
        public static void Initialize()
        {
            // Plugin.BLE -> We make all BLE accessible like singletons
            MvxIoCProvider.Initialize();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBluetoothLE>(() => CrossBluetoothLE.Current);
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton(() => Mvx.IoCProvider.Resolve<IBluetoothLE>().Adapter);
            
            // App init :
            //Must be done in app start process : ->
            //   -> Initialize<CommonBluetoothPermissions>() -> See MAUI doc for Checking AndroidManifest for platform-specific APIs
            // Add into the AndroidManifest : 
            //       <uses-feature android:name="android.hardware.bluetooth_le" android:required="false" />
            //       <uses-permission android:name="android.permission.BLUETOOTH" />
            //       <uses-permission android:name="android.permission.BLUETOOTH_ADMIN" />
            //       <uses-permission android:name="android.permission.BLUETOOTH_SCAN" /> <!-- Android S+ -->
            //       <uses-permission android:name="android.permission.BLUETOOTH_CONNECT" /> <!-- Android S+ -->
            //       <uses-permission android:name="android.permission.BLUETOOTH_ADVERTISE" /> <!-- Android S+ -->
            //       <uses-permission android:name="android.permission.ACCESS_FINE_LOCATION" />
            //       <uses-permission android:name="android.permission.ACCESS_COARSE_LOCATION" />
            //       <uses-permission android:name="android.permission.ACCESS_BACKGROUND_LOCATION" />
        }

        public static IBluetoothLE GetBluetoothManager()
        {
            return Mvx.IoCProvider.Resolve<IBluetoothLE>();
        }
        
        public static bool IsBluetoothActivated()
        {
            return GetBluetoothState() == BluetoothState.On;
        }

        public static bool IsBluetoothAuthorized()
        {
            var btState = GetBluetoothState();
            return ! new List<BluetoothState> { BluetoothState.Unauthorized, BluetoothState.Unavailable }.Contains(btState);
        }
        
        public static async Task<bool> CheckAndRequestBluetoothPermission()
        {
            if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
            {
                return await CheckBluetoothStatus() || await RequestBluetoothAccess();
            }
            
            return Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS && IsBluetoothAuthorized();
        }

        /// <summary>
        /// Get the bluetooth state on the device.
        /// </summary>
        /// <returns>the bluetooth state</returns>
        private static BluetoothState GetBluetoothState()
        {
            return Mvx.IoCProvider.Resolve<IBluetoothLE>().State;
        }
        
        /// <summary>
        /// Check the current bluetooth authorization status.
        /// </summary>
        /// <returns>If true, access to Bluetooth is granted.</returns>
        private static async Task<bool>CheckBluetoothStatus()
        {
            try
            {
                var status = await Permissions.CheckStatusAsync<CommonBluetoothPermissions>();
                return status == PermissionStatus.Granted;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Request Bluetooth authorizations.
        /// </summary>
        /// <returns>If true, access to Bluetooth is granted.</returns>
        private static async Task<bool> RequestBluetoothAccess()
        {
            try
            {
                var isRequestStatusGranted = await Permissions.RequestAsync<CommonBluetoothPermissions>() == PermissionStatus.Granted;
                return isRequestStatusGranted;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
