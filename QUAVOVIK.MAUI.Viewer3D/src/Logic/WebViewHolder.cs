/*
 * Holds one WebView in a settable property so it can be reused.
 */
namespace QUAVOVIK.MAUI.Viewer3D.Logic;

public class WebViewHolder
{
    public WebView PersistentWebView { get; set; }
}
