/*
 * Scans for advertising BLE devices and keeps those whose manufacturer-specific advertisement data
 * begins with one of the caller's byte prefixes. The adapter is resolved from the MvvmCross
 * container in the static constructor, so CommonBluetoothInitializer.Initialize must register it
 * before this class is first used. LookForDevices resets the shared lists and runs a scan, during
 * which the adapter's DeviceDiscovered event feeds DeviceDiscoveredAction. It then returns a copy
 * of the selected devices. Each decision is logged as text to a report list that callers can read
 * afterwards.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common;
using MvvmCross;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public static class DeviceDetector
    {
        private static readonly IAdapter Adapter;
        /// <summary>
        /// Filled by DeviceDiscoveredAction during a scan and cleared at the start of each
        /// LookForDevices call.
        /// </summary>
        private static readonly List<DetectedDevice> DevicesListData;

        static DeviceDetector()
        {
            _deviceDetectorReport = new List<string>();
            _deviceManufacturerFilters = new List<byte[]>();
            DevicesListData = new List<DetectedDevice>();
            // Depends on the IAdapter registration made by CommonBluetoothInitializer.Initialize;
            // without it the type cannot initialize.
            Adapter = Mvx.IoCProvider.Resolve<IAdapter>();
            
            Adapter.ScanMode = ScanMode.LowLatency;
            // Default scan length of 5000 ms; UpdateScanTimeout changes it for later scans.
            Adapter.ScanTimeout = 5000;
            Adapter.DeviceDiscovered += DeviceDiscoveredAction;
        }

        public static void UpdateScanTimeout(int newTimeout)
        {
            Adapter.ScanTimeout = newTimeout;
        }
        
        public static async Task<List<DetectedDevice>> LookForDevices(List<byte[]> deviceManufacturerFilters = null, ScanFilterOptions scanOptions = null)
        {
            try
            {
                DevicesListData.Clear();
                _deviceDetectorReport.Clear();
                _deviceManufacturerFilters.Clear();

                // A null or empty filter list turns filtering off, so every named device is
                // selected.
                if (deviceManufacturerFilters != null && deviceManufacturerFilters.Count > 0)
                {
                    _deviceManufacturerFilters.AddRange(deviceManufacturerFilters);
                    _deviceDetectorReport.Add($"DeviceManufacturerFilters are set : filters count [{deviceManufacturerFilters.Count}]");
                }

                // If a scan is already running, no new scan starts and the method returns whatever
                // was collected after the lists were cleared, which may be nothing.
                if (!Adapter.IsScanning)
                {
                    await Adapter.StartScanningForDevicesAsync(scanOptions);
                }
                else
                {
                    _deviceDetectorReport.Add("Device is already scanning - Cannot launch a new scanning for now.");
                }                
            }
            catch (Exception e)
            {
                _deviceDetectorReport.Add("Error when looking for devices : " + e.Message);
                throw;
            }
            
            // Returns a copy, so clearing DevicesListData on a later scan does not change the
            // caller's list.
            return new List<DetectedDevice>(DevicesListData);
        }

        public static List<string> GetDeviceDetectorReport()
        {
            // Returns the live list, not a copy; the next LookForDevices clears it and discovery
            // events keep adding to it.
            return _deviceDetectorReport;
        }

        private static readonly List<byte[]> _deviceManufacturerFilters;
        private static readonly List<string> _deviceDetectorReport;
            
        private static void DeviceDiscoveredAction(object s, DeviceEventArgs a)
        {
            // Devices without a name are dropped before filtering, even when no filters are set.
            if (a.Device == null || string.IsNullOrWhiteSpace(a.Device.Name))
                return;
                
            _deviceDetectorReport.Add("Found device : " + a.Device.Name);

            //Apply filters
            var filtersResult = ApplyManufacturerFilter(a.Device);
            if(filtersResult.Result == false)
            {
                _deviceDetectorReport.Add("Device [" + a.Device.Name + "] -> Rejected");
                return;
            }
            
            _deviceDetectorReport.Add("Device [" + a.Device.Name + "] -> Selected");
            
            DevicesListData.Add(new DetectedDevice { Device = a.Device, MatchedManufacturerDataFilter = filtersResult.ManufacturerDataFilter });
        }

        private static (bool Result, byte[] ManufacturerDataFilter) ApplyManufacturerFilter(IDevice device)
        {
            // With no filters, every device passes and no prefix is recorded.
            if (_deviceManufacturerFilters == null || _deviceManufacturerFilters.Count == 0)
                return (true, null);

            _deviceDetectorReport.Add("Device [" + device.Name + "] - Try to apply ManufacturerData");
            
            // AdvertisementRecordType.ManufacturerSpecificData == 0xFF 
            var advData = device.AdvertisementRecords.FirstOrDefault(x => x.Type == AdvertisementRecordType.ManufacturerSpecificData);

            if (advData?.Data is null)
            {
                _deviceDetectorReport.Add("Device [" + device.Name + "] - Cannot apply ManufacturerData because not found in AdvertisementRecords");
                return (false, null);
            }
            
            foreach (var toSearch in _deviceManufacturerFilters)
            {
                var filterString = BitConverter.ToString(toSearch);
                
                // Prefix match: filter 01-02 matches data 01-02-03 but not 00-01-02, and a filter
                // longer than the data never matches.
                var result = advData.Data.AsSpan().StartsWith(toSearch);
                if (!result)
                {
                    _deviceDetectorReport.Add($"Device [{device.Name}] - Cannot apply ManufacturerData because not matching with filter [{filterString}]. ManufacturerData from device is [{BitConverter.ToString(advData.Data)}]");
                    continue;
                }
                
                _deviceDetectorReport.Add($"Device [{device.Name}] - ManufacturerData matched with filter [{filterString}]. Device should be selected.");
                
                // The first matching filter in list order wins; the remaining filters are not
                // checked.
                return (true, toSearch);
            }

            return (false, null);
        }
    }
}
