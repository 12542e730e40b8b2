/*
 * Part of the back-end stand-in (see Program.cs): the in-memory state (accounts, tokens, favorites, sharings,
 * notifications, diagnostics reports, collected data, feedback). Every request works on it under one lock.
 */
using System.Security.Cryptography;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;

namespace EcosystemServer;

internal class Account
{
    public UserDTO User;
    public string ConfirmationCode;
    public int FailedCount;
    public bool Locked;
    public string PendingEmail;
    public string PendingEmailToken;
}

internal class StoredFavorite
{
    public long OwnerId;
    public FavoriteDTO Favorite;
}

internal class Sharing
{
    public long Id;
    public long FavoriteId;
    public long RecipientId;
    public DateTime CreatedAt;
}

internal class StoredNotification
{
    public long OwnerId;
    public NotificationDTO Notification;
}

internal class DiagnosticsReportRecord
{
    public Dictionary<string, string> Fields;
    public List<byte[]> Pictures;
    public DateTime ReceivedAt;
}

internal class CollectedData
{
    public long AccountId;
    public BatchDTO Batch;
    public DataToCollectDTO Data;
}

internal class EcosystemStore
{
    public const int MaxLogonAllowed = 5;
    public readonly object Sync = new();
    public readonly List<Account> Accounts = new();
    public readonly Dictionary<string, (long AccountId, DateTime Until)> Tokens = new();
    public readonly List<StoredFavorite> Favorites = new();
    public readonly List<Sharing> Sharings = new();
    public readonly List<StoredNotification> Notifications = new();
    public readonly List<DiagnosticsReportRecord> Reports = new();
    public readonly List<CollectedData> Data = new();
    public readonly List<string> Feedback = new();
    private long _lastId;

    public long NextId() => ++_lastId;

    public static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    public static string NewSecret(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));

    public Account FindByEmail(string email) => Accounts.FirstOrDefault(a => Same(a.User.Email, email));

    public Account FindById(long id) => Accounts.FirstOrDefault(a => a.User.Id == id);

    public IResult Anonymous(Func<IResult> handler)
    {
        lock (Sync)
        {
            return handler();
        }
    }

    /// <summary>Runs the handler for the account whose bearer token came with the request; 401 without a valid one.</summary>
    public IResult Authorized(HttpContext context, Func<Account, IResult> handler)
    {
        var header = context.Request.Headers.Authorization.ToString();
        var token = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : "";
        lock (Sync)
        {
            var account = Tokens.TryGetValue(token, out var entry) && entry.Until > DateTime.UtcNow ? FindById(entry.AccountId) : null;
            return account == null ? Results.Unauthorized() : handler(account);
        }
    }

    public static SharingUserInfoDto InfoOf(Account account) => new()
    {
        FirstName = account.User.Firstname,
        LastName = account.User.Lastname,
        Email = account.User.Email,
        CompanyName = account.User.Company,
        PhoneNumber = account.User.Phone,
        Country = account.User.Country,
        CountryISOCode = account.User.CountryIsoCode
    };

    public void Notify(Account to, NotificationCategory category, string title, string content, string data)
    {
        Notifications.Add(new StoredNotification
        {
            OwnerId = to.User.Id,
            Notification = new NotificationDTO
            {
                NotificationId = NextId(),
                CategoryId = (long)category,
                Origin = "Ecosystem",
                Title = title,
                Content = content,
                Data = data,
                Priority = 1,
                CreatedAt = DateTime.UtcNow
            }
        });
    }

    /// <summary>Prints what the real back end would send by e-mail.</summary>
    public static void Mail(string to, string text) => Console.WriteLine($"[e-mail to {to}] {text}");
}
