#pragma warning disable 1591

namespace QUAVOVIK.Barracuda.Communication.BLE {
	public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
	}
}
#pragma warning restore 1591
