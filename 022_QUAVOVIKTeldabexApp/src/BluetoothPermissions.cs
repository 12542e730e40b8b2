using QUAVOVIK.MAUI.CommonItems.ViewModels.Permissions;

public class BluetoothPermissions : CommonBluetoothPermissions
{
}
