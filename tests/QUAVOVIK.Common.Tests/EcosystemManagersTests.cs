using Microsoft.AspNetCore.Builder;
using EcosystemServer;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;

namespace QUAVOVIK.Common.Tests;

/// <summary>The back-end stand-in, started in this process on a free port.</summary>
public sealed class EcosystemServerFixture : IAsyncLifetime
{
    private WebApplication _app;
    internal EcosystemStore Store { get; } = new();
    public string Url { get; private set; }

    public async Task InitializeAsync()
    {
        _app = ServerApp.Create(["--urls", "http://127.0.0.1:0"], Store);
        await _app.StartAsync();
        Url = _app.Urls.First();
    }

    public async Task DisposeAsync() => await _app.DisposeAsync();
}

/// <summary>The 017 managers (through minimal concrete subclasses, as the apps' own are) against the server stand-in.</summary>
public class EcosystemManagersTests(EcosystemServerFixture server) : IClassFixture<EcosystemServerFixture>
{
    private class Users(string url) : UserManager(url);
    private class Favorites(string url) : FavoriteManager(url);
    private class Notifications(string url) : NotificationManager(url);

    private async Task<(Users Users, string Token)> SignedUp(string email, string password = "Secret-1", bool logOn = true)
    {
        var users = new Users(server.Url);
        await users.RegisterUser(new User { Email = email, Password = password, Firstname = "Ann", Lastname = "Lee", CountryIsoCode = "BE" });
        string code;
        lock (server.Store.Sync)
        {
            code = server.Store.FindByEmail(email).ConfirmationCode;
        }
        await users.TrustUser(email, code);
        var logon = logOn ? await users.LogonUser(email, password) : null;
        return (users, logon?.Data.WebToken);
    }

    [Fact]
    public async Task A_confirmed_account_logs_in_and_reads_its_profile_with_the_token()
    {
        var (users, _) = await SignedUp("login@example.com", logOn: false);

        var logon = await users.LogonUser("login@example.com", "Secret-1");
        var anonymous = await users.GetUser("login@example.com");
        users.SetUserToken(logon.Data.WebToken);
        var profile = await users.GetUser("login@example.com");

        Assert.Equal(CalvinixReportStatus.OK, logon.Status);
        Assert.Equal(CalvinixReportStatus.Unauthorized, anonymous.Status);
        Assert.Equal(CalvinixReportStatus.Success, profile.Status);
        Assert.Equal("Ann", profile.Data.Firstname);
        Assert.Equal("Europe", profile.Data.SupportZoneInfo.Name);
    }

    [Fact]
    public async Task Refused_logins_and_the_email_check_give_the_statuses_the_account_screens_branch_on()
    {
        var users = new Users(server.Url);
        await users.RegisterUser(new User { Email = "pending@example.com", Password = "Secret-1" });
        await SignedUp("refused@example.com", logOn: false);

        var wrongPassword = await users.LogonUser("refused@example.com", "wrong");
        var unknownUser = await users.LogonUser("nobody@example.com", "Secret-1");
        var notConfirmed = await users.LogonUser("pending@example.com", "Secret-1");
        var wrongCode = await users.TrustUser("pending@example.com", "no-code");

        Assert.Equal(CalvinixReportStatus.Precondition_Failed, wrongPassword.Status);
        Assert.Equal(LogonStatus.NotAccepted, wrongPassword.Data.Status);
        Assert.Equal(1, wrongPassword.Data.FailedCount);
        Assert.Equal(CalvinixReportStatus.NO_CONTENT, unknownUser.Status);
        Assert.Equal(CalvinixReportStatus.Redirection, notConfirmed.Status);
        Assert.Equal(LogonStatus.NeedToken, notConfirmed.Data.Status);
        Assert.Equal(CalvinixReportStatus.InvalidHandshakeCode, wrongCode.Status);
        Assert.Equal(CalvinixReportStatus.Ok, (await users.IsUserEmailUsed("refused@example.com")).Status);
        Assert.Equal(CalvinixReportStatus.Unknown, (await users.IsUserEmailUsed("free@example.com")).Status);
        Assert.Equal(CalvinixReportStatus.FailedByDuplicatedEmail, (await users.RegisterUser(new User { Email = "refused@example.com", Password = "x" })).Status);
    }

    [Fact]
    public async Task A_shared_favorite_reaches_the_recipients_shared_list_and_notifications()
    {
        var (_, ownerToken) = await SignedUp("owner@example.com");
        var (_, recipientToken) = await SignedUp("recipient@example.com");
        var owner = new Favorites(server.Url);
        owner.SetUserToken(ownerToken);
        var recipient = new Favorites(server.Url);
        recipient.SetUserToken(recipientToken);
        var notifications = new Notifications(server.Url);
        notifications.SetUserToken(recipientToken);
        var favorite = await owner.CreateFavoriteAsync(new Favorite { Name = "Shared door", CreatedAt = DateTime.UtcNow });

        var share = await owner.ShareFavoriteAsync(new SharingFavorite { IdFavorite = favorite.Data.Id, Emails = ["recipient@example.com", "nobody@example.com"] });
        var shared = await recipient.GetSharedFavorites();
        var inbox = await notifications.Get();

        Assert.NotNull(share.Data.Single(s => s.Email == "recipient@example.com").IdSharing);
        Assert.Null(share.Data.Single(s => s.Email == "nobody@example.com").IdSharing);
        Assert.Equal("Shared door", Assert.Single(shared.Data).Name);
        Assert.Equal(NotificationCategory.SharedFavorite, Assert.Single(inbox.Data.Items).Category);
        Assert.Equal(CalvinixReportStatus.Ok, (await recipient.FavoriteDetailsAsync(favorite.Data.Id)).Status);
    }
}
