using System.Globalization;
using System.Resources;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

/// <summary>
/// XAML markup extension <c>{customTools:Translate Key}</c>: the text of Key in the app's ResourceManager
/// for the current UI culture, or the key itself when no resource holds it.
/// </summary>
[ContentProperty(nameof(Text))]
public class TranslateExtension : IMarkupExtension<string>
{
    public static ResourceManager ResourceManager { get; set; }

    public string Text { get; set; }

    public string ProvideValue(IServiceProvider serviceProvider)
    {
        if (string.IsNullOrEmpty(Text))
            return string.Empty;

        return ResourceManager?.GetString(Text, CultureInfo.CurrentUICulture) ?? Text;
    }

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
