using QUAVOVIK.MAUI.CommonItems.UserAccount;
using Microsoft.Maui.Controls.Xaml;
namespace QUAVOVIK.Barracuda.App
{
    public partial class App : Application
    {
       
    }
}
