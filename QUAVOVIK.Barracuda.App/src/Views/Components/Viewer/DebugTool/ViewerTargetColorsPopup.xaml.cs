/*
 * A popup page whose close button dismisses it through PopupGenerator, passing false.
 */
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.DebugTool;

public partial class ViewerTargetColorsPopup : BasePopupPage
{
	public ViewerTargetColorsPopup()
	{
		InitializeComponent();
	}

	void CloseButton_OnClicked(object sender, EventArgs e)
	{
		PopupGenerator.Close(false);
	}
}
