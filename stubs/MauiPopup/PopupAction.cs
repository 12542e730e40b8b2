// Stand-in for MauiPopup: PopupAction, the base of the class that shows and closes popup pages.
namespace MauiPopup;

public class PopupAction
{
}
