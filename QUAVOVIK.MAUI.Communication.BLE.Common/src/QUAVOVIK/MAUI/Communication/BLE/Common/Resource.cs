/*
 * Exposes the Android resource designer class under this library's namespace.
 */
namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
