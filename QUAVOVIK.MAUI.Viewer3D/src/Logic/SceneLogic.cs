/*
 * Turns shape objects into JavaScript calls and runs them in the viewer page through the web view,
 * while recording added and removed shapes in an ObjectLogic list. Each public method formats the
 * shape's numbers with the invariant culture, escapes the colour text, logs the script, awaits its
 * evaluation and reports true. Adds and removes change the list before the script runs, so the
 * list changes even if evaluation throws. UpdateObject needs the shape to be in the list already.
 * Callers in this code reach the add and clear methods through the UI thread.
 */
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using QUAVOVIK.MAUI.Viewer3D.Models;
using MetroLog;
using Microsoft.Maui;
using System.Globalization;
using System.Text;

namespace QUAVOVIK.MAUI.Viewer3D.Logic
{
    public class SceneLogic
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("SceneLogic");
        private readonly ObjectLogic _objectLogic;
        private readonly IWebView _webView;

        /// <summary>
        /// Exposes the tracked list so Viewer3DService can find the most recently added shape.
        /// </summary>
        public ObjectLogic ObjectLogic { get { return this._objectLogic; } }

        public SceneLogic(IWebView webView)
        {
            _objectLogic = new ObjectLogic();
            _webView = webView;
        }

        /// <summary>
        /// Makes a value safe inside a single-quoted JavaScript string, e.g. it's becomes it\'s.
        /// Backslashes are doubled first so the backslashes added for quotes and line breaks are
        /// not doubled again. Null input returns null, which interpolates as empty text.
        /// </summary>
        private static string EscapeJs(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public async Task<bool> AddRectangle3D(Rectangle3D rectangle3D)
        {
            // The shape is tracked before the script runs, so it stays in the list even if
            // evaluation fails.
            _objectLogic.AddObject(rectangle3D);

            var id = rectangle3D.Id;
            // "G" with the invariant culture always gives a dot as decimal separator, e.g. 1.5
            // stays 1.5; a comma would split one value into two JavaScript arguments.
            var length = rectangle3D.Length.ToString("G", CultureInfo.InvariantCulture);
            var width = rectangle3D.Width.ToString("G", CultureInfo.InvariantCulture);
            var depth = rectangle3D.Depth.ToString("G", CultureInfo.InvariantCulture);
            var posX = rectangle3D.Position.X.ToString("G", CultureInfo.InvariantCulture);
            var posY = rectangle3D.Position.Y.ToString("G", CultureInfo.InvariantCulture);
            var posZ = rectangle3D.Position.Z.ToString("G", CultureInfo.InvariantCulture);
            var colorHex = EscapeJs(rectangle3D.ColorHex);
            var opacity = rectangle3D.Opacity.ToString("G", CultureInfo.InvariantCulture);

            // Doubled braces become literal braces, e.g. id abc, sizes 2, 1, 0.5, origin, #ff0000
            // and opacity 1 give addRectangle3D('abc',2, 1, 0.5, { x: 0, y: 0, z: 0 },
            // '#ff0000',1);
            var script = $"addRectangle3D('{id}',{length}, {width}, {depth}, {{ x: {posX}, y: {posY}, z: {posZ} }}, '{colorHex}',{opacity});";
            _logger.Info("Script: " + script);
            // The value the script returns is discarded; true only means evaluation finished
            // without throwing.
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }

        public async Task<bool> AddBeam3D(Beam3D beam3D)
        {
            _objectLogic.AddObject(beam3D);

            var id = beam3D.Id;
            var height = beam3D.Height.ToString("G", CultureInfo.InvariantCulture);
            var colorHex = EscapeJs(beam3D.ColorHex);
            // Only the shape numbers and colour reach the script here; position and opacity are
            // not passed.
            var radarDetection = beam3D.RadarDetection.ToString("G", CultureInfo.InvariantCulture);
            var fieldShape = beam3D.FieldShape.ToString("G", CultureInfo.InvariantCulture);
            var fieldSize = beam3D.FieldSize.ToString("G", CultureInfo.InvariantCulture);
            // Argument order is field shape, field size, height, radar detection, then colour, not
            // the constructor's order.
            var script = $"addBeam3D('{id}', {fieldShape}, {fieldSize}, {height}, {radarDetection}, '{colorHex}');";
            _logger.Info("Script: " + script);
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }

        public async Task<bool> Remove3DObject(Shape3D shape)
        {
            // Removal goes by instance in the list but by id in the page.
            _objectLogic.RemoveObject(shape);

            var id = shape.Id;
            var script = $"removeObjectById('{id}');";
            _logger.Info("Script: " + script);
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }

        public async Task<bool> UpdateObject(Shape3D updatedShape)
        {
            // The id lookup only gates the update: an untracked shape returns false and no script
            // runs.
            var obj = _objectLogic.GetObjectById(updatedShape.Id);
            if (obj == null) return false;

            var posX = updatedShape.Position.X.ToString("G", CultureInfo.InvariantCulture);
            var posY = updatedShape.Position.Y.ToString("G", CultureInfo.InvariantCulture);
            var posZ = updatedShape.Position.Z.ToString("G", CultureInfo.InvariantCulture);
            var colorHex = EscapeJs(updatedShape.ColorHex);
            var script = new StringBuilder();
            // Position and colour are sent for every shape type; the object literal is left open
            // for type-specific fields.
            script.Append($"modifyObjectById('{updatedShape.Id}',{{colorHex: '{colorHex}', position: {{ x: {posX}, y: {posY}, z: {posZ}}}");

            // A shape is only one of these classes, so at most one block adds fields; Circle3D and
            // Sphere3D send only colour and position.
            if (updatedShape is Rectangle3D rect)
            {
                var length = rect.Length.ToString("G", CultureInfo.InvariantCulture);
                script.Append($", length: {length}");
                var width = rect.Width.ToString("G", CultureInfo.InvariantCulture);
                var depth = rect.Depth.ToString("G", CultureInfo.InvariantCulture);
                script.Append($", width: {width}");
                script.Append($", depth: {depth}");
            }
            if (updatedShape is Beam3D beam)
            {
                var fieldSize = beam.FieldSize.ToString("G", CultureInfo.InvariantCulture);
                var fieldShape = beam.FieldShape.ToString("G", CultureInfo.InvariantCulture);
                var radarDetection = beam.RadarDetection.ToString("G", CultureInfo.InvariantCulture);
                script.Append($", fieldSize: {fieldSize}");
                script.Append($", fieldShape: {fieldShape}");
                script.Append($", radarDetection: {radarDetection}");
            }

            // Closes the object literal and the call, e.g. modifyObjectById('abc',{colorHex:
            // '#00ff00', position: { x: 1, y: 0, z: 0}, length: 2, width: 1, depth: 0.5 });
            script.Append($" }});");
            var s = script.ToString();
            _logger.Info("Script: " + s);
            await _webView.EvaluateJavaScriptAsync(s);

            return true;
        }

        /// <summary>
        /// Only the page is told to clear; the ObjectLogic list is not changed here.
        /// </summary>
        public async Task<bool> ClearAll3DObjects()
        {
            var script = $"clearAll3DObjects();";
            _logger.Info("Script: " + script);
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }

        public async Task<bool> AddCircle3D(Circle3D circle)
        {
            _objectLogic.AddObject(circle);

            var id = circle.Id;
            var thickness = circle.Thickness.ToString("G", CultureInfo.InvariantCulture);
            var radius = circle.Radius.ToString("G", CultureInfo.InvariantCulture);
            var posX = circle.Position.X.ToString("G", CultureInfo.InvariantCulture);
            var posY = circle.Position.Y.ToString("G", CultureInfo.InvariantCulture);
            var posZ = circle.Position.Z.ToString("G", CultureInfo.InvariantCulture);
            var colorHex = EscapeJs(circle.ColorHex);
            var opacity = circle.Opacity.ToString("G", CultureInfo.InvariantCulture);

            // Radius is passed before thickness, matching the Circle3D constructor order.
            var script = $"addCircle3D('{id}',{radius}, {thickness}, {{ x: {posX}, y: {posY}, z: {posZ} }}, '{colorHex}',{opacity});";
            _logger.Info("Script: " + script);
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }

        public async Task<bool> AddSphere3D(Sphere3D sphere)
        {
            _objectLogic.AddObject(sphere);

            var id = sphere.Id;
            var radius = sphere.Radius.ToString("G", CultureInfo.InvariantCulture);
            var posX = sphere.Position.X.ToString("G", CultureInfo.InvariantCulture);
            var posY = sphere.Position.Y.ToString("G", CultureInfo.InvariantCulture);
            var posZ = sphere.Position.Z.ToString("G", CultureInfo.InvariantCulture);
            var colorHex = EscapeJs(sphere.ColorHex);
            var opacity = sphere.Opacity.ToString("G", CultureInfo.InvariantCulture);
            // A sphere needs only a radius besides position, colour and opacity.
            var script = $"addSphere3D('{id}',{radius}, {{ x: {posX}, y: {posY}, z: {posZ} }}, '{colorHex}',{opacity});";
            _logger.Info("Script: " + script);
            await _webView.EvaluateJavaScriptAsync(script);
            return true;
        }
    }
}
