/*
 * Telerik list view command bound to group header taps whose CanExecute always returns false, so
 * the list view treats header taps as not executable.
 */
using Telerik.Maui.Controls.Compatibility.DataControls.ListView.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.Handlers
{
    public class GroupHeaderTapHandler : ListViewCommand
    {
        public GroupHeaderTapHandler()
        {
            Id = CommandId.GroupHeaderTap;
        }

        public override bool CanExecute(object parameter)
        {
            return false;
        }
    }
}
