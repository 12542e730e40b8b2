/*
 * Report outcome: unknown, success or error. The remaining names are aliases for the last two.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum GlobalReportStatus
{
    Unknown = 0,
    Success = 1,
    Error = 2,
    Ok = Success,
    Complete = Success,
    UnableToRetrieve = Error,
}
