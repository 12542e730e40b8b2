/*
 * Builds the manual door teach-in screen entirely in code. It places a navigation bar above a
 * scroll view whose grid holds five state views: clear zone, threshold sliders, learning, success
 * and error. Each state view binds its IsVisible to its own view-model flag, so the view model
 * switches between screens by toggling flags rather than by navigating. Buttons bind to commands
 * and sliders bind to view-model values by property path, so these paths resolve only once the
 * constructor assigns the view model as BindingContext. Styles and backgrounds come through
 * FindResource, which checks page resources before application resources.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.Teldabex.App.Views.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInManualDoorsPage : ContentPage
{
    /// <summary>
    /// Holds the scroll view that hosts every state view; it is assigned inside InitializeComponent
    /// and is null before that call.
    /// </summary>
    private ScrollView MainScrollView;

    #region Construction

    /// <summary>
    /// The layout is built first and the view model assigned afterwards; every string path passed
    /// to SetBinding resolves against the view model from this assignment on.
    /// </summary>
    public TeachInManualDoorsPage(TeachInManualDoorsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    #endregion

    #region Layout

    /// <summary>
    /// Row 0 of the root grid sizes to the navigation bar, and row 1 takes the remaining height for
    /// the scrolling state area; the bar's previous icon is hidden. The state grid has no row
    /// definitions, so every state view (each set to row 0) lands in the same cell and overlaps the
    /// others. Children added later draw above earlier ones, with the error view added last. Which
    /// view shows is decided only by the bound visibility flags.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "TeachInManualDoorsPage";
        SetValue(BackgroundProperty, FindResource("PrimaryBackground"));

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var navigationBar = new NavigationBar();
        Grid.SetRow(navigationBar, 0);
        navigationBar.SetValue(NavigationBar.TextProperty, AppResources.TEACH_IN_DOOR);
        navigationBar.SetValue(NavigationBar.IsPreviousIconVisibleProperty, false);
        rootGrid.Children.Add(navigationBar);

        var contentStack = new StackLayout { Margin = new Thickness(0, 1, 0, 0) };
        Grid.SetRow(contentStack, 1);

        MainScrollView = new ScrollView
        {
            StyleId = "MainScrollView",
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var stateGrid = new Grid
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };

        stateGrid.Children.Add(CreateClearZoneView());
        stateGrid.Children.Add(CreateThresholdView());
        stateGrid.Children.Add(CreateLearningView());

        var successView = new TeachInSuccessPage();
        Grid.SetRow(successView, 0);
        successView.SetBinding(IsVisibleProperty, "IsSuccessVisible");
        successView.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));
        stateGrid.Children.Add(successView);

        stateGrid.Children.Add(CreateErrorView());

        MainScrollView.Content = stateGrid;
        contentStack.Children.Add(MainScrollView);
        rootGrid.Children.Add(contentStack);

        Content = rootGrid;
    }

    /// <summary>
    /// Clear-zone state, shown while IsClearZoneVisible is true. Row 0 sizes to its content and
    /// holds an illustration and an instruction. Row 1 is a star row whose End-aligned stack holds
    /// the Start and Abort buttons.
    /// </summary>
    private Grid CreateClearZoneView()
    {
        var clearZoneGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            },
            Padding = new Thickness(30)
        };
        clearZoneGrid.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));
        clearZoneGrid.SetBinding(IsVisibleProperty, "IsClearZoneVisible");
        Grid.SetRow(clearZoneGrid, 0);

        var infoStack = new StackLayout();
        Grid.SetRow(infoStack, 0);
        infoStack.Children.Add(new Image
        {
            Source = ImageSource.FromFile("teach_in_clear_zone"),
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Center
        });
        infoStack.Children.Add(new Label
        {
            Text = AppResources.TEACH_IN_AUTO_CHECK_ZONE,
            Style = (Style)FindResource("LightTextLabelStyle"),
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 30, 0, 0)
        });
        clearZoneGrid.Children.Add(infoStack);

        var buttonStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.End,
            Margin = new Thickness(0, 30, 0, 0)
        };
        Grid.SetRow(buttonStack, 1);

        var startButton = new Button
        {
            Text = CommonResources.GENERAL_START,
            VerticalOptions = LayoutOptions.End,
            Style = (Style)FindResource("PrimaryButton")
        };
        startButton.SetBinding(Button.CommandProperty, "StartCommand");
        buttonStack.Children.Add(startButton);

        var abortButton = new Button
        {
            Text = CommonResources.GENERAL_ABORT,
            Margin = new Thickness(0, 10, 0, 0),
            VerticalOptions = LayoutOptions.End,
            Style = (Style)FindResource("SecondaryButton")
        };
        // Unlike the threshold and learning views, which use AbortCommand, this Abort binds to
        // AbortStartCommand.
        abortButton.SetBinding(Button.CommandProperty, "AbortStartCommand");
        buttonStack.Children.Add(abortButton);

        clearZoneGrid.Children.Add(buttonStack);
        return clearZoneGrid;
    }

    /// <summary>
    /// Threshold state with three rows: image and caption, sliders, and buttons. The outer grid has
    /// no background while each row sets SecondaryBackground, so the 1-unit top margins on the
    /// slider and button rows let whatever is behind show through as thin dividers.
    /// </summary>
    private Grid CreateThresholdView()
    {
        var thresholdGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(thresholdGrid, 0);
        thresholdGrid.SetBinding(IsVisibleProperty, "IsThresholdVisible");

        var imageStack = new StackLayout { Padding = new Thickness(30) };
        Grid.SetRow(imageStack, 0);
        imageStack.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));

        // IsAnimationPlaying lets an animated source play. Both this image and the caption below
        // are bound, so the view model rather than this layout sets this state's picture and text.
        var thresholdImage = new Image
        {
            IsAnimationPlaying = true,
            HorizontalOptions = LayoutOptions.Center,
            HeightRequest = 250,
            Aspect = Aspect.AspectFit
        };
        thresholdImage.SetBinding(Image.SourceProperty, "ImageSource");
        imageStack.Children.Add(thresholdImage);

        var thresholdLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 30, 0, 0),
            Style = (Style)FindResource("LightTextLabelStyle")
        };
        thresholdLabel.SetBinding(Label.TextProperty, "Text");
        imageStack.Children.Add(thresholdLabel);

        thresholdGrid.Children.Add(imageStack);

        var sliderStack = new StackLayout { Margin = new Thickness(0, 1, 0, 0) };
        Grid.SetRow(sliderStack, 1);
        sliderStack.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));

        // Four width sliders: left safety, left opening, right safety and right opening. Each has
        // its own min, max and value paths plus its own visibility flag, so the view model can
        // hide any of them independently.
        sliderStack.Children.Add(CreateThresholdSlider(
            AppResources.TEACH_IN_MANUAL_THRESHOLD_SAFETY_LEFT_WIDTH,
            "SliderSafetyLeftWidthMinValue",
            "SliderSafetyLeftWidthMaxValue",
            "SliderSafetyLeftWidthValue",
            "IsThresholdSafetyLeftVisible"));
        sliderStack.Children.Add(CreateThresholdSlider(
            AppResources.TEACH_IN_MANUAL_THRESHOLD_OPENING_LEFT_WIDTH,
            "SliderOpeningLeftWidthMinValue",
            "SliderOpeningLeftWidthMaxValue",
            "SliderOpeningLeftWidthValue",
            "IsThresholdOpeningLeftVisible"));
        sliderStack.Children.Add(CreateThresholdSlider(
            AppResources.TEACH_IN_MANUAL_THRESHOLD_SAFETY_RIGHT_WIDTH,
            "SliderSafetyRightWidthMinValue",
            "SliderSafetyRightWidthMaxValue",
            "SliderSafetyRightWidthValue",
            "IsThresholdSafetyRightVisible"));
        sliderStack.Children.Add(CreateThresholdSlider(
            AppResources.TEACH_IN_MANUAL_THRESHOLD_OPENING_RIGHT_WIDTH,
            "SliderOpeningRightWidthMinValue",
            "SliderOpeningRightWidthMaxValue",
            "SliderOpeningRightWidthValue",
            "IsThresholdOpeningRightVisible"));

        thresholdGrid.Children.Add(sliderStack);

        var buttonGrid = new Grid
        {
            Margin = new Thickness(0, 1, 0, 0),
            Padding = new Thickness(30)
        };
        Grid.SetRow(buttonGrid, 2);
        buttonGrid.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));

        var buttonStack = new StackLayout { VerticalOptions = LayoutOptions.End };

        var nextButton = new Button
        {
            Text = CommonResources.GENERAL_NEXT,
            Style = (Style)FindResource("PrimaryButton")
        };
        nextButton.SetBinding(Button.CommandProperty, "NextCommand");
        buttonStack.Children.Add(nextButton);

        var abortButton = new Button
        {
            Text = CommonResources.GENERAL_ABORT,
            Style = (Style)FindResource("SecondaryButton"),
            Margin = new Thickness(0, 10, 0, 0)
        };
        abortButton.SetBinding(Button.CommandProperty, "AbortCommand");
        buttonStack.Children.Add(abortButton);

        buttonGrid.Children.Add(buttonStack);
        thresholdGrid.Children.Add(buttonGrid);

        return thresholdGrid;
    }

    /// <summary>
    /// Creates one width slider. With step 1 and format N0, the value moves in whole units and is
    /// shown without decimals, next to the localized centimetre abbreviation; a bound value of 42
    /// displays as 42. Only the value binding is TwoWay, so dragging writes back to the property at
    /// valuePath. Min, max and visibility use the properties' default binding mode.
    /// </summary>
    private static ConfigurationSlider CreateThresholdSlider(string dataName, string minValuePath, string maxValuePath, string valuePath, string isVisiblePath)
    {
        var slider = new ConfigurationSlider();
        slider.SetValue(ConfigurationSlider.DataNameProperty, dataName);
        slider.SetBinding(ConfigurationSlider.SliderMinValueProperty, minValuePath);
        slider.SetBinding(ConfigurationSlider.SliderMaxValueProperty, maxValuePath);
        slider.SetValue(ConfigurationSlider.SliderStepProperty, 1d);
        slider.SetValue(ConfigurationSlider.SliderDataTypeProperty, CommonResources.GENERAL_CENTIMETERS_SHORT);
        slider.SetValue(ConfigurationSlider.DataStringFormatProperty, "N0");
        slider.SetBinding(ConfigurationSlider.SliderValueProperty, valuePath, BindingMode.TwoWay);
        slider.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
        return slider;
    }

    /// <summary>
    /// Learning state, shown while IsLearningVisible is true. It shows a waiting illustration,
    /// instruction text and an indeterminate progress bar, since no progress value is bound. Its
    /// only action is Abort, bound to AbortCommand.
    /// </summary>
    private Grid CreateLearningView()
    {
        var learningGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            },
            Padding = new Thickness(30)
        };
        Grid.SetRow(learningGrid, 0);
        learningGrid.SetBinding(IsVisibleProperty, "IsLearningVisible");
        learningGrid.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));

        var infoStack = new StackLayout();
        Grid.SetRow(infoStack, 0);
        infoStack.Children.Add(new Image
        {
            Source = ImageSource.FromFile("teach_in_wait"),
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit
        });
        infoStack.Children.Add(new Label
        {
            Text = AppResources.TEACH_IN_MANUAL_LEARNING,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Style = (Style)FindResource("LightTextLabelStyle"),
            Margin = new Thickness(0, 30, 0, 30)
        });

        var progressBar = new ProgressBarCV();
        progressBar.SetValue(ProgressBarCV.IsIndeterminateProperty, true);
        infoStack.Children.Add(progressBar);

        learningGrid.Children.Add(infoStack);

        var buttonStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.End,
            Margin = new Thickness(0, 30, 0, 0)
        };
        Grid.SetRow(buttonStack, 1);

        var abortButton = new Button
        {
            Text = CommonResources.GENERAL_ABORT,
            VerticalOptions = LayoutOptions.End,
            Style = (Style)FindResource("SecondaryButton"),
            Margin = new Thickness(0, 30, 0, 0)
        };
        abortButton.SetBinding(Button.CommandProperty, "AbortCommand");
        buttonStack.Children.Add(abortButton);

        learningGrid.Children.Add(buttonStack);
        return learningGrid;
    }

    /// <summary>
    /// Error state. The star row 0 holds an illustration, a bound 36-wide icon, a title and the
    /// error text. The auto row 1 holds two button stacks that share the same cell.
    /// </summary>
    private Grid CreateErrorView()
    {
        var errorGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            },
            Padding = new Thickness(30)
        };
        Grid.SetRow(errorGrid, 0);
        errorGrid.SetBinding(IsVisibleProperty, "IsErrorVisible");
        errorGrid.SetValue(BackgroundProperty, FindResource("SecondaryBackground"));

        var infoStack = new StackLayout { Margin = new Thickness(0, 0, 0, 30) };
        Grid.SetRow(infoStack, 0);

        infoStack.Children.Add(new Image
        {
            Source = ImageSource.FromFile("teach_in_error"),
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit
        });

        var errorIcon = new Image
        {
            WidthRequest = 36,
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 10, 0, 0)
        };
        errorIcon.SetBinding(Image.SourceProperty, "ErrorIcon");
        infoStack.Children.Add(errorIcon);

        var errorTitle = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Style = (Style)FindResource("TitleLabelStyle"),
            FontSize = 20,
            Margin = new Thickness(0, 20, 0, 0)
        };
        errorTitle.SetBinding(Label.TextProperty, "ErrorTitle");
        infoStack.Children.Add(errorTitle);

        var errorText = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Style = (Style)FindResource("LightTextLabelStyle"),
            Margin = new Thickness(0, 20, 0, 0)
        };
        errorText.SetBinding(Label.TextProperty, "ErrorText");
        infoStack.Children.Add(errorText);

        errorGrid.Children.Add(infoStack);

        var errorButtonStack = new StackLayout();
        Grid.SetRow(errorButtonStack, 1);
        // This stack binds to the same flag as the warning stack below, but through
        // InvertedBoolConverter. When IsWarningVisible is false this Retry/Abort pair shows; when
        // it is true the Confirm/Retry pair shows instead.
        errorButtonStack.SetBinding(IsVisibleProperty, "IsWarningVisible", converter: (IValueConverter)FindResource("InvertedBoolConverter"));

        var retryButton = new Button
        {
            Text = CommonResources.GENERAL_RETRY,
            Style = (Style)FindResource("PrimaryButton")
        };
        retryButton.SetBinding(Button.CommandProperty, "ErrorRetryCommand");
        errorButtonStack.Children.Add(retryButton);

        var abortButton = new Button
        {
            Text = CommonResources.GENERAL_ABORT,
            Margin = new Thickness(0, 10, 0, 0),
            Style = (Style)FindResource("SecondaryButton")
        };
        abortButton.SetBinding(Button.CommandProperty, "ErrorAbortCommand");
        errorButtonStack.Children.Add(abortButton);

        errorGrid.Children.Add(errorButtonStack);

        var warningButtonStack = new StackLayout();
        Grid.SetRow(warningButtonStack, 1);
        warningButtonStack.SetBinding(IsVisibleProperty, "IsWarningVisible");

        var confirmButton = new Button
        {
            Text = CommonResources.GENERAL_CONFIRM,
            Style = (Style)FindResource("PrimaryButton")
        };
        confirmButton.SetBinding(Button.CommandProperty, "WarningConfirmCommand");
        warningButtonStack.Children.Add(confirmButton);

        var warningRetryButton = new Button
        {
            Text = CommonResources.GENERAL_RETRY,
            Margin = new Thickness(0, 10, 0, 0),
            Style = (Style)FindResource("SecondaryButton")
        };
        // The warning's Retry reuses ErrorRetryCommand, so both stacks trigger the same retry
        // action.
        warningRetryButton.SetBinding(Button.CommandProperty, "ErrorRetryCommand");
        warningButtonStack.Children.Add(warningRetryButton);

        errorGrid.Children.Add(warningButtonStack);

        return errorGrid;
    }

    /// <summary>
    /// Searches this page's own Resources first, then falls back to the application dictionary's
    /// indexer. That indexer throws KeyNotFoundException for a key defined in neither place, so a
    /// mistyped style key fails while the page is being built instead of yielding null.
    /// </summary>
    private object FindResource(string key)
    {
        return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
    }

    #endregion
}
