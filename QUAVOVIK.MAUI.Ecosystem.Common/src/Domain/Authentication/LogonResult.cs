/*
 * Domain outcome of a logon: a status, a failure count checked against an allowed maximum, and the
 * returned security code and tokens. ValidityDate is kept as a long.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Authentication;

public class LogonResult
{
    public LogonStatus Status { get; set; }
    public int FailedCount { get; set; }
    public int MaxLogonAllowed { get; set; }

    public string SecurityCode { get; set; }
    public string WebToken { get; set; }
    public long ValidityDate { get; set; }
    public string RefreshToken { get; set; }
}
