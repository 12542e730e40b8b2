/*
 * Opens and closes BLE connections through one shared Plugin.BLE adapter. The Guid overload
 * connects to a known device, asks for a 512-byte MTU and stores the result in NegotiatedMTUSize,
 * which DeviceDataManager reads to size its Android write chunks. If the device reports it can
 * bond but is not bonded yet, that overload then waits for the adapter's bond-state event. The
 * wait is tracked in static fields, so each Guid call replaces the completion source and target id
 * set by the previous call.
 */
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public static class DeviceConnector
    {
        private static readonly IAdapter Adapter = CrossBluetoothLE.Current.Adapter;
        /// <summary>
        /// Completed by the bond-state handler and recreated on each Guid connect, so a result set
        /// during an earlier attempt is not seen by a later one.
        /// </summary>
        private static TaskCompletionSource<byte[]> _taskCompletion;
        private static Guid _targetDeviceId;

        /// <summary>
        /// Stays 0 until a Guid connect succeeds; the IDevice overload does not update it.
        /// </summary>
        public static int NegotiatedMTUSize;
        
        public static async Task ConnectToDevice(IDevice device, int timeoutInMs = 5000)
        {
            // The token cancels only the connect call after timeoutInMs; the MTU request after it
            // is not bound to that token.
            var cancellationTokenSource = new CancellationTokenSource(timeoutInMs);
            await Adapter.ConnectToDeviceAsync(device, cancellationToken: cancellationTokenSource.Token);
            await device.RequestMtuAsync(512);
        }

        public static async Task<IDevice> ConnectToDevice(Guid deviceId, int timeoutInMs = 30000)
        {
            //Set timeout to max (30s) system bluetooth connection
            var tokenSource = new CancellationTokenSource(timeoutInMs);

            _taskCompletion = new TaskCompletionSource<byte[]>();
            _targetDeviceId = deviceId;
            IDevice device = null;
            
            try
            {
                // Subscribed before connecting so a bond that completes during connection or MTU
                // setup is not missed; the finally block unsubscribes on every exit path.
                Adapter.DeviceBondStateChanged += AdapterOnDeviceBondStateChanged;
                
                device = await Adapter.ConnectToKnownDeviceAsync(deviceId, ConnectParameters.None, tokenSource.Token);
                
                // Negotiate DefaultMTU from a device to 512 + 3 ATT header
                NegotiatedMTUSize =  await device.RequestMtuAsync(512);
                Console.WriteLine($"BLE-Common-Log : Requested MTU [512] --> MTU negotiated = [{NegotiatedMTUSize}]");
                
                // Increase connection interval
                device.UpdateConnectionInterval(ConnectionInterval.High); //7.5ms -> 11.25ms; interval used for data exchange
                Console.WriteLine("BLE-Common-Log : Connection interval set to High");
                
                // Devices that cannot bond, or are already bonded, return at once without waiting.
                if (device.BondState is DeviceBondState.NotSupported or DeviceBondState.Bonded)
                {
                    return device;
                }
                
                // Wait until device bond 
                await _taskCompletion.Task.WaitAsync(TimeSpan.FromMilliseconds(timeoutInMs), tokenSource.Token);

                return device;
            }
            catch
            {
                // Any failure, including a timeout or cancellation of the bond wait, disconnects a
                // device that had been connected and then rethrows the same exception.
                if (device != null)
                    await Adapter.DisconnectDeviceAsync(device);
                throw;
            }
            finally
            {
                Adapter.DeviceBondStateChanged -= AdapterOnDeviceBondStateChanged;
            }
        }

        private static void AdapterOnDeviceBondStateChanged(object sender, DeviceBondStateChangedEventArgs e)
        {
            // Ignores events for other devices and for states other than Bonded; only Bonded for
            // the stored target id releases the wait.
            if (e.State != DeviceBondState.Bonded || e.Device == null || e.Device.Id != _targetDeviceId)
                return;
            
            // The byte array carries no meaning, and TrySetResult ignores a repeated Bonded event.
            _taskCompletion.TrySetResult(new byte[1]);
        }

        // Wrapper to get a plugin function
        public static IReadOnlyList<IDevice> GetConnectedOrPairedDevices()
        {
            return Adapter.GetSystemConnectedOrPairedDevices();
        }

        public static async Task DisconnectDevice(IDevice device)
        {
            await Adapter.DisconnectDeviceAsync(device);
        }
    }
}
