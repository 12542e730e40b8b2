// Stand-in for Telerik UI for .NET MAUI: a group of the collection view and the view over its groups.
using System.Collections.Generic;

namespace Telerik.Maui.Controls.CollectionView;

public class GroupContext
{
    internal GroupContext(object key, IList<object> items)
    {
        Key = key;
        Items = items;
    }

    public object Key { get; }

    public IList<object> Items { get; }
}

public interface IDataViewCollection
{
    void ExpandAll();
}

internal sealed class DataViewCollection : IDataViewCollection
{
    // The stand-in shows every group expanded (it has no collapse), so there is nothing left to expand.
    public void ExpandAll()
    {
    }
}
