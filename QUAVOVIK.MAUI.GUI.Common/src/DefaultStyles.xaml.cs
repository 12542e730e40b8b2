/*
 * Code-behind whose constructor loads the paired XAML markup through InitializeComponent.
 */
namespace QUAVOVIK.MAUI.GUI.Common;

public partial class DefaultStyles
{
    public DefaultStyles()
    {
        InitializeComponent();
    }
}
