namespace QUAVOVIK.Barracuda.Favorites;

/// <inheritdoc cref="_Microsoft.Android.Resource.Designer.Resource" />
// Generated resources must be partial for the Android native build trimming features to work properly
public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource
{
}
