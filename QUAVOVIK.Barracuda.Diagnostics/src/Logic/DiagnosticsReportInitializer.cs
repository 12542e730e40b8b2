/*
 * Supplies the starting values for a diagnostics report: the connected sensor's name, fetched
 * through the command fetcher, and the regional support e-mail, looked up from the signed-in
 * user's country through the support zone manager. Both methods return fixed fallback strings
 * instead of throwing when a lookup does not succeed.
 */
using QUAVOVIK.Barracuda.Diagnostics.Extractors;
using Microsoft.Maui.ApplicationModel;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.Barracuda.Diagnostics.Logic
{
    public class DiagnosticsReportInitializer : IDiagnosticsReportInitializer
    {
        private readonly ICommandFetcher _commandFetcher;
        private readonly QUAVOVIK.Barracuda.Logic.Interfaces.IEcosystemSupportZoneManager _ecosystemSupportZoneManager;

        
        public DiagnosticsReportInitializer(ICommandFetcher commandFetcher, QUAVOVIK.Barracuda.Logic.Interfaces.IEcosystemSupportZoneManager supportZoneManager)
        {
            _commandFetcher = commandFetcher;
            _ecosystemSupportZoneManager = supportZoneManager;
        }
        
        public async Task<string> GetSensorName()
        {
            var sensorName = await _commandFetcher.GetSensorName();
            // Any status other than CommandExecuted yields a placeholder name, so Result is read
            // only after a successful command.
            if (sensorName.Status != MessageReportStatus.CommandExecuted)
            {
                return "Unknown name";
            }
            
            return sensorName.Result.Value;
        }

        public async Task<string> GetTechnicalSupportMail()
        {
            // Retrieve user country
            var user = CommonUserManager.GetUserInfo();
            // Without a signed-in user there is no country to look up, so the default support
            // address is returned.
            if (user == null)
            {
                return "support@vendor.example";
            }

            var supportZoneInfoReport = await _ecosystemSupportZoneManager.GetSupportZoneInfo(user.CountryIsoCode);

            // The same default address covers every lookup status other than Success.
            if (supportZoneInfoReport.Status != CalvinixReportStatus.Success)
            {
                return "support@vendor.example";
            }
            return supportZoneInfoReport.Data.Email;

        }
    }
}
