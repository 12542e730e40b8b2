/*
 * Drives the favorites pages against the back end through the shared phone fixture. Saved creates
 * a favorite directly through the app's favorites manager under the account last logged in. Choose
 * opens a favorite's More menu, picks an action and confirms it. One test applies a favorite
 * shared by another account, and the other shares with an address that has no account.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Common.Tests;

/// <summary>009's favorites pages (my configurations, shared with me, presets, share) with the back-end stand-in.</summary>
[Collection(nameof(DependencyResolver))]
public class FavoritesTests(CommonItemsPhone phone) : IClassFixture<CommonItemsPhone>
{
    /// <summary>
    /// The icon text of each favorite's More button; TapAfter uses it to reach the right favorite's
    /// button.
    /// </summary>
    private const string More = "fav_more_horizontal_icon";

    private Task<Favorite> Saved(string name, int value) =>
        phone.Favorites.CreateFavoriteAsync(new Favorite { Name = name, FirmwareVersion = "3", FavoriteValues = new() { [4] = $"{value}" }, CreatedAt = DateTime.UtcNow })
            .ContinueWith(t => t.Result.Data);

    /// <summary>
    /// Lists the names of the logged-in account's own favorites on the back end.
    /// </summary>
    private async Task<List<string>> OnTheBackEnd() => (await phone.Favorites.ListFavoritesAsync()).Data.Select(f => f.Name).ToList();

    private async Task Choose(string favorite, string action)
    {
        await phone.TapAfter(favorite, More);
        await phone.Tap(action);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
    }

    // Sharing itself is the favorites job's (CommonJobsTests); applying from the shared list takes SharedFavoriteViewModelBase's branch
    // that reads the favorite from the back end and applies it without importing it among the user's own.
    [Fact]
    public async Task A_favorite_shared_with_the_user_is_applied_from_the_shared_list_without_joining_their_own()
    {
        // The friend's account is registered first, so it exists when the owner shares with it.
        await phone.LogIn("friend@example.com");
        await phone.LogIn("owner@example.com");
        var favorite = await Saved("Entrance", 7);
        await phone.Favorites.ShareFavoriteAsync(new SharingFavorite { IdFavorite = favorite.Id, Emails = ["friend@example.com"] });

        // Logging in again switches the token and clears local favorites, so the apply below
        // starts from an empty phone.
        await phone.LogIn("friend@example.com");
        await phone.Start("MyConfigurationsPage?IsDeviceConnected=True&SharedFavoritesSelected=True");
        await Choose("Entrance", CommonResources.GENERAL_APPLY);

        // The apply is awaited through the local manager's record: its last applied values must
        // carry 7 under key 4.
        await CommonItemsPhone.Until(() => phone.Local.Applied.LastOrDefault()?[4] == "7");
        // The friend's own list on the back end stays empty, so applying did not import the
        // favorite.
        Assert.Empty(await OnTheBackEnd());
    }

    [Fact]
    public async Task Sharing_with_an_address_that_has_no_account_reports_that_address()
    {
        await phone.LogIn("sharer@example.com");
        var favorite = await Saved("Back door", 1);

        // The favorite object is passed as a navigation parameter, not looked up by the page.
        await phone.Start("ShareConfigurationPage", new() { ["FavoriteToShare"] = favorite });
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "nobody@example.com");
        await phone.Tap(CommonResources.GENERAL_SHARE);

        // The failure title and the rejected address must both appear.
        await phone.See(CommonResources.FAVORITES_SHARE_FAILED_EMAILS_TITLE);
        await phone.See("nobody@example.com");
    }
}
