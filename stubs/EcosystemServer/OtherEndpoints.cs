/*
 * Part of the back-end stand-in (see Program.cs): option lists (countries, languages, unit systems), support zones,
 * notifications (and the back office's news, tips and links), diagnostics reports with photos, collected data and
 * batches, the user feedback form and the application version check.
 */
using System.Globalization;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.UserFeedback;

namespace EcosystemServer;

internal static class OtherEndpoints
{
    public static readonly List<UnitSystemDTO> Units = new() { new() { Id = 1, Name = "Metric" }, new() { Id = 2, Name = "Imperial" } };

    public static readonly List<LanguageDTO> Languages = new[] { "en-GB", "fr-FR", "de-DE", "nl-NL", "es-ES", "it-IT", "pl-PL", "zh-CN" }
        .Select((code, i) => new LanguageDTO { Id = i + 1, Code = code, Name = CultureInfo.GetCultureInfo(code).Parent.EnglishName }).ToList();

    private static readonly List<CountryDTO> Countries = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
        .Select(culture => culture.Name.Contains('-') ? new RegionInfo(culture.Name) : null)
        .Where(region => region != null && region.TwoLetterISORegionName.Length == 2 && region.TwoLetterISORegionName.All(char.IsLetter))
        .DistinctBy(region => region.TwoLetterISORegionName).OrderBy(region => region.EnglishName)
        .Select(region => new CountryDTO { EnglishName = region.EnglishName, IsoCode = region.TwoLetterISORegionName }).ToList();

    private static readonly (SupportZoneInfoDTO Zone, string[] Countries)[] Zones =
    {
        (new() { Name = "Europe", Email = "support.europe@example.com", Phone = "+32 4 000 00 00" },
            "AT BE BG CH CY CZ DE DK EE ES FI FR GB GR HR HU IE IS IT LI LT LU LV MT NL NO PL PT RO SE SI SK".Split(' ')),
        (new() { Name = "North America", Email = "support.americas@example.com", Phone = "+1 000 000 0000" }, "US CA MX".Split(' ')),
        (new() { Name = "Asia Pacific", Email = "support.apac@example.com", Phone = "+65 0000 0000" }, "AU CN HK IN JP KR NZ SG TW".Split(' ')),
        (new() { Name = "International", Email = "support@example.com", Phone = "+32 4 000 00 01" }, Array.Empty<string>())
    };

    public static SupportZoneInfoDTO ZoneOf(string isoCode) =>
        Zones.FirstOrDefault(z => z.Countries.Contains(isoCode?.ToUpperInvariant())).Zone ?? Zones[^1].Zone;

    public static void Map(WebApplication app, EcosystemStore store, IConfiguration configuration)
    {
        app.MapGet("v2/countries", () => Results.Ok(Countries));
        app.MapGet("v1/languages", () => Results.Ok(Languages));
        app.MapGet("v1/units", () => Results.Ok(Units));
        app.MapGet("v2/support/zone", (string? isocode) => Results.Ok(ZoneOf(isocode)));
        app.MapGet("v2/support/zones", (string? isocode) =>
            Results.Ok(string.IsNullOrWhiteSpace(isocode) ? Zones.Select(z => z.Zone).ToList() : new List<SupportZoneInfoDTO> { ZoneOf(isocode) }));

        app.MapGet("v2/user/my/notification", (int? offset, int? limit, HttpContext context) => store.Authorized(context, me =>
        {
            var mine = store.Notifications.Where(n => n.OwnerId == me.User.Id).Select(n => n.Notification).OrderByDescending(n => n.CreatedAt).ToList();
            var items = mine.Skip(offset ?? 0).Take(limit ?? 30).ToList();
            return Results.Ok(new PaginatedDataDTO<NotificationDTO>
            {
                Items = items, TotalItems = mine.Count, Offset = offset ?? 0, Remaining = Math.Max(0, mine.Count - (offset ?? 0) - items.Count)
            });
        }));

        app.MapPatch("v2/user/my/notification/{id:long}", (long id, HttpContext context) => store.Authorized(context, me =>
        {
            var notification = store.Notifications.FirstOrDefault(n => n.OwnerId == me.User.Id && n.Notification.NotificationId == id);
            if (notification == null)
                return Results.NotFound();
            notification.Notification.ReadAt ??= DateTime.UtcNow;
            return Results.Ok();
        }));

        app.MapDelete("v2/user/my/notification/{id:long}", (long id, HttpContext context) => store.Authorized(context, me =>
            store.Notifications.RemoveAll(n => n.OwnerId == me.User.Id && n.Notification.NotificationId == id) == 0 ? Results.NotFound() : Results.Ok()));

        // The back office publishes news, tips and links to every account; news and tips only to those who want them.
        app.MapPost("backoffice/notification", (NotificationDTO notification) => store.Anonymous(() =>
        {
            var category = (NotificationCategory)notification.CategoryId;
            foreach (var account in store.Accounts.Where(a => category is not (NotificationCategory.News or NotificationCategory.Tips)
                         || !EcosystemStore.Same(a.User.Parameters?.FirstOrDefault(p => p.Name == "NOTIFICATION_NEWS_TIPS")?.Value, "False")))
                store.Notify(account, category, notification.Title, notification.Content, notification.Data);
            return Results.Ok();
        }));

        app.MapPost("v2/application/report/send", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var report = new DiagnosticsReportRecord
            {
                Fields = form.ToDictionary(field => field.Key, field => field.Value.ToString()),
                Pictures = new List<byte[]>(),
                ReceivedAt = DateTime.UtcNow
            };
            foreach (var file in form.Files)
            {
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                report.Pictures.Add(stream.ToArray());
            }
            lock (store.Sync)
            {
                store.Reports.Add(report);
            }
            var to = string.Join(", ", new[] { "InstallerEMail", "SupportTeamEMail", "CustomerEMail" }.Select(report.Fields.GetValueOrDefault).Where(m => !string.IsNullOrEmpty(m)));
            // The real back end would e-mail this report. Here Mail prints one line naming the
            // installer, support and customer addresses found in the form, the sensor and the
            // number of photos.
            EcosystemStore.Mail(to, $"Diagnostics report of sensor {report.Fields.GetValueOrDefault("CanNumber")} with {report.Pictures.Count} photo(s)");
            return Results.Ok(new List<DiagnosticsReportStatus> { DiagnosticsReportStatus.Success });
        });

        app.MapPost("v2/application/data", (DataToCollectDTO data, HttpContext context) => store.Authorized(context, me =>
        {
            store.Data.Add(new CollectedData { AccountId = me.User.Id, Data = data });
            return Results.Ok();
        }));

        app.MapPost("v2/application/data/batch", (DataBatchToCollectDTO batch, HttpContext context) => store.Authorized(context, me =>
        {
            batch.Batch.BatchId = batch.Batch.BatchId == Guid.Empty ? Guid.NewGuid() : batch.Batch.BatchId;
            store.Data.Add(new CollectedData { AccountId = me.User.Id, Batch = batch.Batch, Data = batch.DataToCollect });
            return Results.Ok();
        }));

        app.MapGet("v2/userFeedback", (HttpRequest request) =>
            Results.Ok(new UserFeedbackDTO { FormUrl = $"{request.Scheme}://{request.Host}/feedback", IsEnable = true }));
        // The feedback form, as a form service serves it: the page posts the answers to .../responses, which answers the
        // response's id (the apps' page script catches it).
        app.MapGet("feedback", () => Results.Content(
            "<html><body><form onsubmit=\"var r=new XMLHttpRequest();r.open('POST','/feedback/responses');" +
            "r.setRequestHeader('Content-Type','application/x-www-form-urlencoded');r.send('text='+encodeURIComponent(this.text.value));return false;\">" +
            "<p>Your feedback</p><textarea name=\"text\"></textarea><button>Send</button></form></body></html>", "text/html"));
        app.MapPost("feedback/responses", async (HttpRequest request) =>
        {
            var text = (await request.ReadFormAsync())["text"].ToString();
            lock (store.Sync)
            {
                store.Feedback.Add(text);
                return Results.Ok(new { id = store.Feedback.Count.ToString() });
            }
        });

        // The latest version is a setting (LatestAppVersion); without it every version is the latest.
        app.MapGet("v2/checkAppVersion", (string? platform, string? appVersion, string? email, bool? notifyGivenEmail) => store.Anonymous(() =>
        {
            var latest = configuration["LatestAppVersion"] ?? appVersion;
            var storeUrl = configuration["StoreUrl"] ?? "";
            if (latest != appVersion && notifyGivenEmail == true && store.FindByEmail(email) is { } account)
                store.Notify(account, NotificationCategory.AppVersion, "New version", $"Version {latest} is available for {platform}.", storeUrl);
            return Results.Ok(new ApplicationStoreReportDTO { VersionNumber = latest, UrlStore = storeUrl });
        }));
    }
}
