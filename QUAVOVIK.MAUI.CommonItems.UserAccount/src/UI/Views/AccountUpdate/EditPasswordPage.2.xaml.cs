using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditPasswordPage : ContentPage
{
	[GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	[MemberNotNull("MainScrollView")]
	[MemberNotNull("DataForm")]
	[MemberNotNull("ScrollKeyboardStackLayout")]
	private void InitializeComponent()
	{
		Grid grid = new Grid();
		NavigationBar navigationBar = new NavigationBar();
		ScrollView scrollView = new ScrollView();
		StackLayout stackLayout = new StackLayout();
		StackLayout stackLayout2 = new StackLayout();
		Image image = new Image();
		Label label = new Label();
		StackLayout stackLayout3 = new StackLayout();
		RadDataForm radDataForm = new RadDataForm();
		Button button = new Button();
		StackLayout stackLayout6 = new StackLayout();

		INameScope nameScope = NameScope.GetNameScope(this);
		if (nameScope == null)
		{
			nameScope = new NameScope();
		}
		NameScope nameScope2 = (NameScope)nameScope;
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("MainScrollView", scrollView);
		if (scrollView.StyleId == null)
		{
			scrollView.StyleId = "MainScrollView";
		}
		nameScope.RegisterName("DataForm", radDataForm);
		if (radDataForm.StyleId == null)
		{
			radDataForm.StyleId = "DataForm";
		}
		nameScope.RegisterName("ScrollKeyboardStackLayout", stackLayout6);
		if (stackLayout6.StyleId == null)
		{
			stackLayout6.StyleId = "ScrollKeyboardStackLayout";
		}
		MainScrollView = scrollView;
		DataForm = radDataForm;
		ScrollKeyboardStackLayout = stackLayout6;

		Resources = new ResourceDictionary
		{
			{ "InvertedBoolConverter", new InvertedBoolConverter() }
		};
		Title = "EditPasswordPage";
		SetValue(BackgroundProperty, Application.Current.Resources["PrimaryBackground"]);
		SetValue(HideSoftInputOnTappedProperty, true);
		Loaded += EditPasswordPage_OnLoaded;

		grid.HorizontalOptions = LayoutOptions.Fill;
		grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

		Grid.SetRow(navigationBar, 0);
		navigationBar.SetBinding(NavigationBar.TextProperty, nameof(EditPasswordViewModel.NavigationTitle));
		navigationBar.SetValue(NavigationBar.IsPreviousIconVisibleProperty, true);
		grid.Children.Add(navigationBar);

		Grid.SetRow(scrollView, 1);
		scrollView.VerticalOptions = LayoutOptions.Fill;
		scrollView.Margin = new Thickness(0.0, 1.0, 0.0, 0.0);

		stackLayout.Orientation = StackOrientation.Vertical;
		stackLayout.SetValue(VisualElement.BackgroundProperty, Application.Current.Resources["SecondaryBackground"]);

		stackLayout2.Margin = new Thickness(30.0, 0.0, 30.0, 0.0);
		image.Style = (Style)Application.Current.Resources["SensorImageStyle"];
		image.Margin = new Thickness(0.0, 20.0, 0.0, 0.0);
		stackLayout2.Children.Add(image);
		label.Text = CommonResources.ACCOUNT_UPDATE_PASSWORD;
		label.Style = (Style)Application.Current.Resources["TitleLabelStyle"];
		label.FontSize = 28.0;
		stackLayout2.Children.Add(label);
		stackLayout.Children.Add(stackLayout2);

		stackLayout3.Orientation = StackOrientation.Vertical;
		stackLayout3.SetValue(VisualElement.BackgroundProperty, Application.Current.Resources["SecondaryBackground"]);
		stackLayout3.Margin = new Thickness(0.0, 30.0, 0.0, 0.0);
		radDataForm.AutoGenerateItems = false;
		radDataForm.Margin = new Thickness(30.0, 15.0, 30.0, 15.0);

		DataFormCustomEditor dataFormCustomEditor = new DataFormCustomEditor();
		dataFormCustomEditor.PropertyName = "OldPassword";
		cg oldPasswordTemplateLoader = new cg
		{
			_scope0 = nameScope2,
			_scope1 = nameScope2,
			_scope2 = nameScope2,
			_scope3 = nameScope2,
			_scope4 = nameScope2,
			_scope5 = nameScope2,
			_scope6 = nameScope2,
			_scope7 = nameScope2,
			_scope8 = nameScope2,
			_scope9 = nameScope2,
			_scope10 = nameScope2,
			_scope11 = nameScope2,
			_scope12 = nameScope2,
			_scope13 = nameScope2,
			_scope14 = nameScope2,
			_scope15 = nameScope2,
			_scope16 = nameScope2,
			_scope17 = nameScope2,
			_scope18 = nameScope2,
			_scope19 = nameScope2,
			_scope20 = nameScope2,
			_scope21 = nameScope2,
			_scope22 = nameScope2,
			_scope23 = nameScope2,
			_scope24 = nameScope2,
			_scope25 = nameScope2,
			_scope26 = nameScope2,
			_scope27 = nameScope2,
			_scope28 = nameScope2,
			_scope29 = nameScope2,
			_scope30 = nameScope2,
			_scope31 = nameScope2,
			_scope32 = nameScope2,
			_scope33 = nameScope2,
			_scope34 = nameScope2,
			_scope35 = nameScope2,
			_scope36 = nameScope2,
			_scope37 = nameScope2,
			_scope38 = nameScope2,
			_scope39 = nameScope2,
			_scope40 = nameScope2,
			_scope41 = nameScope2,
			_scope42 = nameScope2,
			_scope43 = nameScope2,
			_scope44 = nameScope2,
			_scope45 = nameScope2,
			_scope46 = nameScope2,
			_scope47 = nameScope2,
			_scope48 = nameScope2,
			_scope49 = nameScope2,
			_scope50 = nameScope2,
			_scope51 = nameScope2,
			_scope52 = nameScope2,
			_scope53 = nameScope2,
			_scope54 = nameScope2,
			_scope55 = nameScope2,
			_scope56 = nameScope2,
			_scope57 = nameScope2,
			_scope58 = nameScope2,
			_scope59 = nameScope2,
			_scope60 = nameScope2,
			_scope61 = nameScope2,
			_scope62 = nameScope2,
			_scope63 = nameScope2,
			_scope64 = nameScope2,
			_scope65 = nameScope2,
			_scope66 = nameScope2,
			_scope67 = nameScope2,
			_scope68 = nameScope2,
			_scope69 = nameScope2,
			_scope70 = nameScope2,
			_scope71 = nameScope2,
			root = this
		};
		ControlTemplate oldPasswordTemplate = new ControlTemplate(oldPasswordTemplateLoader.LoadDataTemplate);
		oldPasswordTemplateLoader.parentValues = new object[8] { oldPasswordTemplate, dataFormCustomEditor, radDataForm, stackLayout3, stackLayout, scrollView, grid, this };
		dataFormCustomEditor.EditorTemplate = oldPasswordTemplate;
		radDataForm.Items.Add(dataFormCustomEditor);

		DataFormCustomEditor dataFormCustomEditor2 = new DataFormCustomEditor();
		dataFormCustomEditor2.PropertyName = "NewPassword";
		ch newPasswordTemplateLoader = new ch
		{
			_scope0 = nameScope2,
			_scope1 = nameScope2,
			_scope2 = nameScope2,
			_scope3 = nameScope2,
			_scope4 = nameScope2,
			_scope5 = nameScope2,
			_scope6 = nameScope2,
			_scope7 = nameScope2,
			_scope8 = nameScope2,
			_scope9 = nameScope2,
			_scope10 = nameScope2,
			_scope11 = nameScope2,
			_scope12 = nameScope2,
			_scope13 = nameScope2,
			_scope14 = nameScope2,
			_scope15 = nameScope2,
			_scope16 = nameScope2,
			_scope17 = nameScope2,
			_scope18 = nameScope2,
			_scope19 = nameScope2,
			_scope20 = nameScope2,
			_scope21 = nameScope2,
			_scope22 = nameScope2,
			_scope23 = nameScope2,
			_scope24 = nameScope2,
			_scope25 = nameScope2,
			_scope26 = nameScope2,
			_scope27 = nameScope2,
			_scope28 = nameScope2,
			_scope29 = nameScope2,
			_scope30 = nameScope2,
			_scope31 = nameScope2,
			_scope32 = nameScope2,
			_scope33 = nameScope2,
			_scope34 = nameScope2,
			_scope35 = nameScope2,
			_scope36 = nameScope2,
			_scope37 = nameScope2,
			_scope38 = nameScope2,
			_scope39 = nameScope2,
			_scope40 = nameScope2,
			_scope41 = nameScope2,
			_scope42 = nameScope2,
			_scope43 = nameScope2,
			_scope44 = nameScope2,
			_scope45 = nameScope2,
			_scope46 = nameScope2,
			_scope47 = nameScope2,
			_scope48 = nameScope2,
			_scope49 = nameScope2,
			_scope50 = nameScope2,
			_scope51 = nameScope2,
			_scope52 = nameScope2,
			_scope53 = nameScope2,
			_scope54 = nameScope2,
			_scope55 = nameScope2,
			_scope56 = nameScope2,
			_scope57 = nameScope2,
			_scope58 = nameScope2,
			_scope59 = nameScope2,
			_scope60 = nameScope2,
			_scope61 = nameScope2,
			_scope62 = nameScope2,
			_scope63 = nameScope2,
			_scope64 = nameScope2,
			_scope65 = nameScope2,
			_scope66 = nameScope2,
			_scope67 = nameScope2,
			_scope68 = nameScope2,
			_scope69 = nameScope2,
			_scope70 = nameScope2,
			_scope71 = nameScope2,
			root = this
		};
		ControlTemplate newPasswordTemplate = new ControlTemplate(newPasswordTemplateLoader.LoadDataTemplate);
		newPasswordTemplateLoader.parentValues = new object[8] { newPasswordTemplate, dataFormCustomEditor2, radDataForm, stackLayout3, stackLayout, scrollView, grid, this };
		dataFormCustomEditor2.EditorTemplate = newPasswordTemplate;
		radDataForm.Items.Add(dataFormCustomEditor2);

		DataFormCustomEditor dataFormCustomEditor3 = new DataFormCustomEditor();
		dataFormCustomEditor3.PropertyName = "ConfirmPassword";
		ci confirmPasswordTemplateLoader = new ci
		{
			_scope0 = nameScope2,
			_scope1 = nameScope2,
			_scope2 = nameScope2,
			_scope3 = nameScope2,
			_scope4 = nameScope2,
			_scope5 = nameScope2,
			_scope6 = nameScope2,
			_scope7 = nameScope2,
			_scope8 = nameScope2,
			_scope9 = nameScope2,
			_scope10 = nameScope2,
			_scope11 = nameScope2,
			_scope12 = nameScope2,
			_scope13 = nameScope2,
			_scope14 = nameScope2,
			_scope15 = nameScope2,
			_scope16 = nameScope2,
			_scope17 = nameScope2,
			_scope18 = nameScope2,
			_scope19 = nameScope2,
			_scope20 = nameScope2,
			_scope21 = nameScope2,
			_scope22 = nameScope2,
			_scope23 = nameScope2,
			_scope24 = nameScope2,
			_scope25 = nameScope2,
			_scope26 = nameScope2,
			_scope27 = nameScope2,
			_scope28 = nameScope2,
			_scope29 = nameScope2,
			_scope30 = nameScope2,
			_scope31 = nameScope2,
			_scope32 = nameScope2,
			_scope33 = nameScope2,
			_scope34 = nameScope2,
			_scope35 = nameScope2,
			_scope36 = nameScope2,
			_scope37 = nameScope2,
			_scope38 = nameScope2,
			_scope39 = nameScope2,
			_scope40 = nameScope2,
			_scope41 = nameScope2,
			_scope42 = nameScope2,
			_scope43 = nameScope2,
			_scope44 = nameScope2,
			_scope45 = nameScope2,
			_scope46 = nameScope2,
			_scope47 = nameScope2,
			_scope48 = nameScope2,
			_scope49 = nameScope2,
			_scope50 = nameScope2,
			_scope51 = nameScope2,
			_scope52 = nameScope2,
			_scope53 = nameScope2,
			_scope54 = nameScope2,
			_scope55 = nameScope2,
			_scope56 = nameScope2,
			_scope57 = nameScope2,
			_scope58 = nameScope2,
			_scope59 = nameScope2,
			_scope60 = nameScope2,
			_scope61 = nameScope2,
			_scope62 = nameScope2,
			_scope63 = nameScope2,
			_scope64 = nameScope2,
			_scope65 = nameScope2,
			_scope66 = nameScope2,
			_scope67 = nameScope2,
			_scope68 = nameScope2,
			_scope69 = nameScope2,
			_scope70 = nameScope2,
			_scope71 = nameScope2,
			root = this
		};
		ControlTemplate confirmPasswordTemplate = new ControlTemplate(confirmPasswordTemplateLoader.LoadDataTemplate);
		confirmPasswordTemplateLoader.parentValues = new object[8] { confirmPasswordTemplate, dataFormCustomEditor3, radDataForm, stackLayout3, stackLayout, scrollView, grid, this };
		dataFormCustomEditor3.EditorTemplate = confirmPasswordTemplate;
		radDataForm.Items.Add(dataFormCustomEditor3);

		stackLayout3.Children.Add(radDataForm);
		stackLayout.Children.Add(stackLayout3);

		button.Margin = new Thickness(30.0, 15.0, 30.0, 15.0);
		button.VerticalOptions = LayoutOptions.End;
		button.Text = CommonResources.GENERAL_CONFIRM;
		button.Style = (Style)Application.Current.Resources["PrimaryButton"];
		button.SetBinding(Button.CommandProperty, nameof(EditPasswordViewModel.ConfirmCommand));
		button.AutomationId = "EditPasswordPage_Confirm_Button";
		stackLayout.Children.Add(button);

		Grid.SetRow(stackLayout6, 3);
		stackLayout.Children.Add(stackLayout6);

		scrollView.Content = stackLayout;
		grid.Children.Add(scrollView);
		Content = grid;
	}
}
