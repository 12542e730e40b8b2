/*
 * Result types for REST calls: outcome status, optional HTTP code, raw body, error text and,
 * optionally, typed data.
 */
using System.Net;

namespace QUAVOVIK.MAUI.Communication.Rest;

public enum RestResponseStatus
{
    Unknown = 0,
    Success = 1,
    Error = 2,
    Timeout = 99
}

public class RestResponse
{
    public RestResponseStatus Status { get; set; }

    public HttpStatusCode? HttpStatus { get; set; }

    public string Content { get; set; }

    public string ErrorMessage { get; set; }
}

public class RestResponseWithData<T> : RestResponse
{
    public T Data { get; set; }
}
