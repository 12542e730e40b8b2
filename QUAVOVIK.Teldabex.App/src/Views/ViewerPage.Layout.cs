/*
 * Builds the viewer screen in code: a navigation bar, a red service-mode banner bound to
 * ServiceModeVisible, and a content area. The content area holds a busy indicator, a
 * pull-to-refresh scroll view with radar opening, threshold and side-screen sections, and a sticky
 * Apply button bound to ApplyCommand. Section sliders bind min, max and value by path, and all of
 * them report changes to one shared handler. Resources come only from the application dictionary.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Ecosystem.Common;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using QUAVOVIK.Teldabex.App.Models;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views
{
    public partial class ViewerPage : ContentView
    {
        private RadBusyIndicator busyIndicator;
        private RefreshView Refresher;
        private ScrollView MainScrollView;
        private StackLayout OpeningSection;
        private RadComboBox RadarFieldShapeComboBox;
        private StackLayout ThresholdSection;
        private StickyButton ApplyStickyButton;

        /// <summary>
        /// MemberNotNull tells nullable analysis that all seven fields are set when this returns,
        /// so each must still be created here after any change. Loaded, Refreshing, Scrolled and
        /// each slider's ValueChangedEvent are subscribed here. An empty spacer fills the last,
        /// star-sized row of the sections grid.
        /// </summary>
        [MemberNotNull(nameof(busyIndicator), nameof(Refresher), nameof(MainScrollView), nameof(OpeningSection), nameof(RadarFieldShapeComboBox), nameof(ThresholdSection), nameof(ApplyStickyButton))]
        private void InitializeComponent()
        {
            SetResource(this, VisualElement.BackgroundProperty, "PrimaryBackground");
            Loaded += ViewerPage_OnLoaded;

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)
                }
            };

            var navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.SetValue(NavigationBar.TextProperty, AppResources.TITLE_VIEWER);
            navigationBar.SetValue(NavigationBar.IsPreviousIconVisibleProperty, false);
            rootGrid.Children.Add(navigationBar);

            var serviceModeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Background = Brush.Red,
                HeightRequest = 45
            };
            Grid.SetRow(serviceModeGrid, 1);
            serviceModeGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ServiceModeVisible"));

            var serviceModeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(26, 13, 26, 13),
                HorizontalOptions = LayoutOptions.Center
            };
            serviceModeStack.Children.Add(new Image
            {
                Source = ImageSource.FromFile("warning"),
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(0, 0, 10, 0)
            });
            serviceModeStack.Children.Add(new Label
            {
                Text = AppResources.SERVICE_MODE_ACTIVATED_MESSAGE,
                TextColor = Colors.White,
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.End
            });
            serviceModeGrid.Children.Add(serviceModeStack);
            rootGrid.Children.Add(serviceModeGrid);

            var contentStack = new StackLayout { Margin = new Thickness(0, 1, 0, 0) };
            Grid.SetRow(contentStack, 2);

            var busyIndicatorStack = new StackLayout();
            SetResource(busyIndicatorStack, VisualElement.BackgroundProperty, "SecondaryBackground");
            Grid.SetRow(busyIndicatorStack, 0);

            busyIndicator = new RadBusyIndicator();
            SetResource(busyIndicator, VisualElement.StyleProperty, "BusyIndicatorLoadingStyle");
            busyIndicator.SetValue(RadBusyIndicator.AnimationTypeProperty, AnimationType.Animation8);
            busyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding("Initializing"));
            busyIndicatorStack.Children.Add(busyIndicator);
            contentStack.Children.Add(busyIndicatorStack);

            Refresher = new RefreshView();
            Refresher.Refreshing += Refresher_OnRefreshing;

            MainScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            MainScrollView.Scrolled += MainScrollView_OnScrolled;

            var contentBusyIndicator = new RadBusyIndicator();
            SetResource(contentBusyIndicator, VisualElement.StyleProperty, "BusyIndicatorLoadingStyle");
            contentBusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding("Initializing"));

            var sectionsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)
                }
            };

            OpeningSection = new StackLayout();
            OpeningSection.Children.Add(CreateSectionHeader("radar_opening_icon", AppResources.SETTINGS_RADAR_OPENING));

            var openingSettings = new StackLayout();
            SetResource(openingSettings, VisualElement.BackgroundProperty, "SecondaryBackground");

            var fieldShapeStack = new StackLayout { Margin = new Thickness(30) };
            var fieldShapeLabel = new Label
            {
                Text = AppResources.VIEWER_RADAR_FIELD_SHAPE,
                VerticalOptions = LayoutOptions.Center
            };
            SetResource(fieldShapeLabel, VisualElement.StyleProperty, "LabelTextStyle");
            fieldShapeStack.Children.Add(fieldShapeLabel);

            RadarFieldShapeComboBox = new RadComboBox();
            RadarFieldShapeComboBox.SetBinding(RadComboBox.ItemsSourceProperty, new Binding("AvailableRadarFieldShapes"));
            RadarFieldShapeComboBox.SetValue(RadComboBox.DisplayMemberPathProperty, "Name");
            RadarFieldShapeComboBox.SetBinding(RadComboBox.SelectedItemProperty, new Binding("SelectedRadarFieldShape"));
            RadarFieldShapeComboBox.SetValue(RadComboBox.SelectionModeProperty, ComboBoxSelectionMode.Single);
            RadarFieldShapeComboBox.SetValue(RadComboBox.IsClearButtonVisibleProperty, false);
            SetResource(RadarFieldShapeComboBox, RadBorder.BorderColorProperty, "GreyLighterColor");
            RadarFieldShapeComboBox.SetValue(RadBorder.BorderThicknessProperty, new Thickness(1.5));
            RadarFieldShapeComboBox.SetValue(RadBorder.CornerRadiusProperty, new Thickness(8));
            RadarFieldShapeComboBox.Margin = new Thickness(0, 5, 0, 0);
            SetResource(RadarFieldShapeComboBox, RadComboBox.ItemTemplateProperty, "ListPickerItemTemplate");
            SetResource(RadarFieldShapeComboBox, RadComboBox.SelectionBoxTemplateProperty, "ListPickerSelectionBoxTemplate");
            SetResource(RadarFieldShapeComboBox, RadComboBox.SelectedItemTemplateProperty, "ListPickerSelectedItemTemplate");
            SetResource(RadarFieldShapeComboBox, VisualElement.StyleProperty, "ComboBoxStyle");
            fieldShapeStack.Children.Add(RadarFieldShapeComboBox);
            openingSettings.Children.Add(fieldShapeStack);

            openingSettings.Children.Add(CreateSeparator());
            openingSettings.Children.Add(CreateConfigurationSlider(AppResources.VIEWER_RADAR_FIELD_SIZE, "OpeningFieldSizeMinSliderValue", "OpeningFieldSizeMaxSliderValue", "OpeningFieldSizeSliderValue", false));
            OpeningSection.Children.Add(openingSettings);
            sectionsGrid.Children.Add(OpeningSection);

            ThresholdSection = new StackLayout();
            Grid.SetRow(ThresholdSection, 1);
            ThresholdSection.Children.Add(CreateSectionHeader("threshold_safety_icon", AppResources.SETTINGS_THRESHOLD_SAFETY));

            var thresholdSettings = new StackLayout();
            SetResource(thresholdSettings, VisualElement.BackgroundProperty, "SecondaryBackground");
            thresholdSettings.Children.Add(CreateConfigurationSlider(AppResources.VIEWER_LEFT_WIDTH, "LeftWidthMinSliderValue", "LeftWidthMaxSliderValue", "LeftWidthSliderValue", true));
            thresholdSettings.Children.Add(CreateSeparator());
            thresholdSettings.Children.Add(CreateConfigurationSlider(AppResources.VIEWER_RIGHT_WIDTH, "RightWidthMinSliderValue", "RightWidthMaxSliderValue", "RightWidthSliderValue", true));
            ThresholdSection.Children.Add(thresholdSettings);
            sectionsGrid.Children.Add(ThresholdSection);

            var sideScreenSection = new StackLayout();
            Grid.SetRow(sideScreenSection, 2);
            var sideScreenVisibility = new MultiBinding { Converter = FindResource("AndConverter") as IMultiValueConverter };
            sideScreenVisibility.Bindings.Add(new Binding("IsSideScreenConfigVisible"));
            sideScreenSection.SetBinding(VisualElement.IsVisibleProperty, sideScreenVisibility);
            sideScreenSection.Children.Add(CreateSectionHeader("sidescreen_safety_icon", AppResources.SETTINGS_SIDESCREEN_SAFETY));

            var sideScreenSettings = new StackLayout();
            SetResource(sideScreenSettings, VisualElement.BackgroundProperty, "SecondaryBackground");
            sideScreenSettings.Children.Add(CreateConfigurationSlider(AppResources.VIEWER_LEFT_START_WIDTH, "LeftStartWidthMinSliderValue", "LeftStartWidthMaxSliderValue", "LeftStartWidthSliderValue", true));
            sideScreenSettings.Children.Add(CreateSeparator());
            var leftEndSlider = CreateConfigurationSlider(AppResources.VIEWER_LEFT_END_WIDTH, "LeftEndWidthMinSliderValue", "LeftEndWidthMaxSliderValue", "LeftEndWidthSliderValue", true);
            leftEndSlider.Margin = new Thickness(0, 1, 0, 0);
            sideScreenSettings.Children.Add(leftEndSlider);
            sideScreenSettings.Children.Add(CreateSeparator());
            sideScreenSettings.Children.Add(CreateConfigurationSlider(AppResources.VIEWER_RIGHT_START_WIDTH, "RightStartWidthMinSliderValue", "RightStartWidthMaxSliderValue", "RightStartWidthSliderValue", true));
            sideScreenSettings.Children.Add(CreateSeparator());
            var rightEndSlider = CreateConfigurationSlider(AppResources.VIEWER_RIGHT_END_WIDTH, "RightEndWidthMinSliderValue", "RightEndWidthMaxSliderValue", "RightEndWidthSliderValue", true);
            rightEndSlider.Margin = new Thickness(0, 1, 0, 0);
            sideScreenSettings.Children.Add(rightEndSlider);
            sideScreenSection.Children.Add(sideScreenSettings);
            sectionsGrid.Children.Add(sideScreenSection);

            var bottomSpacer = new StackLayout();
            Grid.SetRow(bottomSpacer, 3);
            sectionsGrid.Children.Add(bottomSpacer);

            contentBusyIndicator.SetValue(RadBusyIndicator.ContentProperty, sectionsGrid);
            MainScrollView.Content = contentBusyIndicator;
            Refresher.Content = MainScrollView;
            contentStack.Children.Add(Refresher);

            ApplyStickyButton = new StickyButton();
            SetResource(ApplyStickyButton, VisualElement.BackgroundProperty, "SecondaryBackgroundColor");
            SetResource(ApplyStickyButton, StickyButton.PrimaryButtonStyleProperty, "PrimaryButton");
            ApplyStickyButton.SetBinding(StickyButton.CommandProperty, new Binding("ApplyCommand"));
            ApplyStickyButton.SetValue(StickyButton.TextProperty, CommonResources.GENERAL_APPLY);
            contentStack.Children.Add(ApplyStickyButton);

            rootGrid.Children.Add(contentStack);
            Content = rootGrid;
        }

        private static StackLayout CreateSectionHeader(string iconFile, string title)
        {
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(30, 30, 30, 10)
            };
            header.Children.Add(new Image
            {
                Source = ImageSource.FromFile(iconFile),
                WidthRequest = 24,
                Aspect = Aspect.AspectFit
            });

            var titleLabel = new Label { Text = title };
            SetResource(titleLabel, VisualElement.StyleProperty, "LabelTextStyle");
            titleLabel.Margin = new Thickness(5, 0, 0, 0);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            header.Children.Add(titleLabel);

            return header;
        }

        private static BoxView CreateSeparator()
        {
            var separator = new BoxView();
            SetResource(separator, VisualElement.StyleProperty, "SeparatorStyle");
            return separator;
        }

        /// <summary>
        /// bindDataType decides whether the unit text is bound to the view model's SliderDataType.
        /// The opening field-size slider passes false and gets no unit; the width sliders pass
        /// true.
        /// </summary>
        private ConfigurationSlider CreateConfigurationSlider(string dataName, string minValuePath, string maxValuePath, string valuePath, bool bindDataType)
        {
            var slider = new ConfigurationSlider();
            slider.SetValue(ConfigurationSlider.DataNameProperty, dataName);
            slider.SetBinding(ConfigurationSlider.SliderMinValueProperty, new Binding(minValuePath));
            slider.SetBinding(ConfigurationSlider.SliderMaxValueProperty, new Binding(maxValuePath));
            if (bindDataType)
                slider.SetBinding(ConfigurationSlider.SliderDataTypeProperty, new Binding("SliderDataType"));
            slider.SetValue(ConfigurationSlider.DataStringFormatProperty, "N0");
            slider.SetValue(ConfigurationSlider.SliderStepProperty, 1d);
            slider.SetBinding(ConfigurationSlider.SliderValueProperty, new Binding(valuePath, BindingMode.TwoWay));
            SetResource(slider, VisualElement.BackgroundProperty, "SecondaryBackground");
            slider.ValueChangedEvent += ConfigurationSlider_OnValueChangedEvent;
            return slider;
        }

        /// <summary>
        /// Returns null when there is no current application or the key is missing, and SetResource
        /// then writes that null into the target property.
        /// </summary>
        private static object? FindResource(string key)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
                return value;
            return null;
        }

        private static void SetResource(BindableObject target, BindableProperty property, string key)
        {
            target.SetValue(property, FindResource(key));
        }

        /// <summary>
        /// Places the sticky button 100 units above this view's bottom edge. With Height 800 and a
        /// button 60 high, y = 800 − 60 − 100 = 640. A size of −1 by −1 lets AbsoluteLayout size
        /// the button to its own measure.
        /// </summary>
        private void SetApplyStickyButtonPosition()
        {
            double x = 0;
            double y = this.Height - ApplyStickyButton.Height - 100;
            var rect = new Rect(new Point(x, y), new Size(-1, -1));
            AbsoluteLayout.SetLayoutBounds(ApplyStickyButton, rect);
        }

        /// <summary>
        /// Disables the scroll view while the combo box is pressed; the touch-up handler below
        /// re-enables it, so the two must fire as a pair.
        /// </summary>
        private void RadarFieldShapeComboBox_OnTouchDown(object? sender, EventArgs e)
        {
            MainScrollView.IsEnabled = false;
        }

        private void RadarFieldShapeComboBox_OnTouchUp(object? sender, EventArgs e)
        {
            MainScrollView.IsEnabled = true;
        }

    }
}
