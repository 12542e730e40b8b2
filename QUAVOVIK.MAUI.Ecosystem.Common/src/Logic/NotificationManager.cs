/*
 * Handles the current user's notifications on the v2 user notification endpoints: paged listing,
 * marking one as read, and deleting one. Each call checks the base guard first. The listing
 * converts the paged DTO with NotificationConverter, while the other two return a status only.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

public abstract class NotificationManager : ManagerBase, INotificationManager
{
    protected NotificationManager(string apiUrl) : base(apiUrl)
    {
    }

    /// <summary>
    /// take becomes the limit query parameter and offset is passed as is. The defaults fetch the
    /// first 30 notifications, and offset 30 fetches the next page.
    /// </summary>
    public async Task<CalvinixReportWithData<PaginatedData<Notification>>> Get(int take = 30, int offset = 0)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<PaginatedData<Notification>>>(CalvinixReportStatus.CannotExecute);
        }
        var result =
            await RestCommunicator.Get<PaginatedDataDTO<NotificationDTO>>(
                $"v2/user/my/notification?offset={offset}&limit={take}");

        return new CalvinixReportWithData<PaginatedData<Notification>>
        {
            Status = GetStatus(result),
            Data = NotificationConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Marks a notification as read with a bodyless PATCH on its path. Delete uses the same path
    /// with DELETE.
    /// </summary>
    public async Task<CalvinixReport> MarkAsRead(long notificationId)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        var result =
            await RestCommunicator.Patch($"v2/user/my/notification/{notificationId}");

        return GetReport(result);
    }

    public async Task<CalvinixReport> Delete(long notificationId)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        var result =
            await RestCommunicator.Delete($"v2/user/my/notification/{notificationId}");

        return GetReport(result);
    }
}
