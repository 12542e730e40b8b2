using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using SkiaSharp;

namespace QUAVOVIK.Common.Tests;

/// <summary>008's diagnostics pages with the app's views of the sensor, and the report page as the user fills it in.</summary>
[Collection(nameof(DependencyResolver))]
public class DiagnosticsTests(CommonItemsPhone phone) : IClassFixture<CommonItemsPhone>
{
    [Fact]
    public async Task The_tabs_show_the_sensors_values_settings_and_log_and_an_event_opens_its_details()
    {
        await phone.Start("DiagnosticsPage");
        await phone.See("SN-0042");
        await phone.Tap(CommonResources.DIAGNOSTICS_ALL_SETTINGS);
        await phone.See("3 s");
        await phone.Tap(CommonResources.DIAGNOSTICS_EVENT_LOGS);
        await phone.Tap("12 : Motor blocked");

        var details = await phone.See("The motor stalls");
        Assert.Contains(CommonResources.DIAGNOSTICS_EVENT_DETAILS_TITLE, details.Text);
        Assert.Contains(string.Format(CommonResources.DIAGNOSTICS_EVENT_LOGS_NO_RECOMMENDATION, 12), details.Text);
    }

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
    public async Task A_report_with_a_photo_goes_to_technical_support_with_the_form_and_the_photo_made_smaller()
    {
        var sent = phone.Reports.Sent.Count;
        await phone.Start("DiagnosticReportPage?MustAddEmail=False&MustAddSensorId=False");
        await phone.See("Door sensor 7");
        await FillSensorInfoAndMessage();
        await AddPhoto("door");
        await phone.See("1/5");
        await phone.Tap(CommonResources.GENERAL_SEND);

        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED);
        var report = phone.Reports.Sent[sent];
        Assert.Equal(("Door sensor 7", "Slide 2000", "Hall B", "The door opens by itself", "support@example.com"),
            (report.SensorName, report.OperatorBrandModel, report.Localization, report.Message, report.SendTo));
        var photo = ((FileImageSource)Assert.Single(report.Images).Source).File;
        using var sentPhoto = SKBitmap.Decode(photo);
        Assert.Equal((1440, 1080), (sentPhoto.Width, sentPhoto.Height));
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
