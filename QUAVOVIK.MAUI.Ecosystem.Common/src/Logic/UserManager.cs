/*
 * Wraps the user account endpoints of the API: registration and handshake, profile and password
 * updates, existence checks, logon, deletion, token renewal, password and email reset, and
 * per-user parameters. Each method first checks CanExecute and, if it fails, returns a
 * CannotExecute report without sending any request. Otherwise it converts domain input to DTOs
 * with DataConverterToDTO, sends one request through RestCommunicator, and turns the response into
 * a report with GetReport. It uses the two-type overload when domain data must come back.
 * TrustUser sends the email and token pair to the handshake route used to trust a registration.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic
{
  public abstract class UserManager : ManagerBase, IUserManager
  {
    protected UserManager(string apiUrl) : base(apiUrl)
    {
    }

    /// <summary>
    /// Register a User in Calvinix Toolkit API
    /// </summary>
    public async Task<CalvinixReport> RegisterUser(User user)
    {
      // On failure, the result carries CannotExecute and RestCommunicator is never called.
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // The domain User is converted to its DTO before posting. Registration uses POST, while
      // UpdateUser sends the same conversion with PUT to v1/user.
      var response = await RestCommunicator.Post("v1/user/register", DataConverterToDTO.Convert(user));
      return GetReport(response);
    }

    /// <summary>
    /// Trust registration : send handshake token
    /// </summary>
    public async Task<CalvinixReport> TrustUser(string email, string token)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      var dto = new HandshakeDTO() { Email = email, Token = token };
      var response = await RestCommunicator.Post("v1/user/handshake", dto);
      return GetReport(response);
    }

    /// <summary>
    /// Update a User
    /// </summary>
    public async Task<CalvinixReport> UpdateUser(User user)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Put("v1/user", DataConverterToDTO.Convert(user));
      return GetReport(response);
    }

    /// <summary>
    /// Update User password
    /// </summary>
    public async Task<CalvinixReport> UpdateUserPassword(string userMail, UpdateUserPassword updateUserPassword)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // The address goes in the route and only the converted password payload goes in the body,
      // which is sent as PATCH.
      var response = await RestCommunicator.Patch($"v1/user/changepassword/{userMail}", DataConverterToDTO.Convert(updateUserPassword));
      return GetReport(response);
    }

    /// <summary>
    /// Check if a user email is already used
    /// </summary>
    public async Task<CalvinixReport> IsUserEmailUsed(string email)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // No data type is requested, so the caller reads the answer from the report status alone.
      var response = await RestCommunicator.Get($"v1/user/exists/{email}");
      return GetReport(response);
    }

    public async Task<CalvinixReportWithData<User>> GetUser(string email)
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<User>>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Get<UserDTO>($"v1/user/{email}");
      return GetReport<UserDTO, User>(response);
    }

    /// <summary>
    /// Log on : get the user token
    /// </summary>
    public async Task<CalvinixReportWithData<LogonResult>> LogonUser(string email, string password)
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<LogonResult>>(CalvinixReportStatus.CannotExecute);

      var dto = new LogonDTO() { Email = email, Password = password };
      // Credentials are sent in a POST body rather than in the route, and the LogonResultDTO reply
      // is converted to LogonResult by GetReport.
      var response = await RestCommunicator.Post<LogonDTO, LogonResultDTO>("v1/user/logon", dto);
      return GetReport<LogonResultDTO, LogonResult>(response);
    }

    /// <summary>
    /// Delete a User
    /// </summary>
    public async Task<CalvinixReport> DeleteUser(string email)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Delete($"v1/user/{email}");
      return GetReport(response);
    }

    /// <summary>
    /// Renew token
    /// </summary>
    public async Task<CalvinixReport> RenewToken(string email)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // Token renewal and the password reset below both use PATCH with no body, so the email in
      // the route is their only input.
      var response = await RestCommunicator.Patch($"v1/user/register/renewtoken/{email}");
      return GetReport(response);
    }

    /// <summary>
    /// Forget password
    /// </summary>
    public async Task<CalvinixReport> ForgetPassword(string email)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Patch($"v1/user/password/reset/{email}");
      return GetReport(response);
    }

    /// <summary>
    /// Start   : send mail to verify new email
    /// </summary>
    public async Task<CalvinixReport> StartResetEmailProcess(string newEmail)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // Unlike the other email-based calls, the address goes in the body rather than the route,
      // and only RequestedEmail is sent.
      var dto = new ResetEmailDTO() { RequestedEmail = newEmail };
      var response = await RestCommunicator.Patch("v2/user/email/reset/start", dto);
      return GetReport(response);
    }

    /// <summary>
    /// Update the user parameters
    /// </summary>
    public async Task<CalvinixReport> UpdateUserParameters(List<Parameter> parameters)
    {
      if (!CanExecute())
        return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);

      // Each Parameter is converted one by one. A null list throws here before any request is
      // made, while an empty list is sent as an empty collection.
      var paramDto = parameters.Select(DataConverterToDTO.Convert).ToList();
      var response = await RestCommunicator.Put("v2/user/my/parameters", paramDto);
      return GetReport(response);
    }

    /// <summary>
    /// Get the user parameters
    /// </summary>
    public async Task<CalvinixReportWithData<List<Parameter>>> GetUserParameters()
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<List<Parameter>>>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Get<List<ParameterDTO>>("v2/user/my/parameters");
      // The list of ParameterDTO is converted to a list of Parameter by the two-type GetReport
      // overload.
      return GetReport<List<ParameterDTO>, List<Parameter>>(response);
    }
  }
}
