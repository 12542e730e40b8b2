/*
 * Makes a RadCollectionView behave like a list of taps: once the behavior is attached, any
 * selection is cleared 50 ms later. It can be switched on from XAML through the
 * SelectionChangedBehavior attached property, whose change callback adds or removes behavior
 * instances on the view.
 */
using Telerik.Maui;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Behaviors;

public class RadCollectionViewSelectionChangedBehavior : Behavior<RadCollectionView>
{
    public static readonly BindableProperty SelectionChangedBehaviorProperty =
        BindableProperty.CreateAttached("SelectionChangedBehavior", typeof(bool), typeof(RadCollectionViewSelectionChangedBehavior),
            false, BindingMode.OneWay, null, OnSelectionChangedBehaviorChanged);

    public static void SetSelectionChangedBehavior(BindableObject bindable, bool value)
    {
        bindable.SetValue(SelectionChangedBehaviorProperty, value);
    }

    public static bool GetSelectionChangedBehavior(BindableObject bindable)
    {
        return (bool)bindable.GetValue(SelectionChangedBehaviorProperty);
    }

    private static void OnSelectionChangedBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is RadCollectionView collectionView)
        {
            // Each true value adds another instance, so setting true twice attaches two behaviors,
            // while false removes all of them.
            if ((bool)newValue)
            {
                collectionView.Behaviors.Add(new RadCollectionViewSelectionChangedBehavior());
            }
            else
            {
                // The loop runs backwards so that RemoveAt does not shift entries that have not
                // been visited yet.
                for (int i = collectionView.Behaviors.Count - 1; i >= 0; i--)
                {
                    if (collectionView.Behaviors[i] is RadCollectionViewSelectionChangedBehavior)
                    {
                        collectionView.Behaviors.RemoveAt(i);
                    }
                }
            }
        }
    }

    protected override void OnAttachedTo(RadCollectionView bindable)
    {
        base.OnAttachedTo(bindable);
        // Subscribing on attach and unsubscribing on detach means a removed behavior stops
        // clearing selections.
        bindable.SelectionChanged += OnSelectionChanged;
    }

    protected override void OnDetachingFrom(RadCollectionView bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.SelectionChanged -= OnSelectionChanged;
    }

    private async void OnSelectionChanged(object sender, RadSelectionChangedEventArgs e)
    {
        var collectionView = sender as RadCollectionView;
        if (collectionView == null) return;

        // Clearing the selection raises SelectionChanged again. That second call finds
        // SelectedItem null and returns without another delay.
        if (collectionView.SelectedItem != null)
        {
            await Task.Delay(50);
            //clear the selection of the selected item
            collectionView.SelectedItem = null;
        }


    }
}
