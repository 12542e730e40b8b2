/*
 * Builds a confirm-password field in code and wires it to the page's view model through bindings.
 * An Entry holds the text and masking state, and two icon grids share the right-hand column.
 * Opposite visibility bindings on the same flag decide which icon grid shows, and both fire one
 * command. Icons are Paths parsed from path markup strings, and styles, converter and fill color
 * are looked up first in the page's resources, then in the application's.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPasswordPage : ContentPage
    {
        /// <summary>
        /// Path markup for the icon on the grid that is visible while
        /// IsConfirmPasswordEntryPasswordType is true.
        /// </summary>
        private const string ShowPasswordIconData = "M12,15C13.6569,15,15,13.6569,15,12C15,10.3431,13.6569,9,12,9C10.3431,9,9,10.3431,9,12C9,13.6569,10.3431,15,12,15Z M12,5C7.5,5,3.7,7.9,2,12C3.7,16.1,7.6,19,12,19C16.4,19,20.3,16.1,22,12C20.3,7.9,16.5,5,12,5ZM12,17C9.2,17,7,14.8,7,12C7,9.2,9.2,7,12,7C14.8,7,17,9.2,17,12C17,14.8,14.8,17,12,17Z";

        /// <summary>
        /// Path markup for the icon on the grid that is visible while
        /// IsConfirmPasswordEntryPasswordType is false.
        /// </summary>
        private const string HidePasswordIconData = "M4.9,16.2L7.3,13.8C7.1,13.3,7,12.6,7,12C7,9.2,9.2,7,12,7C12.6,7,13.3,7.1,13.8,7.4L15.5,5.7C14.4,5.2,13.2,5,12,5C7.5,5,3.7,7.9,2,12C2.7,13.6,3.7,15.1,4.9,16.2Z M19.0996,7.8L20.4996,6.4L19.0996,5L15.5996,8.5L14.1996,9.9L9.99961,14.1L8.59961,15.5L6.69961,17.4L5.09961,19L6.49961,20.4L8.59961,18.3C9.59961,18.8,10.7996,19,11.9996,19C16.4996,19,20.2996,16.1,21.9996,12C21.2996,10.4,20.2996,8.9,19.0996,7.8ZM11.9996,17C11.3996,17,10.6996,16.9,10.1996,16.6L11.8996,14.9H12.0996C13.7996,14.9,15.0996,13.6,15.0996,11.9V11.7L16.7996,10C16.9996,10.6,17.1996,11.2,17.1996,11.8C16.9996,14.8,14.7996,17,11.9996,17Z M12,9C10.3,9,9,10.3,9,12V12.2L12.2,9H12Z";

        public EditPasswordPage()
        {
            InitializeComponent();
        }

        private Border CreateConfirmPasswordBorder()
        {
            var border = new Border
            {
                Style = (Style)GetStaticResource("EntryBorderStyle")
            };

            // The star column gives the Entry all width left after the auto column, which is sized
            // to the 52-wide icon grids.
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var entry = new Entry
            {
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "EditPasswordPage_ConfirmNewPassword_Entry"
            };
            Grid.SetColumn(entry, 0);
            entry.SetBinding(Entry.TextProperty, "ConfirmPassword", BindingMode.TwoWay);
            // The masking state is read from the view model, so the icon grids' visibility and the
            // Entry's masking follow the same property.
            entry.SetBinding(Entry.IsPasswordProperty, "IsConfirmPasswordEntryPasswordType", BindingMode.TwoWay);
            entry.Focused += Entry_Focused;
            entry.Unfocused += Entry_Unfocused;
            grid.Children.Add(entry);

            var showPasswordButton = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 52d,
                HeightRequest = 52d,
                Margin = new Thickness(0d, 0d, 10d, 0d)
            };
            // Both icon grids sit in column 1 and overlap, so the visibility bindings decide which
            // one can be seen and tapped.
            Grid.SetColumn(showPasswordButton, 1);
            showPasswordButton.SetBinding(VisualElement.IsVisibleProperty, "IsConfirmPasswordEntryPasswordType");
            var showPasswordTap = new TapGestureRecognizer();
            // Both taps bind the same command, and the visible grid switches only when
            // IsConfirmPasswordEntryPasswordType changes.
            showPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeConfirmPasswordEntryTypeCommand");
            showPasswordButton.GestureRecognizers.Add(showPasswordTap);
            showPasswordButton.Children.Add(CreateIconPath(ShowPasswordIconData));
            grid.Children.Add(showPasswordButton);

            var hidePasswordButton = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 52d,
                HeightRequest = 52d,
                Margin = new Thickness(0d, 2d, 10d, 0d)
            };
            Grid.SetColumn(hidePasswordButton, 1);
            // If the converter resource is not found, GetStaticResource returns null and the
            // Binding carries no converter, so this grid follows the flag itself instead of its
            // inverse.
            hidePasswordButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsConfirmPasswordEntryPasswordType", converter: (IValueConverter)GetStaticResource("InvertedBoolConverter")));
            var hidePasswordTap = new TapGestureRecognizer();
            hidePasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeConfirmPasswordEntryTypeCommand");
            hidePasswordButton.GestureRecognizers.Add(hidePasswordTap);
            hidePasswordButton.Children.Add(CreateIconPath(HidePasswordIconData));
            grid.Children.Add(hidePasswordButton);

            border.Content = grid;
            return border;
        }

        private Path CreateIconPath(string data)
        {
            // Aspect Uniform scales the parsed geometry to fit the 25 by 20 box while keeping its
            // proportions.
            var path = new Path
            {
                Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString(data),
                HeightRequest = 20d,
                WidthRequest = 25d,
                Aspect = Stretch.Uniform,
                VerticalOptions = LayoutOptions.Center
            };
            // The fill is taken from resources on each call, so a missing GreyColor key leaves the
            // fill set to null.
            path.SetValue(Shape.FillProperty, GetStaticResource("GreyColor"));
            return path;
        }

        /// <summary>
        /// Looks up the page's own resources before the application's and returns the first match,
        /// so page keys win over application keys. When neither holds the key it returns null, and
        /// the callers' casts then pass null on rather than throwing.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
