namespace QUAVOVIK.Teldabex.App
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
        private sealed partial class InnerState
        {
            public InnerState()
            {
            }
        }
    }
}
