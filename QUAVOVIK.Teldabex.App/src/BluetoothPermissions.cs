
/// <summary>
/// Adds no members, so all its behavior comes unchanged from CommonBluetoothPermissions.
/// </summary>
public class BluetoothPermissions : CommonBluetoothPermissions
{
}
