/*
 * Tab identifiers; Unknown is value 0, so default(TabType) means Unknown.
 */
namespace QUAVOVIK.Teldabex.App.Models.Tabs
{
    public enum TabType
    {
        Unknown,
        Dashboard,
        Settings,
        Viewer
    }
}
