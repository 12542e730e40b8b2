/*
 * Data carrier pairing an attach flag with the screen area it came from.
 */
namespace QUAVOVIK.MAUI.Viewer3D.Logic;

public enum WebViewOrigin
{
    Viewer,
    Settings,
    TeachIn,
    Vob,
    BtPlug,
    VirtualButton,
    /// <summary>
    /// An alias with the same value as Settings.
    /// </summary>
    SETTINGS = Settings
}

public class WebViewAttachMessage
{
    public bool ShouldAttach { get; set; }
    public WebViewOrigin Origin { get; set; }
}
