/*
 * Runs the viewer by combining a server manager resolved from the dependency container with a
 * SceneLogic created once a WebView is attached. SetWebView must be called before any shape
 * method, because _sceneLogic is null until then. Adds run through the UI thread and dispatch on
 * the concrete shape type. Clearing first ensures the server is running, reloads the viewer page,
 * waits up to three seconds for navigation to finish and then sends the clear script.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using QUAVOVIK.MAUI.Viewer3D.Models;
using MetroLog;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace QUAVOVIK.MAUI.Viewer3D.Logic
{
    public class Viewer3DService : Base3DViewerService
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("Viewer3DService");
        /// <summary>
        /// Resolved in the constructor, so the container must register I3DViewerServerManager
        /// before this service is created.
        /// </summary>
        private I3DViewerServerManager _viewerServerManager;

        public Viewer3DService()
        {
            _viewerServerManager = DependencyResolver.Resolve<I3DViewerServerManager>();
        }

        public override async Task StartServer()
        {
            await _viewerServerManager.StartServerAsync();
        }

        public override async Task SetWebView(WebView webView)
        {
            _webView = webView;
            // The scene logic is rebuilt for each new web view, so shapes tracked for an earlier
            // view are dropped.
            _sceneLogic = new SceneLogic(webView);

            // Waits until the viewer page has navigated, so scripts sent afterwards find the
            // page's functions.
            await _viewerServerManager.LoadViewerPageAsync(webView);
        }

        public override async Task AddShapeAsync(Shape3D shape)
        {
            // WebView script calls must run on the UI thread, so the whole dispatch is marshalled
            // there and awaited.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                switch (shape)
                {
                    case Rectangle3D rectangle3D:
                        await _sceneLogic.AddRectangle3D(rectangle3D);
                        break;
                    case Beam3D beam3D:
                        await _sceneLogic.AddBeam3D(beam3D);
                        break;
                    case Circle3D circle3D:
                        await _sceneLogic.AddCircle3D(circle3D);
                        break;
                    case Sphere3D sphere3D:
                        await _sceneLogic.AddSphere3D(sphere3D);
                        break;
                    default:
                        // The exception is raised inside the marshalled lambda and reaches the
                        // awaiting caller.
                        throw new ArgumentException("Shape type not supported");
                }
            });
        }

        public override async Task RemoveShapeAsync(Shape3D shape)
        {
            await _sceneLogic.Remove3DObject(shape);
        }

        public override async Task RemoveLastShapeAsync()
        {
            // The last list entry is the most recently added shape still tracked; an empty list
            // gives null and nothing is removed.
            var lastShape = _sceneLogic.ObjectLogic.GetAllObjects().LastOrDefault();
            if (lastShape is not null)
                await RemoveShapeAsync(lastShape);
        }

        public override async Task UpdateShapeAsync(Shape3D shape)
        {
            await _sceneLogic.UpdateObject(shape);
        }

        public override async Task ClearSceneAsync()
        {
            await _viewerServerManager.EnsureServerRunningAsync();

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            EventHandler<WebNavigatedEventArgs> handler = null;
            handler = (s, e) =>
            {
                var fileName = Path.GetFileName(e.Url);
                if (fileName.StartsWith("viewer3D"))
                {
                    // remove the event handler
                    _webView.Navigated -= handler;
                    tcs.TrySetResult(true);

                }
            };

            // Subscribed before the reload so the navigation event cannot be missed.
            _webView.Navigated += handler;

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                var url = "http://localhost:8080/html/viewer3D.html";

                _webView.Source = url;
                _webView.Reload();
            });

            // Add timeout to prevent infinite hang
            await Task.WhenAny(tcs.Task, Task.Delay(3000)); // 3 second timeout
            // Removes the handler again for the case where the timeout won; removing a handler
            // that is already gone has no effect.
            _webView.Navigated -= handler;

            // The clear script runs whether navigation finished or the wait timed out.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _sceneLogic.ClearAll3DObjects();
            });
        }

        public override void StopServer()
        {
            _viewerServerManager.StopServer();
        }
    }
}
