/*
 * An empty subclass that exposes the Android resource designer's identifiers under this namespace.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount;


public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
