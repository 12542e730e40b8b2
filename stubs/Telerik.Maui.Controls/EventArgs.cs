// Stand-in for Telerik UI for .NET MAUI: the event arguments of the collection view and combo box.
using System.Collections.Generic;

namespace Telerik.Maui
{
    public class RadTappedEventArgs<T> : System.EventArgs
    {
        public RadTappedEventArgs(T data) => Data = data;

        public T Data { get; }

        public T Item => Data;
    }

    public class RadSelectionChangedEventArgs : System.EventArgs
    {
        public RadSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }
}

namespace Telerik.Maui.Controls
{
    public class ComboBoxSelectionChangedEventArgs : System.EventArgs
    {
        public ComboBoxSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }
}
