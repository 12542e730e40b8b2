/*
 * Part of the back-end stand-in (see Program.cs): user accounts (register, confirm with the e-mailed code, log on with
 * the password, profile, password and e-mail changes, deletion, user parameters).
 */
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;
using static EcosystemServer.EcosystemStore;

namespace EcosystemServer;

internal static class AccountEndpoints
{
    public static void Map(WebApplication app, EcosystemStore store, IConfiguration configuration)
    {
        var admins = (configuration["Admins"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        app.MapPost("v1/user/register", (UserDTO user) => store.Anonymous(() =>
        {
            if (string.IsNullOrWhiteSpace(user?.Email) || string.IsNullOrWhiteSpace(user.Password))
                return Results.BadRequest();
            if (store.FindByEmail(user.Email) != null)
                return Results.Conflict();

            user.Id = store.NextId();
            user.HandShaked = false;
            user.NewEmail = null;
            user.Apps = null;
            user.UnitSystem ??= OtherEndpoints.Units[0];
            user.Language ??= OtherEndpoints.Languages[0];
            user.SupportZoneInfo = OtherEndpoints.ZoneOf(user.CountryIsoCode);
            user.Parameters ??= new List<ParameterDTO>();
            user.Roles = new List<RoleDTO>();
            if (admins.Any(a => Same(a, user.Email)))
            {
                user.Roles.Add(new RoleDTO { Id = store.NextId(), Name = "Add preset", Code = "ADD_PRESET" });
                user.Parameters.Add(new ParameterDTO { Name = "USERLEVEL", Value = "3", DataType = "int" });
            }
            user.Parameters.ForEach(p => p.Id = store.NextId());

            var account = new Account { User = user, ConfirmationCode = Random.Shared.Next(0, 1000000).ToString("D6") };
            store.Accounts.Add(account);
            // The real back end e-mails this code; Mail only prints it to the server's console, so
            // a tester takes the six digits from there for the handshake below. The same holds for
            // the renewed code, the reset password and the confirmation link further down.
            Mail(user.Email, $"Your confirmation code: {account.ConfirmationCode}");
            return Results.Ok();
        }));

        app.MapPost("v1/user/handshake", (HandshakeDTO handshake) => store.Anonymous(() =>
        {
            var account = store.FindByEmail(handshake.Email);
            if (account == null)
                return Results.NotFound();
            if (!account.User.HandShaked && handshake.Token?.Trim() != account.ConfirmationCode)
                return Results.BadRequest();
            account.User.HandShaked = true;
            return Results.Ok();
        }));

        app.MapPatch("v1/user/register/renewtoken/{email}", (string email) => store.Anonymous(() =>
        {
            var account = store.FindByEmail(email);
            if (account == null || account.User.HandShaked)
                return account == null ? Results.NotFound() : Results.BadRequest();
            account.ConfirmationCode = Random.Shared.Next(0, 1000000).ToString("D6");
            Mail(email, $"Your new confirmation code: {account.ConfirmationCode}");
            return Results.Ok();
        }));

        app.MapGet("v1/user/exists/{email}", (string email) => store.Anonymous(() =>
            store.FindByEmail(email) == null ? Results.NoContent() : Results.Ok()));

        app.MapPost("v1/user/logon", (LogonDTO logon) => store.Anonymous(() =>
        {
            var account = store.FindByEmail(logon.Email);
            if (account == null)
                return Results.NoContent();
            if (!account.User.HandShaked)
                return Results.Json(new LogonResultDTO { Status = LogonStatus.NeedToken, MaxLogonAllowed = MaxLogonAllowed }, statusCode: StatusCodes.Status303SeeOther);
            if (!account.Locked && logon.Password != account.User.Password)
            {
                account.FailedCount++;
                account.Locked = account.FailedCount > MaxLogonAllowed;
            }
            else if (!account.Locked)
            {
                account.FailedCount = 0;
                var token = NewSecret(32);
                var until = DateTime.UtcNow.AddDays(30);
                store.Tokens[token] = (account.User.Id, until);
                return Results.Ok(new LogonResultDTO
                {
                    Status = LogonStatus.UserAllowed,
                    MaxLogonAllowed = MaxLogonAllowed,
                    WebToken = token,
                    RefreshToken = NewSecret(32),
                    ValidityDate = new DateTimeOffset(until).ToUnixTimeSeconds()
                });
            }
            return Results.Json(new LogonResultDTO
            {
                Status = account.Locked ? LogonStatus.Lock : LogonStatus.NotAccepted,
                FailedCount = account.FailedCount,
                MaxLogonAllowed = MaxLogonAllowed
            }, statusCode: StatusCodes.Status412PreconditionFailed);
        }));

        app.MapGet("v1/user/{email}", (string email, HttpContext context) => store.Authorized(context, me =>
            Same(me.User.Email, email) ? Results.Ok(me.User) : Results.StatusCode(StatusCodes.Status403Forbidden)));

        app.MapPut("v1/user", (UserDTO user, HttpContext context) => store.Authorized(context, me =>
        {
            if (!string.IsNullOrEmpty(user.NewEmail) && store.FindByEmail(user.NewEmail) is { } other && other != me)
                return Results.Conflict();
            var u = me.User;
            (u.Firstname, u.Lastname, u.Company, u.Phone) = (user.Firstname, user.Lastname, user.Company, user.Phone);
            (u.Country, u.CountryIsoCode) = (user.Country, user.CountryIsoCode);
            u.UnitSystem = user.UnitSystem ?? u.UnitSystem;
            u.Language = user.Language ?? u.Language;
            u.SupportZoneInfo = OtherEndpoints.ZoneOf(u.CountryIsoCode);
            return Results.Ok();
        }));

        app.MapPatch("v1/user/changepassword/{userMail}", (string userMail, UpdateUserPasswordDTO change, HttpContext context) => store.Authorized(context, me =>
        {
            if (!Same(me.User.Email, userMail))
                return Results.StatusCode(StatusCodes.Status403Forbidden);
            if (change.OldPassword != me.User.Password || string.IsNullOrWhiteSpace(change.NewPassword))
                return Results.BadRequest();
            me.User.Password = change.NewPassword;
            return Results.Ok();
        }));

        app.MapPatch("v1/user/password/reset/{email}", (string email) => store.Anonymous(() =>
        {
            var account = store.FindByEmail(email);
            if (account == null)
                return Results.NoContent();
            account.User.Password = NewSecret(5);
            (account.Locked, account.FailedCount) = (false, 0);
            Mail(email, $"Your password was reset. New password: {account.User.Password}");
            return Results.Ok();
        }));

        app.MapPatch("v2/user/email/reset/start", (ResetEmailDTO reset, HttpContext context) => store.Authorized(context, me =>
        {
            if (string.IsNullOrWhiteSpace(reset.RequestedEmail))
                return Results.BadRequest();
            if (store.FindByEmail(reset.RequestedEmail) != null)
                return Results.Conflict();
            (me.PendingEmail, me.PendingEmailToken) = (reset.RequestedEmail, NewSecret(16));
            // Mail prints this link instead of e-mailing it. The link leads back to this server's
            // own confirm route below, so opening it completes the change.
            var link = $"{context.Request.Scheme}://{context.Request.Host}/v2/user/email/reset/confirm/{me.PendingEmailToken}";
            Mail(reset.RequestedEmail, $"Confirm your new e-mail address: {link}");
            return Results.Ok();
        }));

        app.MapGet("v2/user/email/reset/confirm/{token}", (string token) => store.Anonymous(() =>
        {
            var account = store.Accounts.FirstOrDefault(a => a.PendingEmailToken == token);
            if (account == null || store.FindByEmail(account.PendingEmail) != null)
                return Results.NotFound();
            (account.User.Email, account.PendingEmail, account.PendingEmailToken) = (account.PendingEmail, null, null);
            return Results.Text($"Your e-mail address is now {account.User.Email}.");
        }));

        app.MapDelete("v1/user/{email}", (string email, HttpContext context) => store.Authorized(context, me =>
        {
            if (!Same(me.User.Email, email))
                return Results.StatusCode(StatusCodes.Status403Forbidden);
            var id = me.User.Id;
            var favorites = store.Favorites.Where(f => f.OwnerId == id).Select(f => f.Favorite.Id).ToHashSet();
            store.Sharings.RemoveAll(s => s.RecipientId == id || favorites.Contains(s.FavoriteId));
            store.Favorites.RemoveAll(f => f.OwnerId == id);
            store.Notifications.RemoveAll(n => n.OwnerId == id);
            foreach (var token in store.Tokens.Where(t => t.Value.AccountId == id).Select(t => t.Key).ToList())
                store.Tokens.Remove(token);
            store.Accounts.Remove(me);
            return Results.Ok();
        }));

        app.MapGet("v2/user/my/parameters", (HttpContext context) => store.Authorized(context, me =>
            Results.Ok(me.User.Parameters ?? new List<ParameterDTO>())));

        app.MapPut("v2/user/my/parameters", (List<ParameterDTO> parameters, HttpContext context) => store.Authorized(context, me =>
        {
            me.User.Parameters ??= new List<ParameterDTO>();
            foreach (var parameter in parameters)
            {
                var existing = me.User.Parameters.FirstOrDefault(p => p.Name == parameter.Name);
                if (existing == null)
                    me.User.Parameters.Add(new ParameterDTO { Id = store.NextId(), Name = parameter.Name, Value = parameter.Value, DataType = parameter.DataType });
                else
                    (existing.Value, existing.DataType) = (parameter.Value, parameter.DataType ?? existing.DataType);
            }
            return Results.Ok();
        }));
    }
}
