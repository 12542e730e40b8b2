/*
 * Drives a 3D scene shown in a MAUI WebView. It sets the view, builds the static scene, resizes
 * shapes from door data, starts or stops target acquisition, clears the scene, and exposes the
 * viewer service.
 */
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using QUAVOVIK.Teldabex.Domain.Data;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.Logic.Viewer;

public interface IViewerManager
{
    Task UpdateShapeWidth(DoorDataType type, double newValue);
    /// <summary>
    /// Starting is async and cancellable by token, while StopTargetAcquisition is synchronous.
    /// </summary>
    Task StartTargetAcquisitionAsync(CancellationToken cancellationToken);
    Task ClearScene();
    void StopTargetAcquisition();
    void SetWebView(WebView webView);
    Task InitializeStaticSceneAsync();
    I3DViewerService ViewerService { get; }
}
