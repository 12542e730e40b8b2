/*
 * Wraps an HttpClient to call a JSON REST API under one base URL and turns every outcome into a
 * RestResponse object instead of throwing. Each public verb method builds the URI with GetUri and
 * sends the request. It then passes the reply to HandleResponseStatus when only the status is
 * needed, or to HandleResponse, which also stores the body and, for RestResponseWithData,
 * deserializes it. Request bodies are JSON from GetContent or the HttpClient JSON extensions. Each
 * call catches its own exceptions: cancellation becomes Timeout and anything else becomes Error,
 * each with the exception message. Headers set in the constructor or by
 * SetBearerAuthorizationHeader are default headers on the client, so they go with every later
 * request.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Communication.Rest;

public class RestCommunicator
{
    /// <summary>
    /// May be a client supplied by the caller; header changes made here also change that shared
    /// instance.
    /// </summary>
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Base URL to which GetUri appends routePart after a slash.
    /// </summary>
    private readonly string _apiUrl;

    /// <summary>
    /// A null or blank apiKey adds no key header. apiUrl is not checked here; a bad value only
    /// fails when GetUri builds a Uri, and that call then reports Error.
    /// </summary>
    public RestCommunicator(string apiUrl, string apiKey = null, HttpClient httpClient = null)
    {
        _httpClient = httpClient ?? new HttpClient();
        if (!string.IsNullOrWhiteSpace(apiKey))
        {
            _httpClient.DefaultRequestHeaders.Add("X-Api-Key", apiKey);
        }
        _apiUrl = apiUrl;
    }

    /// <summary>
    /// Replaces any earlier Authorization value for all requests sent afterwards on this client,
    /// including a client supplied by the caller.
    /// </summary>
    public void SetBearerAuthorizationHeader(string token)
    {
        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
    }

    public async Task<RestResponse> Get(string routePart)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage response = await _httpClient.GetAsync(GetUri(routePart));
            HandleResponseStatus(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            // HttpClient reports its timeout as a TaskCanceledException. This catch must stay
            // before the general Exception catch, which would otherwise match it too.
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    /// <summary>
    /// The body is kept in Content and, when not blank, deserialized into Data; an empty body
    /// leaves Data null.
    /// </summary>
    public async Task<RestResponseWithData<T>> Get<T>(string routePart) where T : class
    {
        RestResponseWithData<T> restResponse = new RestResponseWithData<T>();
        try
        {
            HttpResponseMessage response = await _httpClient.GetAsync(GetUri(routePart));
            await HandleResponse<T>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponse> Post(string routePart)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            // Sends the POST with no request body.
            HttpResponseMessage response = await _httpClient.PostAsync(GetUri(routePart), null);
            HandleResponseStatus(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    /// <summary>
    /// The result is a plain RestResponse, so HandleResponse stores the body in Content but its
    /// type test fails and nothing is deserialized; T only types the request body.
    /// </summary>
    public async Task<RestResponse> Post<T>(string routePart, T data)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage response = await _httpClient.PostAsync(GetUri(routePart), GetContent(data));
            await HandleResponse<T>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponseWithData<TResponseData>> Post<TRequestData, TResponseData>(string routePart, TRequestData data)
    {
        RestResponseWithData<TResponseData> restResponse = new RestResponseWithData<TResponseData>();
        try
        {
            HttpResponseMessage response = await _httpClient.PostAsync(GetUri(routePart), GetContent(data));
            await HandleResponse<TResponseData>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    /// <summary>
    /// The multipart content is sent exactly as the caller built it, with no JSON serialization.
    /// </summary>
    public async Task<RestResponseWithData<TResponseData>> PostFormData<TResponseData>(string routePart, MultipartFormDataContent multipartContent)
    {
        RestResponseWithData<TResponseData> restResponse = new RestResponseWithData<TResponseData>();
        try
        {
            HttpResponseMessage response = await _httpClient.PostAsync(GetUri(routePart), multipartContent);
            await HandleResponse<TResponseData>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponse> Put<T>(string routePart, T data)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage response = await _httpClient.PutAsync(GetUri(routePart), GetContent(data));
            await HandleResponse<T>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponseWithData<TResponseData>> Put<TRequestData, TResponseData>(string routePart, TRequestData data)
    {
        RestResponseWithData<TResponseData> restResponse = new RestResponseWithData<TResponseData>();
        try
        {
            // PutAsJsonAsync serializes data itself rather than going through GetContent.
            HttpResponseMessage response = await _httpClient.PutAsJsonAsync(GetUri(routePart), data);
            await HandleResponse<TResponseData>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponse> Patch(string routePart)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage response = await _httpClient.PatchAsync(GetUri(routePart), null);
            HandleResponseStatus(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponse> Patch<T>(string routePart, T data)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage response = await _httpClient.PatchAsync(GetUri(routePart), GetContent(data));
            // Only the status is recorded; the response body is not read into Content here.
            HandleResponseStatus(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponseWithData<TResponseData>> Patch<TRequestData, TResponseData>(string routePart, TRequestData data)
    {
        RestResponseWithData<TResponseData> restResponse = new RestResponseWithData<TResponseData>();
        try
        {
            HttpResponseMessage response = await _httpClient.PatchAsJsonAsync(GetUri(routePart), data);
            await HandleResponse<TResponseData>(response, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    public async Task<RestResponse> Delete(string routePart)
    {
        RestResponse restResponse = new RestResponse();
        try
        {
            HttpResponseMessage httpResponseMessage = await _httpClient.DeleteAsync(GetUri(routePart));
            HandleResponseStatus(httpResponseMessage, restResponse);
        }
        catch (TaskCanceledException ex)
        {
            restResponse.Status = RestResponseStatus.Timeout;
            restResponse.ErrorMessage = ex.Message;
        }
        catch (Exception ex2)
        {
            restResponse.Status = RestResponseStatus.Error;
            restResponse.ErrorMessage = ex2.Message;
        }
        return restResponse;
    }

    private Uri GetUri(string routePart)
    {
        // A null or whitespace routePart targets the base URL alone. Example: base "A" with
        // routePart "items/5" gives "A/items/5". An invalid result throws UriFormatException,
        // which the caller's general catch turns into Error.
        return new Uri(string.IsNullOrWhiteSpace(routePart) ? _apiUrl : (_apiUrl + "/" + routePart));
    }

    private StringContent GetContent<T>(T data)
    {
        // A null data serializes to the JSON text null, so a body is still sent.
        string content = JsonSerializer.Serialize(data);
        return new StringContent(content, Encoding.UTF8, "application/json");
    }

    private async Task HandleResponse<T>(HttpResponseMessage response, RestResponse report)
    {
        // The body is read before the status is set, so Content holds error replies as well as
        // successful ones.
        report.Content = await response.Content.ReadAsStringAsync();
        HandleResponseStatus(response, report);
        if (!string.IsNullOrWhiteSpace(report.Content) && report is RestResponseWithData<T> restResponseWithData)
        {
            try
            {
                // If parsing fails on an error status, the JsonException is ignored and Data stays
                // unset. On a success status it escapes to the caller's catch, which sets Error
                // with the JSON message. Example: a 200 reply with body ok ends as Status Error.
                restResponseWithData.Data = JsonSerializer.Deserialize<T>(report.Content);
            }
            catch (JsonException) when (report.Status == RestResponseStatus.Error)
            {
            }
        }
    }

    private void HandleResponseStatus(HttpResponseMessage response, RestResponse report)
    {
        // HttpStatus is only set here, so it stays null when the request threw before any response
        // arrived.
        report.HttpStatus = response.StatusCode;
        if (response.IsSuccessStatusCode)
        {
            report.Status = RestResponseStatus.Success;
        }
        else
        {
            report.Status = RestResponseStatus.Error;
            // ErrorMessage is written only on failure; success leaves it as it was, which is null
            // for a fresh result.
            report.ErrorMessage = response.ReasonPhrase;
        }
    }
}
