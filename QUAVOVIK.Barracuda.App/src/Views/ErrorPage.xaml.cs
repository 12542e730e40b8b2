/*
 * Page code-behind that does nothing beyond loading its XAML layout.
 */
namespace QUAVOVIK.Barracuda.App.Views
{
    public partial class ErrorPage
    {
        public ErrorPage()
        {
            InitializeComponent();
        }
    }
}
