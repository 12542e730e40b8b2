namespace QUAVOVIK.MAUI.Viewer3D.Logic;

public enum WebViewOrigin
{
    Viewer,
    Settings,
    TeachIn,
    Vob
}

public class WebViewAttachMessage
{
    public bool ShouldAttach { get; set; }
    public WebViewOrigin Origin { get; set; }
}
