namespace QUAVOVIK.Teldabex.Dump;

public class Resource : global::_Microsoft.Android.Resource.Designer.Resource
{
}
