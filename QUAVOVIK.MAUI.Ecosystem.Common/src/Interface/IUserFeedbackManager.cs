/*
 * A contract that returns the current user's feedback data.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.UserFeedback;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IUserFeedbackManager : IManagerBase
    {
        Task<CalvinixReportWithData<UserFeedback>?> GetUserFeedback();
    }
}
