/*
 * Exposes the generated Android resource identifiers under this library's namespace through
 * inheritance.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
