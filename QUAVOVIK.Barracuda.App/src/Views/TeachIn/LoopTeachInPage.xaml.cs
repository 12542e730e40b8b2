/*
 * Builds the loop teach-in screen in code: a navigation bar, a loop viewer that swaps with an
 * animated image, and a scrollable process area whose sections each show or hide through a bound
 * flag. Each loop detail view feeds the viewer its loop colour and, combined with a view-model
 * flag by the AND converter, whether that loop is drawn. The handlers cast BindingContext to
 * LoopTeachInViewModel, so that view model must be set first.
 */
using System.Diagnostics;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Telerik.Maui;
using CommunityToolkit.Maui.Converters;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Barracuda.App.Helpers;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.Barracuda.App.Views.Components;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer;
using QUAVOVIK.Barracuda.App.Views.Viewer;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn
{
    public partial class LoopTeachInPage : ContentPage
    {
        #region PROPERTIES

        private LoopTeachInPage LoopTeachInPageName = null!;
        private MultiLoopViewer MultiLoopViewer = null!;
        private ScrollView MainScrollView = null!;
        private ViewerPageLoopDetailsView Loop1DetailsView = null!;
        private ViewerPageLoopDetailsView Loop2DetailsView = null!;
        private ViewerPageLoopDetailsView Loop3DetailsView = null!;
        private StackLayout LoopSelectionErrorStackLayout = null!;
        private Telerik.Maui.Controls.RadCollectionView LoopTypeSelectionLV = null!;

        #endregion

        #region CONSTRUCTORS

        public LoopTeachInPage() : base()
        {
            InitializeComponent();
        }

        #endregion

        #region METHODS

        /// <summary>
        /// The page's Resources are replaced by a dictionary holding only the two converters, so
        /// every style key is found through the application-level fallback in FindStaticResource.
        /// </summary>
        private void InitializeComponent()
        {
            InvertedBoolConverter invertedBoolConverter = new InvertedBoolConverter();
            AndConverter andConverter = new AndConverter();

            this.LoopTeachInPageName = this;
            this.Resources = new ResourceDictionary
            {
                { "InvertedBoolConverter", invertedBoolConverter },
                { "AndConverter", andConverter }
            };
            this.Title = "LoopTeachInPage";
            this.SetValue(BackgroundProperty, this.FindStaticResource("PrimaryBackground"));
            this.Loaded += this.LoopTeachInPage_OnLoaded;

            Grid rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Navigation bar
            NavigationBar navigationBar = new NavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.SetBinding(NavigationBar.TextProperty, new Binding("TitleText"));
            navigationBar.SetValue(NavigationBar.IsPreviousIconVisibleProperty, false);
            navigationBar.SetBinding(NavigationBar.IconProperty, new Binding("TitleIcon"));
            rootGrid.Children.Add(navigationBar);

            // Viewer and animation area
            this.Loop1DetailsView = new ViewerPageLoopDetailsView();
            this.Loop2DetailsView = new ViewerPageLoopDetailsView();
            this.Loop3DetailsView = new ViewerPageLoopDetailsView();

            StackLayout viewerStackLayout = new StackLayout();
            Grid.SetRow(viewerStackLayout, 1);

            Grid viewerGrid = new Grid
            {
                Margin = new Thickness(0, 1, 0, 2),
                HorizontalOptions = LayoutOptions.Fill
            };
            viewerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGifVisible", converter: invertedBoolConverter));
            viewerGrid.SetValue(VisualElement.BackgroundProperty, this.FindStaticResource("SecondaryBackground"));

            this.MultiLoopViewer = new MultiLoopViewer();
            this.MultiLoopViewer.SetValue(MultiLoopViewer.OriginProperty, SourcePage.LoopTeachIn);
            this.MultiLoopViewer.SetValue(MultiLoopViewer.AutomaticBoomReferenceProperty, true);
            this.MultiLoopViewer.SetValue(MultiLoopViewer.AutomaticYawAngleProperty, true);
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.Loop1ColorProperty, new Binding("BindingContext.DetectionTypeLoopColor", source: this.Loop1DetailsView));
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.Loop2ColorProperty, new Binding("BindingContext.DetectionTypeLoopColor", source: this.Loop2DetailsView));
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.Loop3ColorProperty, new Binding("BindingContext.DetectionTypeLoopColor", source: this.Loop3DetailsView));
            this.MultiLoopViewer.SetValue(MultiLoopViewer.ShowRealTimeTargetsSettingsProperty, false);
            this.MultiLoopViewer.DrawInactiveLoop = false;
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop1Property, new MultiBinding
            {
                Converter = andConverter,
                Bindings =
                {
                    new Binding("Loop1VisibleInViewer"),
                    new Binding("ShowLoop", source: this.Loop1DetailsView)
                }
            });
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop2Property, new MultiBinding
            {
                Converter = andConverter,
                Bindings =
                {
                    new Binding("Loop2VisibleInViewer"),
                    new Binding("ShowLoop", source: this.Loop2DetailsView)
                }
            });
            this.MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop3Property, new MultiBinding
            {
                Converter = andConverter,
                Bindings =
                {
                    new Binding("Loop3VisibleInViewer"),
                    new Binding("ShowLoop", source: this.Loop3DetailsView)
                }
            });
            viewerGrid.Children.Add(this.MultiLoopViewer);
            viewerStackLayout.Children.Add(viewerGrid);

            StackLayout gifStackLayout = new StackLayout();
            gifStackLayout.SetValue(VisualElement.BackgroundProperty, this.FindStaticResource("SecondaryBackground"));
            gifStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGifVisible"));

            Image gifImage = new Image
            {
                IsAnimationPlaying = true,
                HeightRequest = 220,
                WidthRequest = 220,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 40, 0, 0)
            };
            gifImage.SetBinding(Image.SourceProperty, new Binding("GifSourceName"));
            gifStackLayout.Children.Add(gifImage);
            viewerStackLayout.Children.Add(gifStackLayout);
            rootGrid.Children.Add(viewerStackLayout);

            // Process area
            Grid processGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(processGrid, 2);
            processGrid.SetValue(VisualElement.BackgroundProperty, this.FindStaticResource("SecondaryBackground"));

            StackLayout scrollStackLayout = new StackLayout();
            Grid.SetRow(scrollStackLayout, 0);

            StackLayout contentStackLayout = new StackLayout();

            // Loop selection
            StackLayout loopSelectionStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            loopSelectionStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoopSelectionVisible"));

            Label loopSelectionLabel = new Label
            {
                Text = AppResources.LOOP_TEACH_IN_LOOP_SELECTION,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 25, 30, 25)
            };
            loopSelectionLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("LightTextLabelStyle"));
            loopSelectionStackLayout.Children.Add(loopSelectionLabel);

            BoxView loopSelectionSeparator = new BoxView();
            loopSelectionSeparator.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SeparatorStyle"));
            loopSelectionStackLayout.Children.Add(loopSelectionSeparator);

            StackLayout loopDetailsStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill
            };
            loopDetailsStackLayout.Children.Add(this.Loop1DetailsView);
            BoxView loop1Separator = new BoxView();
            loop1Separator.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SeparatorStyle"));
            loopDetailsStackLayout.Children.Add(loop1Separator);
            loopDetailsStackLayout.Children.Add(this.Loop2DetailsView);
            BoxView loop2Separator = new BoxView();
            loop2Separator.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SeparatorStyle"));
            loopDetailsStackLayout.Children.Add(loop2Separator);
            loopDetailsStackLayout.Children.Add(this.Loop3DetailsView);
            BoxView loop3Separator = new BoxView();
            loop3Separator.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SeparatorStyle"));
            loopDetailsStackLayout.Children.Add(loop3Separator);
            loopSelectionStackLayout.Children.Add(loopDetailsStackLayout);

            Button finishButton = new Button
            {
                Text = CommonResources.GENERAL_FINISH,
                Margin = new Thickness(30, 30, 30, 30)
            };
            finishButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("PrimaryButton"));
            finishButton.SetBinding(Button.CommandProperty, new Binding("FinishCommand"));
            loopSelectionStackLayout.Children.Add(finishButton);
            contentStackLayout.Children.Add(loopSelectionStackLayout);

            // Loop loading error
            this.LoopSelectionErrorStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(30, 0, 30, 0),
                IsVisible = false
            };

            Image loadErrorImage = new Image
            {
                Source = ImageSource.FromFile("warning_load_data_icon"),
                HeightRequest = 50,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 25, 0, 0)
            };
            this.LoopSelectionErrorStackLayout.Children.Add(loadErrorImage);

            Label loadErrorLabel = new Label
            {
                Text = CommonResources.GENERAL_CANNOT_LOAD_DATA,
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 24
            };
            loadErrorLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("TitleLabelStyle"));
            this.LoopSelectionErrorStackLayout.Children.Add(loadErrorLabel);

            Button retryButton = new Button
            {
                Text = CommonResources.GENERAL_RETRY,
                Margin = new Thickness(0, 36, 0, 0)
            };
            retryButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("PrimaryButton"));
            retryButton.Clicked += this.RetryLoadLoops_OnClicked;
            this.LoopSelectionErrorStackLayout.Children.Add(retryButton);
            contentStackLayout.Children.Add(this.LoopSelectionErrorStackLayout);

            // Loop configuration type selection
            StackLayout loopTypeStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            loopTypeStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoopConfigurationTypeSelectionVisible"));

            Label loopTypeLabel = new Label
            {
                Text = AppResources.LOOP_TEACH_IN_LOOP_TYPE_SELECTION,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 25, 30, 25)
            };
            loopTypeLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("LightTextLabelStyle"));
            loopTypeStackLayout.Children.Add(loopTypeLabel);

            BoxView loopTypeSeparator = new BoxView();
            loopTypeSeparator.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SeparatorStyle"));
            loopTypeStackLayout.Children.Add(loopTypeSeparator);

            this.LoopTypeSelectionLV = new Telerik.Maui.Controls.RadCollectionView();
            this.LoopTypeSelectionLV.SetBinding(Telerik.Maui.Controls.RadCollectionView.ItemsSourceProperty, new Binding("LoopConfigurationTypeDataSource"));
            this.LoopTypeSelectionLV.SetValue(VisualElement.BackgroundColorProperty, this.FindStaticResource("SecondaryBackgroundColor"));
            this.LoopTypeSelectionLV.SetValue(Telerik.Maui.Controls.RadCollectionView.ItemViewStyleProperty, this.FindStaticResource("SettingsCollectionListItemStyle"));
            this.LoopTypeSelectionLV.SetValue(Telerik.Maui.Controls.RadCollectionView.ItemTemplateProperty, this.FindStaticResource("LoopTeachinCollectionListItemTemplate"));
            this.LoopTypeSelectionLV.ItemTapped += this.LoopTypeSelectionLV_ItemTapped;
            loopTypeStackLayout.Children.Add(this.LoopTypeSelectionLV);

            Button loopTypeAbortButton = new Button
            {
                Text = CommonResources.GENERAL_ABORT,
                Margin = new Thickness(30, 30, 30, 30)
            };
            loopTypeAbortButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("PrimaryButton"));
            loopTypeAbortButton.SetBinding(Button.CommandProperty, new Binding("AbortCommand"));
            loopTypeStackLayout.Children.Add(loopTypeAbortButton);
            contentStackLayout.Children.Add(loopTypeStackLayout);

            // Loop process
            StackLayout loopProcessStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            loopProcessStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoopProcessVisible"));

            Label loopBeforeInPositionLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 35, 30, 0)
            };
            loopBeforeInPositionLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("LightTextLabelStyle"));
            loopBeforeInPositionLabel.SetBinding(Label.TextProperty, new Binding("LoopBeforeInPositionText"));
            loopProcessStackLayout.Children.Add(loopBeforeInPositionLabel);

            Button inPositionButton = new Button
            {
                Text = AppResources.TEACH_IN_IN_POSITION,
                Margin = new Thickness(30, 30, 30, 0)
            };
            inPositionButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("PrimaryButton"));
            inPositionButton.SetBinding(Button.CommandProperty, new Binding("LoopProcessInPositionCommand"));
            loopProcessStackLayout.Children.Add(inPositionButton);

            Button loopProcessAbortButton = new Button
            {
                Text = CommonResources.GENERAL_ABORT,
                Margin = new Thickness(30, 15, 30, 0)
            };
            loopProcessAbortButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SecondaryButton"));
            loopProcessAbortButton.SetBinding(Button.CommandProperty, new Binding("LoopProcessAbortCommand"));
            loopProcessStackLayout.Children.Add(loopProcessAbortButton);
            contentStackLayout.Children.Add(loopProcessStackLayout);

            // Loop process in progress
            StackLayout inProgressStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            inProgressStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LoopProcessInProgressVisible"));

            Label inProgressLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 50, 30, 0)
            };
            inProgressLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("LightTextLabelStyle"));
            inProgressLabel.SetBinding(Label.TextProperty, new Binding("LoopProcessInProgressText"));
            inProgressStackLayout.Children.Add(inProgressLabel);

            ProgressBarCV progressBar = new ProgressBarCV();
            progressBar.SetBinding(ProgressBarCV.IsIndeterminateProperty, new Binding("ProgressBarIsIndeterminate"));
            inProgressStackLayout.Children.Add(progressBar);

            Image checkMarkImage = new Image
            {
                Source = ImageSource.FromFile("check_mark"),
                HeightRequest = 75,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 25, 0, 0)
            };
            checkMarkImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("SuccessCheckMarkVisible"));
            inProgressStackLayout.Children.Add(checkMarkImage);
            contentStackLayout.Children.Add(inProgressStackLayout);

            // Teach-in error
            StackLayout teachInErrorStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            teachInErrorStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTeachInErrorVisible"));

            Image warningImage = new Image
            {
                Source = ImageSource.FromFile("warning_icon.png"),
                HeightRequest = 50,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 25, 0, 0)
            };
            teachInErrorStackLayout.Children.Add(warningImage);

            Label teachInErrorLabel = new Label
            {
                Text = AppResources.TEACH_IN_ERROR_GLOBAL,
                Margin = new Thickness(30, 15, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 28
            };
            teachInErrorLabel.SetValue(VisualElement.StyleProperty, this.FindStaticResource("TitleLabelStyle"));
            teachInErrorStackLayout.Children.Add(teachInErrorLabel);

            Button restartButton = new Button
            {
                Text = CommonResources.GENERAL_RESTART,
                Margin = new Thickness(30, 36, 30, 0)
            };
            restartButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("PrimaryButton"));
            restartButton.SetBinding(Button.CommandProperty, new Binding("TeachInRestartCommand"));
            teachInErrorStackLayout.Children.Add(restartButton);

            Button teachInErrorAbortButton = new Button
            {
                Text = CommonResources.GENERAL_ABORT,
                Margin = new Thickness(30, 15, 30, 0)
            };
            teachInErrorAbortButton.SetValue(VisualElement.StyleProperty, this.FindStaticResource("SecondaryButton"));
            teachInErrorAbortButton.SetBinding(Button.CommandProperty, new Binding("AbortCommand"));
            teachInErrorStackLayout.Children.Add(teachInErrorAbortButton);
            contentStackLayout.Children.Add(teachInErrorStackLayout);

            this.MainScrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentStackLayout
            };
            scrollStackLayout.Children.Add(this.MainScrollView);
            processGrid.Children.Add(scrollStackLayout);
            rootGrid.Children.Add(processGrid);

            this.Content = rootGrid;
        }

        /// <summary>
        /// Checks the page's resources first, then the application's; a key found in neither
        /// returns null, which is then set as the property value.
        /// </summary>
        private object? FindStaticResource(string key)
        {
            if (this.Resources.TryGetValue(key, out object? value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }

        /// <summary>
        /// Hands back the view model's fetch task so the caller can await the reload.
        /// </summary>
        public Task RefreshLoops()
        {
            return ((LoopTeachInViewModel)this.BindingContext).FetchApplicationLoopInformation();
        }

        public void LoopTeachInPage_OnLoaded(object? sender, EventArgs e) //Called by OnLoaded event.
        {
            ((LoopTeachInViewModel)this.BindingContext).IsPageLoaded = true;
        }

        /// <summary>
        /// An item that is not a LoopConfigurationTypeListItem fails the cast and reaches the
        /// catch, which logs when no debugger is attached and breaks otherwise.
        /// </summary>
        public void LoopTypeSelectionLV_ItemTapped(object? sender, RadTappedEventArgs<object> e) //Called by OnItemTapped event.
        {
            try
            {
                LoopConfigurationTypeListItem selectedItem = (LoopConfigurationTypeListItem)e.Item;

                ((LoopTeachInViewModel)this.BindingContext).LoopConfigurationTypeSelected(selectedItem);
            }
            catch (Exception excp)
            {
                if (!Debugger.IsAttached)
                    this.Handler?.MauiContext?.Services.GetService<MetroLog.ILogger>()?.Log(MetroLog.LogLevel.Error, excp.Message, excp.StackTrace);
                else
                    Debugger.Break();
            }
        }

        public void RetryLoadLoops_OnClicked(object? sender, EventArgs e)
        {
            ((LoopTeachInViewModel)this.BindingContext).OnRetryLoadLoops();
        }

        #endregion
    }
}
