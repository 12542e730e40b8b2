/*
 * A contract for paged notifications, plus per-notification read and delete calls by id.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface INotificationManager : IManagerBase
    {
        /// <summary>
        /// By default the first page has 30 items. Raise offset by take to get the following pages.
        /// </summary>
        Task<CalvinixReportWithData<PaginatedData<Notification>>?> Get(int take = 30, int offset = 0);
        Task<CalvinixReport?> MarkAsRead(long notificationId);
        Task<CalvinixReport?> Delete(long notificationId);
    }
}
