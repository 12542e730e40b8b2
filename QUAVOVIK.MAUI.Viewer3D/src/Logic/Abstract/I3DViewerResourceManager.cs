/*
 * Contract for placing the viewer's web files under a local root folder.
 */
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;

public interface I3DViewerResourceManager
{
    Task InitializeResourcesAsync();
    Task CopyResourcesAsync(string root);
}
