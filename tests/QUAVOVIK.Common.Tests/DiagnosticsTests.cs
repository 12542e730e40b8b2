using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using SkiaSharp;

namespace QUAVOVIK.Common.Tests;

/// <summary>008's diagnostics pages with the app's views of the sensor, and the report page as the user fills it in.</summary>
[Collection(nameof(DependencyResolver))]
public class DiagnosticsTests(CommonItemsPhone phone) : IClassFixture<CommonItemsPhone>
{
    private static string Photo(string name)
    {
        var path = Path.Combine(Path.GetTempPath(), $"{name}-{Guid.NewGuid():N}.jpg");
        using var bitmap = new SKBitmap(4000, 3000);
        bitmap.Erase(SKColors.SteelBlue);
        using var file = File.Create(path);
        bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 95);
        return path;
    }

    private async Task AddPhoto(string name)
    {
        phone.PhotoToPick = Photo(name);
        await phone.Tap(CommonResources.GENERAL_ADD_PHOTO);
        await phone.Tap(CommonResources.GENERAL_PHOTO_GALLERY);
    }

    private async Task FillSensorInfoAndMessage()
    {
        await phone.Type(CommonResources.DIAGNOSTIC_REPORT_OPERATOR_MODEL, "Slide 2000");
        await phone.Type(CommonResources.DIAGNOSTIC_REPORT_LOCATION_PLACEHOLDER, "Hall B");
        await phone.Type(CommonResources.DIAGNOSTIC_REPORT_MESSAGE_PLACEHOLDER, "The door opens by itself");
    }

    [Fact]
    public async Task A_report_missing_its_details_or_with_a_wrong_reply_address_is_not_sent()
    {
        var sent = phone.Reports.Sent.Count;
        await phone.Start("DiagnosticReportPage?MustAddEmail=True&MustAddSensorId=False");
        await phone.Type(CommonResources.DIAGNOSTIC_REPORT_MESSAGE_PLACEHOLDER, "No location given");
        await phone.Tap(CommonResources.GENERAL_SEND);
        await phone.See("(snackbar) " + CommonResources.DIAGNOSTICS_INVALID_DATA);

        await FillSensorInfoAndMessage();
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "ann.example.com");
        await phone.Tap(CommonResources.GENERAL_SEND);
        await phone.See(CommonResources.VALIDATION_INCORRECT_FORMAT);
        Assert.Equal(sent, phone.Reports.Sent.Count);

        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "ann@example.com");
        await phone.Tap(CommonResources.GENERAL_SEND);
        await CommonItemsPhone.Until(() => phone.Reports.Sent.Count == sent + 1);
        Assert.Equal("ann@example.com", phone.Reports.Sent[sent].SendToSpecificEmail);
    }

    [Fact]
    public async Task No_more_than_five_photos_are_added()
    {
        await phone.Start("DiagnosticReportPage?MustAddEmail=False&MustAddSensorId=False");
        for (var i = 1; i <= 5; i++)
        {
            await AddPhoto($"photo{i}");
            await phone.See($"{i}/5");
        }

        await phone.See($"[ {CommonResources.GENERAL_ADD_PHOTO} ] (disabled)");
    }
}
