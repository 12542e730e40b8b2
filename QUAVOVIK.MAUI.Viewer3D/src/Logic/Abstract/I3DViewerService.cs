/*
 * Public contract for editing the 3D scene's shapes and for attaching the WebView and running the
 * server behind it.
 */
using QUAVOVIK.MAUI.Viewer3D.Models;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;

public interface I3DViewerService
{
    Task AddShapeAsync(Shape3D shape);
    Task RemoveShapeAsync(Shape3D shape);
    Task RemoveLastShapeAsync();
    Task UpdateShapeAsync(Shape3D shape);
    Task ClearSceneAsync();
    Task SetWebView(WebView webView);
    void StopServer();
    Task StartServer();
}
