/*
 * Event arguments carrying the tapped ConfigurationListItem, fixed at construction and read-only
 * afterwards.
 */
namespace QUAVOVIK.MAUI.GUI.CustomTools.Models
{
    public class ItemTapEventArgs : EventArgs
    {
        public ConfigurationListItem Item { get; }
        public ItemTapEventArgs(ConfigurationListItem item)
        {
            Item = item;
        }
    }

}
