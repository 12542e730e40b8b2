using QUAVOVIK.Barracuda.Communication.BLE;
using QUAVOVIK.MAUI.CommonItems.Diagnostics;
using QUAVOVIK.MAUI.Tools.Utilities;

#if ANDROID
using Android.Content;
using Android.Media;
#endif

namespace QUAVOVIK.Barracuda.App;

public partial class App : Application
{
	private sealed class HelperState
	{
		public HelperState() {}
	}
}
