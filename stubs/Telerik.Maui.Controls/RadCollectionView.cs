// Stand-in for Telerik UI for .NET MAUI: RadCollectionView, a MAUI CollectionView that realizes its items
// (from ItemTemplate, grouped by GroupDescriptors) as logical children, so they are in the visual tree.
// A tap on an item (its tap gesture, or setting SelectedItem) raises ItemTapped; "load more" raises LoadOnDemand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Telerik.Maui.Controls.CollectionView;

namespace Telerik.Maui.Controls;

public enum LoadOnDemandMode
{
    Automatic,
    Manual,
}

public enum CollectionViewScrollMode
{
    None,
}

public class PropertyGroupDescriptor : BindableObject
{
    public static readonly BindableProperty PropertyNameProperty =
        BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(PropertyGroupDescriptor));

    public string PropertyName
    {
        get => (string)GetValue(PropertyNameProperty);
        set => SetValue(PropertyNameProperty, value);
    }

    internal object GetKey(object item) => item?.GetType().GetProperty(PropertyName ?? string.Empty)?.GetValue(item);
}

// The view that holds one realized item; ItemViewStyle is applied to it.
public class RadCollectionViewItemView : ContentView
{
}

// The view that holds one group header; GroupViewStyle is applied to it.
public class RadCollectionViewGroupView : ContentView
{
    public static readonly BindableProperty ExpandCollapseIndicatorStyleProperty =
        BindableProperty.Create(nameof(ExpandCollapseIndicatorStyle), typeof(Style), typeof(RadCollectionViewGroupView));

    public static readonly BindableProperty BorderThicknessProperty =
        BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(RadCollectionViewGroupView), default(Thickness));

    public Style ExpandCollapseIndicatorStyle
    {
        get => (Style)GetValue(ExpandCollapseIndicatorStyleProperty);
        set => SetValue(ExpandCollapseIndicatorStyleProperty, value);
    }

    public Thickness BorderThickness
    {
        get => (Thickness)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }
}

public class RadCollectionView : Microsoft.Maui.Controls.CollectionView
{
    public static readonly BindableProperty ItemViewStyleProperty =
        BindableProperty.Create(nameof(ItemViewStyle), typeof(Style), typeof(RadCollectionView), propertyChanged: Rerealize);

    public static readonly BindableProperty GroupViewStyleProperty =
        BindableProperty.Create(nameof(GroupViewStyle), typeof(Style), typeof(RadCollectionView), propertyChanged: Rerealize);

    /// <summary>
    /// BorderColor and ScrollMode only hold values in this stub and change neither the drawing nor
    /// the scrolling.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RadCollectionView));

    public static readonly BindableProperty ScrollModeProperty =
        BindableProperty.Create(nameof(ScrollMode), typeof(CollectionViewScrollMode), typeof(RadCollectionView));

    public static readonly BindableProperty IsLoadOnDemandEnabledProperty =
        BindableProperty.Create(nameof(IsLoadOnDemandEnabled), typeof(bool), typeof(RadCollectionView), false, propertyChanged: Rerealize);

    public static readonly BindableProperty IsLoadOnDemandActiveProperty =
        BindableProperty.Create(nameof(IsLoadOnDemandActive), typeof(bool), typeof(RadCollectionView), false, BindingMode.TwoWay, propertyChanged: Rerealize);

    public static readonly BindableProperty LoadOnDemandModeProperty =
        BindableProperty.Create(nameof(LoadOnDemandMode), typeof(LoadOnDemandMode), typeof(RadCollectionView), LoadOnDemandMode.Automatic, propertyChanged: Rerealize);

    public static readonly BindableProperty ManualLoadOnDemandTemplateProperty =
        BindableProperty.Create(nameof(ManualLoadOnDemandTemplate), typeof(DataTemplate), typeof(RadCollectionView), propertyChanged: Rerealize);

    private readonly List<Element> _realized = new();
    private INotifyCollectionChanged _observedSource;
    private object _previousSelection;
    private bool _clearingSelection;

    public RadCollectionView()
    {
        GroupDescriptors.CollectionChanged += (_, _) => Realize();
    }

    public event EventHandler<RadTappedEventArgs<object>> ItemTapped;

    public new event EventHandler<RadSelectionChangedEventArgs> SelectionChanged;

    public event EventHandler LoadOnDemand;

    public Style ItemViewStyle
    {
        get => (Style)GetValue(ItemViewStyleProperty);
        set => SetValue(ItemViewStyleProperty, value);
    }

    public Style GroupViewStyle
    {
        get => (Style)GetValue(GroupViewStyleProperty);
        set => SetValue(GroupViewStyleProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public CollectionViewScrollMode ScrollMode
    {
        get => (CollectionViewScrollMode)GetValue(ScrollModeProperty);
        set => SetValue(ScrollModeProperty, value);
    }

    public bool IsLoadOnDemandEnabled
    {
        get => (bool)GetValue(IsLoadOnDemandEnabledProperty);
        set => SetValue(IsLoadOnDemandEnabledProperty, value);
    }

    public bool IsLoadOnDemandActive
    {
        get => (bool)GetValue(IsLoadOnDemandActiveProperty);
        set => SetValue(IsLoadOnDemandActiveProperty, value);
    }

    public LoadOnDemandMode LoadOnDemandMode
    {
        get => (LoadOnDemandMode)GetValue(LoadOnDemandModeProperty);
        set => SetValue(LoadOnDemandModeProperty, value);
    }

    public DataTemplate ManualLoadOnDemandTemplate
    {
        get => (DataTemplate)GetValue(ManualLoadOnDemandTemplateProperty);
        set => SetValue(ManualLoadOnDemandTemplateProperty, value);
    }

    public ObservableCollection<PropertyGroupDescriptor> GroupDescriptors { get; } = new();

    public IDataViewCollection GetDataView() => new DataViewCollection();

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == ItemsSourceProperty.PropertyName)
        {
            ObserveSource();
            Realize();
        }
        else if (propertyName == ItemTemplateProperty.PropertyName || propertyName == GroupHeaderTemplateProperty.PropertyName)
        {
            Realize();
        }
        else if (propertyName == SelectedItemProperty.PropertyName)
        {
            OnSelectedItemChanged();
        }
    }

    private static void Rerealize(BindableObject bindable, object oldValue, object newValue) => ((RadCollectionView)bindable).Realize();

    private void ObserveSource()
    {
        if (_observedSource != null)
        {
            _observedSource.CollectionChanged -= OnSourceCollectionChanged;
        }

        _observedSource = ItemsSource as INotifyCollectionChanged;

        if (_observedSource != null)
        {
            _observedSource.CollectionChanged += OnSourceCollectionChanged;
        }
    }

    private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Realize();

    // Rebuilds the item views (group headers, items, "load more") as logical children of the control.
    private void Realize()
    {
        foreach (var element in _realized)
        {
            RemoveLogicalChild(element);
        }

        _realized.Clear();

        var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        if (GroupDescriptors.Count > 0)
        {
            // Only the first descriptor is used here, so the groups are never nested; Telerik
            // nests a further level of groups for each additional descriptor.
            foreach (var group in items.GroupBy(GroupDescriptors[0].GetKey))
            {
                var context = new GroupContext(group.Key, group.ToList());

                Add(new RadCollectionViewGroupView
                {
                    BindingContext = context,
                    Style = GroupViewStyle,
                    Content = CreateView(GroupHeaderTemplate, context),
                });

                context.Items.ToList().ForEach(AddItemView);
            }
        }
        else
        {
            items.ForEach(AddItemView);
        }

        if (IsLoadOnDemandEnabled && !IsLoadOnDemandActive && LoadOnDemandMode == LoadOnDemandMode.Manual)
        {
            var loadMore = new ContentView { Content = CreateView(ManualLoadOnDemandTemplate, null) };
            loadMore.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => LoadOnDemand?.Invoke(this, EventArgs.Empty)) });
            Add(loadMore);
        }
    }

    private void AddItemView(object item)
    {
        var view = new RadCollectionViewItemView
        {
            BindingContext = item,
            Style = ItemViewStyle,
            Content = CreateView(ItemTemplate, item),
        };

        view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => TapItem(item)) });
        Add(view);
    }

    private void Add(Element element)
    {
        _realized.Add(element);
        AddLogicalChild(element);
    }

    private View CreateView(DataTemplate template, object item)
    {
        if (template is DataTemplateSelector selector)
        {
            template = selector.SelectTemplate(item, this);
        }

        return template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
    }

    // A tap on an item view: selecting it raises ItemTapped; tapping the already selected item raises it again.
    private void TapItem(object item)
    {
        if (!IsEnabled)
        {
            return;
        }

        if (Equals(SelectedItem, item))
        {
            ItemTapped?.Invoke(this, new RadTappedEventArgs<object>(item));
        }
        else
        {
            SelectedItem = item;
        }
    }

    private void OnSelectedItemChanged()
    {
        if (_clearingSelection)
        {
            return;
        }

        var item = SelectedItem;
        var previous = _previousSelection;

        // Setting SelectedItem from code also raises ItemTapped in this stub, unlike Telerik,
        // which raises ItemTapped only for a tap by the user.
        if (item != null)
        {
            ItemTapped?.Invoke(this, new RadTappedEventArgs<object>(item));
        }

        if (SelectionMode == SelectionMode.None)
        {
            if (SelectedItem != null)
            {
                _clearingSelection = true;
                SelectedItem = null;
                _clearingSelection = false;
            }

            return;
        }

        _previousSelection = SelectedItem;

        if (!Equals(previous, SelectedItem))
        {
            SelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(
                SelectedItem == null ? Array.Empty<object>() : new[] { SelectedItem },
                previous == null ? Array.Empty<object>() : new[] { previous }));
        }
    }
}
