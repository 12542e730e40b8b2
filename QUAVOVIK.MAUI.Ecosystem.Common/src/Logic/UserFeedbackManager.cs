/*
 * Retrieves the user feedback form settings from the v2 userFeedback route and returns them as a
 * domain UserFeedback inside a report. When CanExecute fails, it returns a CannotExecute report
 * without calling the API.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.UserFeedback;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic
{
  public abstract class UserFeedbackManager : ManagerBase,IUserFeedbackManager
  {
    protected UserFeedbackManager(string apiUrl) : base(apiUrl)
    {
    }

    /// <summary>
    /// Get the user's feedback form url
    /// </summary>
    public async Task<CalvinixReportWithData<Domain.UserFeedback.UserFeedback>> GetUserFeedback()
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<Domain.UserFeedback.UserFeedback>>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Get<UserFeedbackDTO>("v2/userFeedback");
      // Conversion from the DTO to the domain type is left to the two-type GetReport overload.
      return GetReport<UserFeedbackDTO, Domain.UserFeedback.UserFeedback>(response);
    }
  }
}
