/*
 * Service discovery, characteristic reads and writes, and RSSI classification for connected BLE
 * devices. On Android, writes are split into chunks whose size is found by probing the
 * characteristic with test writes no larger than NegotiatedMTUSize minus the 3-byte ATT header.
 * That size is cached in two static fields and recomputed only when DeviceConnector reports a
 * different MTU. On iOS, the whole buffer goes to the plugin in a single call.
 */
using Microsoft.Maui.Devices;
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public static class DeviceDataManager
    {
        /// <summary>
        /// One cached value shared by every characteristic; the first characteristic written after
        /// an MTU change decides it.
        /// </summary>
        private static int? _maxPayloadSizeAllowedFromCharacteristic = null;
        private static int? _mtuSizeUsedForMaxPayloadSize = null;
        
        public static async Task<IReadOnlyList<IService>> GetServices(IDevice connectedDevice)
        {
            // Throws for null and for any state other than Connected.
            if (connectedDevice == null || connectedDevice.State != Plugin.BLE.Abstractions.DeviceState.Connected)
            {
                throw new Exception("Device not connected when try to GetServices : " + connectedDevice?.Name);
            }
            
            return await connectedDevice.GetServicesAsync();
        }

        public static SignalStrength GetSignalStrength(int rssi)
        {
            // Thresholds are strict: -50 maps to High, -75 to Medium, -85 to Low, -90 to Low and
            // -95 to VeryLow.
            if (rssi > -50) return SignalStrength.VeryHigh;
            if (rssi > -75) return SignalStrength.High;
            if (rssi > -85) return SignalStrength.Medium;
            return rssi <= -95 ? SignalStrength.VeryLow : SignalStrength.Low;
        }

        public static async Task<IReadOnlyList<ICharacteristic>> GetCharacteristic(IService service)
        {
            if (service == null)
            {
                throw new Exception("Service is null when try to GetCharacteristic");
            }
            
            return await service.GetCharacteristicsAsync();
        }
        
        public static async Task<(byte[] data, int resultCode)> ReadCharacteristic(ICharacteristic characteristic)
        {
            // Returns (null, -1) for characteristics without read support instead of throwing; all
            // other results come unchanged from the plugin.
            if (!characteristic.CanRead)
            {
                return (null, -1);
            }
            
            return await characteristic.ReadAsync();
        }

        public static async Task WriteCharacteristic(ICharacteristic characteristic, byte[] data, bool verboseDebug = false)
        {
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                // With iOS, no need to chunk
                await characteristic.WriteAsync(data);
            }
            else
            {
                // Recomputes when nothing is cached yet or when the MTU used for the last probe
                // differs, for example after reconnecting with a different negotiated size.
                if (!_maxPayloadSizeAllowedFromCharacteristic.HasValue || _mtuSizeUsedForMaxPayloadSize != DeviceConnector.NegotiatedMTUSize)
                {
                    // Example: an MTU of 247 gives 244. An MTU of 0, before any Guid connect,
                    // falls back to 20.
                    var mtuPayloadSize = DeviceConnector.NegotiatedMTUSize > 3 ? DeviceConnector.NegotiatedMTUSize - 3 : 20; // ble -ATT header
                    Console.WriteLine($"BLE-Common-Log : Payload max size related to MTU : [{mtuPayloadSize}] bytes -- MTU size [{DeviceConnector.NegotiatedMTUSize}]");
                    _mtuSizeUsedForMaxPayloadSize = DeviceConnector.NegotiatedMTUSize;
                    
                    // The probe writes zero-filled bytes to the characteristic, so the peripheral
                    // receives them as real writes.
                    _maxPayloadSizeAllowedFromCharacteristic = await DetectMaxWriteSizeAsync(characteristic, mtuPayloadSize);
                    Console.WriteLine($"BLE-Common-Log : Payload max computed from characteristic : [{_maxPayloadSizeAllowedFromCharacteristic.Value}] bytes");
                }
                
                //With android, we need to chunk
                int chunkCount = data.Length / _maxPayloadSizeAllowedFromCharacteristic.Value + 1;
                VerboseDebug(verboseDebug, $"BLE-Common-Log : Data length is [{data.Length}] and will be sent in [{chunkCount}] chunk(s)");
                
                // Example with a 244-byte limit and 600 bytes of data: chunks of 244, 244 and 112
                // are written in order, each awaited before the next; empty data sends nothing.
                int offset = 0;
                int partNumber = 1;
                while (offset < data.Length)
                {
                    var size = Math.Min(_maxPayloadSizeAllowedFromCharacteristic.Value, data.Length - offset);
                    var chunk = new byte[size];
                    Buffer.BlockCopy(data, offset, chunk, 0, size);

                    try
                    {
                        VerboseDebug(verboseDebug, $"BLE-Common-Log : Send message - Length [{chunk.Length}] -- Part [{partNumber}/{chunkCount}]");
                        await characteristic.WriteAsync(chunk);
                    }
                    catch (Exception ex)
                    {
                        VerboseDebug(verboseDebug, $"BLE-Common-Log : Cannot write message - Length [{chunk.Length}] -> Ex : {ex.Message}");
                        // Rethrows at the first failed chunk, so earlier chunks stay written and
                        // later ones are not sent.
                        throw;
                    }

                    partNumber++;
                    offset += size;
                }
            }
        }

        /// <summary>
        /// Tries each standard size not above mtuPayload, largest first, and keeps the first one
        /// whose write does not throw. Example: an mtuPayload of 244 tests 244, then 183, 128 and
        /// 20, and skips 512. If every write fails, or mtuPayload is below 20 so nothing is tested,
        /// it returns 20.
        /// </summary>
        private static async Task<int> DetectMaxWriteSizeAsync(ICharacteristic characteristic, int mtuPayload)
        {
            // All possible size for payload from high to low
            int[] standardPayloadSizes = [512, 244, 183, 128, 20];
            
            // We filter size based on the mtu payload and reverse list order to check the highest size first
            List<int> payloadSizesToCheck = standardPayloadSizes.Where(x => x <= mtuPayload).OrderByDescending(x => x).ToList();
            
            for (int i = 0; i < payloadSizesToCheck.Count; i++)
            {
                byte[] testData = new byte[payloadSizesToCheck[i]];
                try
                {
                    await characteristic.WriteAsync(testData);
                    await Task.Delay(50); // Short time to prevent Android BAD_PARAMETER
                    return payloadSizesToCheck[i];
                }
                catch (Exception)
                {
                    Console.WriteLine($"BLE-Common-Log : DetectMaxWriteSizeAsync - Cannot write [{payloadSizesToCheck[i]}] bytes");
                    // Try next highest size
                }
            }

            return 20;
        }
        
        /// <summary>
        /// Only the per-write messages use this flag; the payload-size log lines in
        /// WriteCharacteristic always print.
        /// </summary>
        private static void VerboseDebug(bool activated, string message)
        {
            if (activated)
            {
                Console.WriteLine(message);   
            }
        }
    }
}
