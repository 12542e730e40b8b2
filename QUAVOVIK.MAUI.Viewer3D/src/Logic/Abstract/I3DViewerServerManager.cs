/*
 * Contract for the local server that hosts the viewer page and loads it into a WebView.
 */
using System.Threading.Tasks;

using Microsoft.Maui.Controls;

namespace QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;

public interface I3DViewerServerManager
{
    Task StartServerAsync();
    Task LoadViewerPageAsync(WebView webView);
    void StopServer();
    string GetServerState();
    Task EnsureServerRunningAsync();
}
