/*
 * Builds the template for picker list entries, drawing each as a horizontal row with the item's
 * Image followed by its Name.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using Microsoft.Maui.Controls;
using Application = Microsoft.Maui.Controls.Application;


namespace QUAVOVIK.Teldabex.App
{
    public partial class App : Application
    {
        // picker list entry: image and name of the item
        private static DataTemplate CreateListPickerItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image();
                // The typed lambda binding expects each entry's binding context to be a
                // ListPickerItemModel.
                image.SetBinding(Image.SourceProperty, static (ListPickerItemModel item) => item.Image);

                var label = new Label();
                label.SetBinding(Label.TextProperty, static (ListPickerItemModel item) => item.Name);

                var layout = new HorizontalStackLayout();
                // The image is added first, so it sits left of the label.
                layout.Children.Add(image);
                layout.Children.Add(label);

                return layout;
            });
        }
    }
}
