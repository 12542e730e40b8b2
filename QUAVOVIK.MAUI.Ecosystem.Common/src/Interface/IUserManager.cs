/*
 * A contract for user account actions: registration and trust confirmation, profile and password
 * updates, logon, deletion, token renewal, password and email reset, and user parameters. Most
 * calls are keyed by email. Each returns a report that may be null.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IUserManager : IManagerBase
    {
        Task<CalvinixReport?> RegisterUser(Domain.User.User user);
        Task<CalvinixReport?> TrustUser(string email, string token);
        Task<CalvinixReport?> UpdateUser(Domain.User.User user);
        Task<CalvinixReport?> UpdateUserPassword(string userMail, UpdateUserPassword updateUserPassword);
        Task<CalvinixReport?> IsUserEmailUsed(string email);
        Task<CalvinixReportWithData<Domain.User.User?>?> GetUser(string email);
        /// <summary>
        /// The logon result inside the report may be null even when the report exists.
        /// </summary>
        Task<CalvinixReportWithData<LogonResult?>?> LogonUser(string email, string password);
        Task<CalvinixReport?> DeleteUser(string email);
        Task<CalvinixReport?> RenewToken(string email);
        Task<CalvinixReport?> ForgetPassword(string email);
        Task<CalvinixReport?> StartResetEmailProcess(string newEmail);

        /// <summary>
        /// The parameters call takes no email.
        /// </summary>
        Task<CalvinixReportWithData<List<Parameter>>?> GetUserParameters();

        Task<CalvinixReport?> UpdateUserParameters(List<Parameter> parameters);
    }
}
