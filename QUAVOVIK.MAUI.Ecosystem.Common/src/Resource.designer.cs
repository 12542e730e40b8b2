using System.ComponentModel;

namespace QUAVOVIK.MAUI.Ecosystem.Common
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
        public Resource() { }
    }
}
