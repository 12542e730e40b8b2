using global::System;
using _Microsoft.Android.Resource.Designer;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
