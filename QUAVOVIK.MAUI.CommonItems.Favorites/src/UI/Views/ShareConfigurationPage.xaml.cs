/*
 * Lets the user type one or more email addresses and share the favorite passed in through
 * navigation with them. AddEmailLine builds each address row and registers its Entry in entryList.
 * On submit, each entry's Completed validation is forced in turn, and the shared _isValidMail flag
 * is read after each one. If all addresses pass, a SharingFavorite goes to the favorite manager
 * and the action is recorded for analytics when online. A popup then lists addresses that got no
 * sharing id, or a success snackbar shows and the page navigates back. The Loaded handler sends
 * the user back at once when there is no internet.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views.Popups;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;
using QUAVOVIK.MAUI.CommonItems.Favorites.Handlers;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

[QueryProperty(nameof(FavoriteToShare), "FavoriteToShare")]
public partial class ShareConfigurationPage
{
    /// <summary>
    /// Filled from the "FavoriteToShare" navigation query parameter through the QueryProperty
    /// attribute; only its Id is sent when sharing.
    /// </summary>
    public QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite.Favorite? FavoriteToShare { get; set; }
    private readonly IEcosystemFavoriteManager _ecosystemFavoriteManager;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    /// <summary>
    /// Holds entries in the order their rows were added; the delete tap removes an entry here so
    /// that submit checks only rows still on screen.
    /// </summary>
    private List<Entry> entryList;
    /// <summary>
    /// Holds the validity of whichever entry last raised Completed, not of all entries; submit
    /// reads it right after triggering each entry.
    /// </summary>
    private bool _isValidMail;
    /// <summary>
    /// Set while a submit is running so that repeated button taps return at once; it is cleared on
    /// every path out of the handler.
    /// </summary>
    private bool _isProcessing;
    
    public ShareConfigurationPage()
    {
        InitializeComponent();
        _ecosystemFavoriteManager = DependencyResolver.Resolve<IEcosystemFavoriteManager>();
        _ecosystemDataCollector = DependencyResolver.Resolve<IEcosystemDataCollector>();
        entryList = [];
        _isProcessing = false;
        // The first row gets no delete icon, so the page always keeps at least one address line.
        AddEmailLine(false);
    }
    
    /// <summary>
    /// Puts the bordered entry in column 0 and the optional delete icon in column 1, then adds the
    /// error label below the grid as a separate child of EntriesStackLayout.
    /// </summary>
    private void AddEmailLine(bool canDelete = true)
    {
        #region Emails

        var lineGrid = new Grid
        {
            ColumnDefinitions =
            [
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            ],
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(0, 10, 0, 0)
        };

        var newEntry = new Entry()
        {
            Placeholder = CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER,
            VerticalOptions = LayoutOptions.Center,
            Keyboard = Keyboard.Email
        };
        
        var errorLabel = new Label()
        {
            Text = CommonResources.VALIDATION_INCORRECT_FORMAT,
            TextColor = Brush.Red.Color,
            IsVisible = false,
            Margin = new Thickness(0, 5, 0, 0)
        };
        
        // Runs when the user finishes editing and also when Button_OnClicked calls SendCompleted,
        // so the same check serves both paths.
        newEntry.Completed += (sender, args) =>
        {
            var isValid = StringHandler.IsValidEmail(newEntry.Text);
            _isValidMail = isValid;
            errorLabel.IsVisible = !isValid;
        };
        
        newEntry.TextChanged += (sender, args) =>
        {
            // Only hides the message; _isValidMail keeps its last value until the next Completed.
            errorLabel.IsVisible = false;
        };

        var border = new Border()
        {
            Content = new StackLayout()
            {
                Children =
                {
                    newEntry
                },
                VerticalOptions = LayoutOptions.Center
            },
            Style = Application.Current.Resources["EntryBorderStyle"] as Style
        };

        if (canDelete)
        {
                var deleteIcon = new Image()
                {
                    Source = "fav_remove_icon",
                    Aspect = Aspect.AspectFit
                };

                var deleteIconLayout = new StackLayout
                {
                    BackgroundColor = Colors.Transparent,
                    WidthRequest = 22,
                    HeightRequest = 22,
                    Children =
                    {
                        deleteIcon
                    },
                    Margin = new Thickness(5, 0, 0, 0)
                };

                var deleteTapGesture = new TapGestureRecognizer();
                // The grid and its error label are siblings in EntriesStackLayout, so both must be
                // removed, along with the entry, or a stale label or a hidden entry would remain.
                deleteTapGesture.Tapped += (s, args) =>
                {
                    EntriesStackLayout.Children.Remove(lineGrid);
                    EntriesStackLayout.Children.Remove(errorLabel);
                    entryList.Remove(newEntry);
                };
                deleteIconLayout.GestureRecognizers
                    .Add(deleteTapGesture);

                lineGrid.SetRow(deleteIconLayout, 0);
                lineGrid.SetColumn(deleteIconLayout, 1);
                lineGrid.Children.Add(deleteIconLayout);
            }
        // Registered whether or not the row can be deleted.
        entryList.Add(newEntry);
        lineGrid.SetRow(border, 0);
        lineGrid.SetColumn(border, 0);
        lineGrid.Children.Add(border);
        
        #endregion
        
        EntriesStackLayout.Children.Add(lineGrid);
        EntriesStackLayout.Children.Add(errorLabel);
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        AddEmailLine(true);
        // The scroll is not awaited; it targets the content height measured at the moment it runs.
        ScrollToBottom();
    }
    
    private async void ScrollToBottom()
    {
        await MainScrollView.ScrollToAsync(0, MainScrollView.Content.Height, true);
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        var emails = new List<string>();
        
        if (_isProcessing)
        {
            return;
        }
        
        _isProcessing = true;
        // SendCompleted raises the entry's Completed handler, which revalidates it and shows its
        // error label. For example, with three entries where the second is invalid, the loop stops
        // at the second and no request is sent.
        foreach (var emailEntry in entryList)
        {
            emailEntry.SendCompleted();

            if (!_isValidMail)
            {
                _isProcessing = false;
                return;
            }
            
            emails.Add(emailEntry.Text);
        }

        var sharingFavorite = new SharingFavorite()
        {
            IdFavorite = FavoriteToShare.Id,
            Emails = emails
        };
        
        CalvinixReportWithData<List<SharingFavoriteResult>> response = await _ecosystemFavoriteManager.ShareFavoriteAsync(sharingFavorite);
        // The share is recorded after the request returns, whatever its status, but only when
        // connectivity is reported.
        if (ConnectivityHandler.IsInternetAvailable())
        {
            _ecosystemDataCollector.Collect("favorite_shared_id", sharingFavorite.IdFavorite, DataCollectingType.Action);
        }

        switch (response.Status)
        {
            case CalvinixReportStatus.Succeeded:
                if (response.Data is not null)
                {
                    // A result without IdSharing counts as failed; its email goes into the popup
                    // and the page stays open so the user can correct the list.
                    var failedSharings = response.Data.Where(x => x.IdSharing is null);
                    if (failedSharings.Any())
                    {
                        await PopupGenerator.Show(new ShareConfigurationReportPopup(CommonResources.FAVORITES_SHARE_FAILED_EMAILS_TITLE, failedSharings.Select(x => x.Email).ToList()));
                        _isProcessing = false;
                        return;
                    }
                }
                
                // Also reached when Succeeded comes back with null Data.
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
                await Shell.Current.GoToAsync("..");
            break;
            // Any status other than Succeeded only shows a failure snackbar and leaves the page
            // open.
            default:
                SnackBarNotifier.Notify(SnackBarType.Failure, CommonResources.GENERAL_OPERATION_FAILED);
            break;
        }

        _isProcessing = false;
    }

    private async void ShareConfigurationPage_OnLoaded(object? sender, EventArgs e)
    {
        // Offline on load: after the warning popup is closed, the page navigates back one level.
        if (!ConnectivityHandler.IsInternetAvailable())
        {
            await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_NO_INTERNET_MESSAGE, EnumAlertLevel.Warning.ToString(), true,
                CommonResources.GENERAL_OK, "", CommonResources.POPUP_NO_INTERNET_TITLE,"fav_no_internet_icon"));

            await Shell.Current.GoToAsync("..");
        }
    }
}
