/*
 * Serves as the shared base for the backend managers. It owns one RestCommunicator per manager,
 * created from the API URL and the key, and it receives the bearer token through SetUserToken. It
 * also turns REST outcomes into CalvinixReport objects. The subclasses shown call CanExecute
 * first, then the communicator, then a GetReport or GetStatus helper, so the status mapping lives
 * here.
 */
using System.Net;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Communication.Rest;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

public abstract class ManagerBase
{
    /// <summary>
    /// Created once in the constructor and reused for every request, so headers set on it apply to
    /// all later calls of this manager.
    /// </summary>
    protected RestCommunicator RestCommunicator { get; }

    protected ManagerBase(string apiUrl)
    {
        RestCommunicator = new RestCommunicator(apiUrl, GetApiKey());
    }

    /// <summary>
    /// Each manager has its own communicator, so the token must be set on every manager that sends
    /// authenticated requests.
    /// </summary>
    public void SetUserToken(string token)
    {
        RestCommunicator.SetBearerAuthorizationHeader(token);
    }

    /// <summary>
    /// Every public operation in the managers shown checks this guard first. The base always allows
    /// it, and an override returning false makes those operations return CannotExecute without any
    /// network call.
    /// </summary>
    protected virtual bool CanExecute()
    {
        return true;
    }

    /// <summary>
    /// Read once by the constructor, so changing what it returns has no effect on an already
    /// created communicator.
    /// </summary>
    protected string GetApiKey()
    {
        return "YOUR_API_KEY";
    }

    /// <summary>
    /// Builds a status-only report of the requested type, used for the CannotExecute
    /// short-circuits. For data reports, Data keeps its default value.
    /// </summary>
    protected T GetReport<T>(CalvinixReportStatus status) where T : CalvinixReport, new()
    {
        return new T
        {
            Status = status,
        };
    }
    
    
    protected CalvinixReport GetReport(RestResponse restResponse)
    {
        return new CalvinixReport()
        {
            Status = GetStatus(restResponse)
        };
    }

    /// <summary>
    /// Uses the generic DataConverterFromDTO instead of a feature converter, chosen by the DTO and
    /// domain type arguments.
    /// </summary>
    protected CalvinixReportWithData<TDomainObject> GetReport<TDtoObject, TDomainObject>(
        RestResponseWithData<TDtoObject> restResponse) where TDtoObject : class where TDomainObject : class
    {
        return new CalvinixReportWithData<TDomainObject>()
        {
            Status = GetStatus(restResponse),
            Data = DataConverterFromDTO.Convert<TDtoObject, TDomainObject>(restResponse.Data)
        };
    }

    /// <summary>
    /// Casting to the base response lets typed and untyped responses share one mapping.
    /// </summary>
    protected CalvinixReportStatus GetStatus<T>(RestResponseWithData<T> restResponse)
    {
        return GetStatus((RestResponse)restResponse);
    }

    protected CalvinixReportStatus GetStatus(RestResponse restResponse)
    {
        // Checked before the outcome, so a 204 maps to NO_CONTENT whether the communicator
        // reported success or error.
        if (restResponse.HttpStatus == HttpStatusCode.NoContent)
        {
            return CalvinixReportStatus.NO_CONTENT;
        }

        switch (restResponse.Status)
        {
            case RestResponseStatus.Success:
                // A 202 counts as success but is reported separately as AcceptedButNotCompleted.
                if (restResponse.HttpStatus == HttpStatusCode.Accepted)
                {
                    return CalvinixReportStatus.AcceptedButNotCompleted;
                }

                return CalvinixReportStatus.Success;

            case RestResponseStatus.Timeout:
                return CalvinixReportStatus.Timeout;

            // An error with no HTTP status becomes UnknownError, which is kept apart from Unknown,
            // the value used for unrecognized outcomes.
            case RestResponseStatus.Error when restResponse.HttpStatus == null:
                return CalvinixReportStatus.UnknownError;

            case RestResponseStatus.Error when restResponse.HttpStatus != null:
                switch (restResponse.HttpStatus)
                {
                    case HttpStatusCode.Unauthorized:
                        return CalvinixReportStatus.Unauthorized;
                    case HttpStatusCode.Forbidden:
                        return CalvinixReportStatus.NotAllowed;
                    case HttpStatusCode.BadRequest:
                        return CalvinixReportStatus.InvalidParameters;
                    case HttpStatusCode.NotFound:
                        return CalvinixReportStatus.NotFound;
                    case HttpStatusCode.Conflict:
                        return CalvinixReportStatus.AlreadyExists;
                    case HttpStatusCode.InternalServerError:
                        return CalvinixReportStatus.InternalServerError;
                    case HttpStatusCode.PreconditionFailed:
                        return CalvinixReportStatus.Precondition_Failed;
                    // The exact codes above are tested first, then this range. For example, 302
                    // gives Redirection, while 418 or 503 fall through to UnknownError.
                    case >= HttpStatusCode.MultipleChoices and < HttpStatusCode.BadRequest:
                        return CalvinixReportStatus.Redirection;
                    default:
                        return CalvinixReportStatus.UnknownError;
                }

            // Any other RestResponseStatus value maps to Unknown, not to UnknownError.
            default:
                return CalvinixReportStatus.Unknown;
        }
    }
}
