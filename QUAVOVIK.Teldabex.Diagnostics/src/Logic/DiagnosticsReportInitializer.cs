/*
 * Supplies two values for a diagnostics report: the connected sensor's name, fetched through a
 * device command, and the support mail for the current user's country. Both fall back to fixed
 * text when the lookup does not succeed.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;

namespace QUAVOVIK.Teldabex.Diagnostics.Logic;

public class DiagnosticsReportInitializer : IDiagnosticsReportInitializer
{
    private readonly ICommandFetcher _commandFetcher;
    private readonly IEcosystemSupportZoneManager _ecosystemSupportZoneManager;

    public DiagnosticsReportInitializer(ICommandFetcher commandFetcher, IEcosystemSupportZoneManager supportZoneManager)
    {
        _commandFetcher = commandFetcher;
        _ecosystemSupportZoneManager = supportZoneManager;
    }

    public async Task<string> GetSensorName()
    {
        var result = await _commandFetcher.Get<string>(CommandType.GetDeviceName);
        // Only a Success status makes Result meaningful, so any other status gives the placeholder
        // name.
        return result.Status == MessageReportStatus.Success ? result.Result.Value : "Unknown name";
    }

    public async Task<string> GetTechnicalSupportMail()
    {
        // With no user info there is no country code to pick a support zone, so the default
        // address is returned.
        var user = CommonUserManager.GetUserInfo();
        if (user == null) return "support@helpdesk.example";
        
        var result = await _ecosystemSupportZoneManager.GetSupportZoneInfo(user.CountryIsoCode);
        if (result.Status != CalvinixReportStatus.Success)
            return "support@helpdesk.example";
        
        return result.Data.Email;
    }
}
