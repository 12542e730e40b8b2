using QUAVOVIK.Barracuda.Communication.BLE;
using QUAVOVIK.Barracuda.Diagnostics.Constants;
using QUAVOVIK.Barracuda.Diagnostics.Services;
using QUAVOVIK.MAUI.CommonItems.Diagnostics;
using QUAVOVIK.MAUI.DataCollect.Constants;
using QUAVOVIK.MAUI.DataCollect.Helpers;
using QUAVOVIK.MAUI.DataCollect.Services;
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
