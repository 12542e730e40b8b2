/*
 * Drives the diagnostic report page as a user would, through the shared phone fixture, whose
 * reports list and photo picker persist across tests. One test checks that a report is held back
 * while its details are missing or its reply address is malformed, and is sent once the address is
 * fixed. The other checks that the photo counter stops at five and disables adding.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Common.Tests;

/// <summary>008's diagnostics pages with the app's views of the sensor, and the report page as the user fills it in.</summary>
[Collection(nameof(DependencyResolver))]
public class DiagnosticsTests(CommonItemsPhone phone) : IClassFixture<CommonItemsPhone>
{
    private async Task AddPhoto(string name)
    {
        // The headless picker answers the media question with this file, so the gallery tap below
        // adds it.
        phone.PhotoToPick = QUAVOVIK.Tests.PhoneScreen.Photo(name);
        await phone.Tap(CommonResources.GENERAL_ADD_PHOTO);
        await phone.Tap(CommonResources.GENERAL_PHOTO_GALLERY);
    }

    [Fact]
    public async Task A_report_missing_its_details_or_with_a_wrong_reply_address_is_not_sent()
    {
        // The sent list is shared across the fixture's tests, so only the growth from this count
        // is checked.
        var sent = phone.Reports.Sent.Count;
        // The query asks the page to require an email address and not a sensor id.
        await phone.Start("DiagnosticReportPage?MustAddEmail=True&MustAddSensorId=False");
        await phone.Type(CommonResources.DIAGNOSTIC_REPORT_MESSAGE_PLACEHOLDER, "No location given");
        await phone.Tap(CommonResources.GENERAL_SEND);
        await phone.See("(snackbar) " + CommonResources.DIAGNOSTICS_INVALID_DATA);

        await phone.FillReport();
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "ann.example.com");
        await phone.Tap(CommonResources.GENERAL_SEND);
        await phone.See(CommonResources.VALIDATION_INCORRECT_FORMAT);
        // Neither failed attempt reached the sender.
        Assert.Equal(sent, phone.Reports.Sent.Count);

        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "ann@example.com");
        await phone.Tap(CommonResources.GENERAL_SEND);
        // Sending completes asynchronously, so the test waits for the list to grow by exactly one.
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

        // After the fifth photo the add button is shown disabled.
        await phone.See($"[ {CommonResources.GENERAL_ADD_PHOTO} ] (disabled)");
    }
}
