/*
 * Empty subclass that places the Android designer Resource class under this namespace.
 */
namespace QUAVOVIK.MAUI.CommonItems.LanguageSupport
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
