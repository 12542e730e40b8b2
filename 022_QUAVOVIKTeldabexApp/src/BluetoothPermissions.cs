
public class BluetoothPermissions : CommonBluetoothPermissions
{
}
