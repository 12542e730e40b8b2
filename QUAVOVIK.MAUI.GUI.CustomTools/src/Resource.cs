/*
 * Exposes the Android resource designer class under this library's namespace by inheritance.
 */
namespace QUAVOVIK.MAUI.GUI.CustomTools
{
    public class Resource:_Microsoft.Android.Resource.Designer.Resource { }



}
