/*
 * Abstract base for the viewer service that leaves every I3DViewerService member abstract and
 * keeps the scene logic and web view for a derived class to fill in.
 */
using QUAVOVIK.MAUI.Viewer3D.Models;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;

public abstract class Base3DViewerService : I3DViewerService
{
    /// <summary>
    /// Both stay null until a derived class assigns them, as Viewer3DService does in SetWebView.
    /// </summary>
    protected SceneLogic? _sceneLogic;
    protected WebView? _webView;

    public abstract Task AddShapeAsync(Shape3D shape);
    public abstract Task RemoveShapeAsync(Shape3D shape);
    public abstract Task RemoveLastShapeAsync();
    public abstract Task UpdateShapeAsync(Shape3D shape);
    public abstract Task ClearSceneAsync();
    public abstract void StopServer();
    public abstract Task StartServer();
    public abstract Task SetWebView(WebView webView);
}
