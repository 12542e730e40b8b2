namespace QUAVOVIK.Teldabex.Favorites;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
    // Have the following empty constructor to prevent NATIVE_DEPENDENCIES error when compiling the binaries
    public Resource() { }
}
