/*
 * Asks the resolved command fetcher for the DIP switch report and tells whether one switch flag is
 * set, or returns null when the fetch did not succeed.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.User;

namespace QUAVOVIK.Teldabex.Logic.DipSwitch;

public static class DipSwitchFetcher
{
    public static async Task<bool?> IsEnabled(DipSwitchStatus dipSwitch)
    {
        var report = await DependencyResolver.Resolve<ICommandFetcher>().Get<DipSwitchStatus>(CommandType.DipsInTrol);
        if (report.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
            return null;
        
        var contains = report.Result.Value.HasFlag(dipSwitch);
        // Below firmware 87 the answer is inverted: with firmware 86 and the flag present, this
        // returns false.
        return AppSessionContext.CurrentFirmwareVersion < 87 ? !contains : contains;
    }
}
