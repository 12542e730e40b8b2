// Stand-in for MauiPopup: BasePopupPage, the page a popup is built on. It is pushed modally; whoever closes it
// sets returnResultTask, which the code that showed it awaits.
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace MauiPopup.Views;

public class BasePopupPage : ContentPage
{
    public TaskCompletionSource<object> returnResultTask = new();
}
