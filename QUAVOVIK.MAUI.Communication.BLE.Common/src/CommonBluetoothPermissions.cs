#if ANDROID
using Android;
#endif
using Microsoft.Maui.ApplicationModel;

public class CommonBluetoothPermissions : Permissions.BasePlatformPermission
{
    private readonly bool _scan;
    private readonly bool _advertise;
    private readonly bool _connect;
    private readonly bool _bluetoothLocation;

    private (string Name, bool IsRuntime)[] _requiredPermissions;

    public CommonBluetoothPermissions() 
        : this(true, false, true, true)
    {
    }

    public CommonBluetoothPermissions(bool scan = true, bool advertise = true, bool connect = true, bool bluetoothLocation = true)
    {
        _scan = scan;
        _advertise = advertise;
        _connect = connect;
        _bluetoothLocation = bluetoothLocation;
    }

#if ANDROID
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions
    {
        get
        {
            if (_requiredPermissions != null)
                return _requiredPermissions;

            var requiredPermissions = new List<(string Name, bool IsRuntime)>();

            if ((int)Android.OS.Build.VERSION.SdkInt >= 31)
            {
                if (_scan)
                    requiredPermissions.Add((Android.Manifest.Permission.BluetoothScan, true));

                if (_advertise)
                    requiredPermissions.Add((Android.Manifest.Permission.BluetoothAdvertise, true));

                if (_connect)
                    requiredPermissions.Add((Android.Manifest.Permission.BluetoothConnect, true));

                if (_bluetoothLocation)
                    requiredPermissions.Add((Android.Manifest.Permission.AccessFineLocation, true));
            }
            else
            {
                requiredPermissions.Add((Android.Manifest.Permission.Bluetooth, true));

                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {
                    requiredPermissions.Add((Android.Manifest.Permission.AccessFineLocation, true));
                }
                else
                {
                    requiredPermissions.Add((Android.Manifest.Permission.AccessCoarseLocation, true));
                }

                if (_scan || _connect || _advertise)
                {
                    requiredPermissions.Add((Android.Manifest.Permission.BluetoothAdmin, true));
                    
                    if ((int)Android.OS.Build.VERSION.SdkInt == 29)
                    {
                        requiredPermissions.Add((Android.Manifest.Permission.AccessBackgroundLocation, true));
                    }
                }
            }

            _requiredPermissions = requiredPermissions.ToArray();

            return _requiredPermissions;
        }
    }
#endif
}
