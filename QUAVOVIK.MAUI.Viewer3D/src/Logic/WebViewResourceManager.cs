/*
 * Prepares the viewer's web files by building a wwwroot folder tree under the app data directory
 * and copying the packaged HTML, JavaScript and three.js files into it. InitializeResourcesAsync
 * creates the folders first and then copies, because each copy writes into a folder that must
 * already exist. Every asset path serves both as the package name and as the relative target path.
 * Each run overwrites earlier copies.
 */
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using Microsoft.Maui.Storage;
using System;
using System.IO;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Viewer3D.Logic
{
    public class WebViewResourceManager : I3DViewerResourceManager
    {
        public async Task InitializeResourcesAsync()
        {
            // The local server serves files from this same directory.
            var root = FileSystem.AppDataDirectory;
            CreateDirectoryStructure(root);
            await CopyResourcesAsync(root);
        }

        public async Task CopyResourcesAsync(string root)
        {
            // Each entry must lie under one of the folders CreateDirectoryStructure creates, or
            // File.Create fails.
            var resources = new[] {
                "wwwroot/html/viewer3D.html",
                "wwwroot/jslibrary/controls/OrbitControls.js",
                "wwwroot/jslibrary/libs/lil-gui.module.min.js",
                "wwwroot/jslibrary/controls.js",
                "wwwroot/jslibrary/main.js",
                "wwwroot/jslibrary/objects.js",
                "wwwroot/jslibrary/renderer.js",
                "wwwroot/jslibrary/scene.js",
                "wwwroot/jslibrary/camera.js",
                "wwwroot/three/three.module.js"
            };

            // Files are copied one at a time; the first failure stops the rest.
            foreach (var res in resources)
                await CopyFileAsync(root, res);
        }

        private void CreateDirectoryStructure(string root)
        {
            try
            {
                // The leading slashes make plain concatenation with root work, e.g. root +
                // /wwwroot/html; CreateDirectory also creates missing parents and does nothing for
                // folders that already exist.
                var dirs = new[] { "/wwwroot", "/wwwroot/html", "/wwwroot/three", "/wwwroot/jslibrary", "/wwwroot/jslibrary/controls", "/wwwroot/jslibrary/libs" };
                foreach (var dir in dirs)
                {
                    Console.WriteLine("Root directory : " + root + dir);
                    var directory = Directory.CreateDirectory(root + dir);
                    Console.WriteLine("Directory created : " + directory.FullName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error creating directory structure : " + e.Message);
                // Rethrown so InitializeResourcesAsync stops before copying into missing folders.
                throw;
            }
        }

        private async Task CopyFileAsync(string root, string source)
        {
            // Opens the asset bundled with the app under this relative name; it throws if the
            // asset is missing.
            using var sourceStream = await FileSystem.OpenAppPackageFileAsync(source);

            // File.Create overwrites an existing file, so each run refreshes the copy, e.g.
            // root/wwwroot/html/viewer3D.html.
            using var outputStream = File.Create(Path.Combine(root,source));
            await sourceStream.CopyToAsync(outputStream);
        } 
    }
}
