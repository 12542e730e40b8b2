// Stand-in for Telerik UI for .NET MAUI: the legacy list view command base (compatibility namespace).
namespace Telerik.Maui.Controls.Compatibility.DataControls.ListView.Commands;

public enum CommandId
{
    GroupHeaderTap,
}

public abstract class ListViewCommand
{
    public CommandId Id { get; set; }

    public virtual bool CanExecute(object parameter) => true;
}
