/*
 * Part of the back-end stand-in (see Program.cs): favorites (a user's saved sensor configurations), their sharing with
 * other accounts by e-mail (which notifies the recipient) and the presets that accounts with the ADD_PRESET role publish.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;
using static EcosystemServer.EcosystemStore;

namespace EcosystemServer;

internal static class FavoriteEndpoints
{
    public static void Map(WebApplication app, EcosystemStore store)
    {
        FavoriteDTO Out(StoredFavorite stored, Sharing sharing = null)
        {
            var f = stored.Favorite;
            var owner = store.FindById(stored.OwnerId);
            return new FavoriteDTO
            {
                Id = f.Id, Name = f.Name, FirmwareVersion = f.FirmwareVersion, JSon = f.JSon, Preset = f.Preset,
                ApplicationCode = f.ApplicationCode, RegisteredUser = owner == null ? null : InfoOf(owner), creatorEmail = owner?.User.Email,
                IdSharingFavorite = sharing?.Id, CreatedAt = sharing?.CreatedAt ?? f.CreatedAt, DeletedAt = f.DeletedAt
            };
        }

        StoredFavorite Save(Account owner, FavoriteDTO favorite, bool preset)
        {
            var stored = new StoredFavorite { OwnerId = owner.User.Id, Favorite = favorite };
            (favorite.Id, favorite.Preset, favorite.IdSharingFavorite) = (store.NextId(), preset, null);
            favorite.CreatedAt ??= DateTime.UtcNow;
            store.Favorites.Add(stored);
            return stored;
        }

        StoredFavorite Owned(Account me, long id, bool preset) =>
            store.Favorites.FirstOrDefault(f => f.Favorite.Id == id && f.Favorite.Preset == preset && f.OwnerId == me.User.Id);

        IResult Delete(Account me, long id, bool preset)
        {
            var stored = Owned(me, id, preset);
            if (stored == null)
                return Results.NotFound();
            store.Favorites.Remove(stored);
            store.Sharings.RemoveAll(s => s.FavoriteId == id);
            return Results.Ok();
        }

        app.MapGet("v3/favorite", (HttpContext context) => store.Authorized(context, me =>
            Results.Ok(store.Favorites.Where(f => f.OwnerId == me.User.Id && !f.Favorite.Preset).Select(f => Out(f)).ToList())));

        app.MapPost("v3/favorite", (FavoriteDTO favorite, HttpContext context) => store.Authorized(context, me =>
            Results.Ok(Out(Save(me, favorite, false)))));

        app.MapPut("v3/favorite", (FavoriteDTO favorite, HttpContext context) => store.Authorized(context, me =>
        {
            var stored = Owned(me, favorite.Id, false);
            if (stored == null)
                return Results.NotFound();
            var f = stored.Favorite;
            (f.Name, f.FirmwareVersion, f.JSon, f.ApplicationCode) = (favorite.Name, favorite.FirmwareVersion, favorite.JSon, favorite.ApplicationCode);
            return Results.Ok(Out(stored));
        }));

        // Own favorites, presets and favorites shared with the caller.
        app.MapGet("v3/favorite/{id:long}", (long id, HttpContext context) => store.Authorized(context, me =>
        {
            var stored = store.Favorites.FirstOrDefault(f => f.Favorite.Id == id && (f.OwnerId == me.User.Id || f.Favorite.Preset
                || store.Sharings.Any(s => s.FavoriteId == id && s.RecipientId == me.User.Id)));
            return stored == null ? Results.NotFound() : Results.Ok(Out(stored));
        }));

        app.MapDelete("v3/favorite/{id:long}", (long id, HttpContext context) => store.Authorized(context, me => Delete(me, id, false)));

        app.MapPost("v3/favorite/sharing", (ShareFavoriteDTO share, HttpContext context) => store.Authorized(context, me =>
        {
            var stored = Owned(me, share.IdFavorite, false);
            if (stored == null)
                return Results.NotFound();
            var results = new List<SharingFavoriteResultDTO>();
            foreach (var email in share.Emails ?? new List<string>())
            {
                var recipient = store.FindByEmail(email);
                long? idSharing = null;
                if (recipient != null && recipient != me)
                {
                    var sharing = new Sharing { Id = store.NextId(), FavoriteId = stored.Favorite.Id, RecipientId = recipient.User.Id, CreatedAt = DateTime.UtcNow };
                    store.Sharings.Add(sharing);
                    idSharing = sharing.Id;
                    if (!Same(recipient.User.Parameters?.FirstOrDefault(p => p.Name == "NOTIFICATION_FAVORITE")?.Value, "False"))
                        store.Notify(recipient, NotificationCategory.FavoriteSharing, "Shared favorite",
                            $"{me.User.Firstname} {me.User.Lastname} shared the favorite \"{stored.Favorite.Name}\" with you.", stored.Favorite.Id.ToString());
                }
                results.Add(new SharingFavoriteResultDTO { IdFavorite = share.IdFavorite, Email = email, IdSharing = idSharing });
            }
            return Results.Ok(results);
        }));

        app.MapGet("v3/favorite/sharing", (HttpContext context) => store.Authorized(context, me =>
            Results.Ok(store.Sharings.Where(s => s.RecipientId == me.User.Id)
                .Select(s => Out(store.Favorites.First(f => f.Favorite.Id == s.FavoriteId), s)).ToList())));

        // The recipient removes a favorite shared with them, or the owner withdraws the sharing.
        app.MapDelete("v3/favorite/sharing/{id:long}", (long id, HttpContext context) => store.Authorized(context, me =>
            store.Sharings.RemoveAll(s => s.Id == id && (s.RecipientId == me.User.Id || Owned(me, s.FavoriteId, false) != null)) == 0
                ? Results.NotFound() : Results.Ok()));

        app.MapGet("v3/favorite/preset", (HttpContext context) => store.Authorized(context, me =>
            Results.Ok(store.Favorites.Where(f => f.Favorite.Preset).Select(f => Out(f)).ToList())));

        app.MapPost("v3/favorite/preset", (FavoriteDTO preset, HttpContext context) => store.Authorized(context, me =>
            me.User.Roles?.Any(r => r.Code == "ADD_PRESET") == true
                ? Results.Ok(Out(Save(me, preset, true)))
                : Results.StatusCode(StatusCodes.Status403Forbidden)));

        app.MapGet("v3/favorite/preset/{id:long}", (long id, HttpContext context) => store.Authorized(context, me =>
            store.Favorites.FirstOrDefault(f => f.Favorite.Id == id && f.Favorite.Preset) is { } stored ? Results.Ok(Out(stored)) : Results.NotFound()));

        app.MapDelete("v3/favorite/preset/{id:long}", (long id, HttpContext context) => store.Authorized(context, me => Delete(me, id, true)));
    }
}
