/*
 * Attached behavior that makes a Telerik RadCollectionView act like a tap list. Setting the
 * attached SelectionChangedBehavior property to true on a view adds one instance of this behavior,
 * which clears the selection 50 ms after each pick so the same item can be picked again. Setting
 * the property back to false removes every instance of the behavior from that view.
 */
using Telerik.Maui;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Behaviors;

public class RadCollectionViewSelectionChangedBehavior : Behavior<RadCollectionView>
{
    /// <summary>
    /// Attached bool that defaults to false. The change callback runs only when the value actually
    /// changes, so setting true twice in a row adds a single behavior.
    /// </summary>
    public static readonly BindableProperty SelectionChangedBehaviorProperty =
        BindableProperty.CreateAttached("SelectionChangedBehavior", typeof(bool), typeof(RadCollectionViewSelectionChangedBehavior), false, BindingMode.OneWay, propertyChanged: OnSelectionChangedBehaviorChanged);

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
        if (bindable is RadCollectionView view)
        {
            if ((bool)newValue)
            {
                view.Behaviors.Add(new RadCollectionViewSelectionChangedBehavior());
            }
            else
            {
                // Walks backward so RemoveAt does not shift the indexes still to be checked. Every
                // instance of this behavior on the view is removed, not just the first.
                for (int i = view.Behaviors.Count - 1; i >= 0; i--)
                {
                    if (view.Behaviors[i] is RadCollectionViewSelectionChangedBehavior)
                    {
                        view.Behaviors.RemoveAt(i);
                    }
                }
            }
        }
    }

    protected override void OnAttachedTo(RadCollectionView bindable)
    {
        base.OnAttachedTo(bindable);
        // This subscription and the matching unsubscription in OnDetachingFrom keep the view from
        // holding the handler after the behavior is removed.
        bindable.SelectionChanged += OnSelectionChanged;
    }

    protected override void OnDetachingFrom(RadCollectionView bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.SelectionChanged -= OnSelectionChanged;
    }

    private async void OnSelectionChanged(object? sender, RadSelectionChangedEventArgs e)
    {
        if (sender is not RadCollectionView collectionView) return;

        // Check if something is selected
        if (collectionView.SelectedItem is not null)
        {
            await Task.Delay(50); // Delay to allow the UI to update
            // Setting null raises SelectionChanged again. That second call finds no selected item
            // and returns, so no loop forms.
            collectionView.SelectedItem = null; // Clear the selection
        }
    }
}
