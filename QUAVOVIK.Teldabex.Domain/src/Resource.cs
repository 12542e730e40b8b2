/*
 * Makes the Android resource designer's Resource class available under this namespace by
 * inheriting it without adding members.
 */
namespace QUAVOVIK.Teldabex.Domain;

public class Resource : _Microsoft.Android.Resource.Designer.Resource { }
