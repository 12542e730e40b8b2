/*
 * Tests the REST communicator over an HttpClient whose handler answers in memory, so no request
 * leaves the process. The handler keeps the last request for header and address checks and builds
 * its answer from a supplied function. The tests cover URL joining and headers, error and timeout
 * statuses, and how empty, JSON and non-JSON bodies are reported.
 */
using System.Net;
using QUAVOVIK.MAUI.Communication.Rest;

namespace QUAVOVIK.Common.Tests;

public class RestCommunicatorTests
{
    private sealed class Handler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        public HttpRequestMessage Last;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Only the most recent request is kept.
            Last = request;
            return Task.FromResult(answer(request));
        }
    }

    private record Item(string Name);

    [Fact]
    public async Task Get_sends_key_and_token_and_reads_the_payload()
    {
        var handler = new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"Name\":\"a\"}") });
        var rest = new RestCommunicator("http://host/api", "key", new HttpClient(handler));
        rest.SetBearerAuthorizationHeader("tok");

        var response = await rest.Get<Item>("v1/item");

        Assert.Equal(RestResponseStatus.Success, response.Status);
        Assert.Equal("a", response.Data.Name);
        // The relative path is appended after the base path, so "/api" is kept in the address.
        Assert.Equal("http://host/api/v1/item", handler.Last.RequestUri.ToString());
        Assert.Equal("key", handler.Last.Headers.GetValues("X-Api-Key").Single());
        Assert.Equal("tok", handler.Last.Headers.Authorization.Parameter);
    }

    [Fact]
    public async Task Error_status_and_timeout_are_reported()
    {
        var notFound = new RestCommunicator("http://host", null, new HttpClient(new Handler(_ => new HttpResponseMessage(HttpStatusCode.NotFound))));
        // The handler throws TaskCanceledException the way a timed-out HttpClient call does.
        var timeout = new RestCommunicator("http://host", null, new HttpClient(new Handler(_ => throw new TaskCanceledException())));

        var missing = await notFound.Get("x");
        var late = await timeout.Get("x");

        Assert.Equal(RestResponseStatus.Error, missing.Status);
        Assert.Equal(HttpStatusCode.NotFound, missing.HttpStatus);
        // The cancellation is reported as Timeout rather than thrown to the caller.
        Assert.Equal(RestResponseStatus.Timeout, late.Status);
    }

    [Fact]
    public async Task A_refused_delete_is_an_error_an_empty_success_body_is_success_and_an_error_body_is_read_when_it_is_json()
    {
        // The handler answers by path; "gone" matches no case and falls through to 404.
        var rest = new RestCommunicator("http://host", null, new HttpClient(new Handler(request => request.RequestUri.AbsolutePath switch
        {
            "/empty" => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("") },
            "/json" => new HttpResponseMessage(HttpStatusCode.PreconditionFailed) { Content = new StringContent("{\"Name\":\"a\"}") },
            "/text" => new HttpResponseMessage(HttpStatusCode.BadGateway) { Content = new StringContent("<html>down</html>") },
            _ => new HttpResponseMessage(HttpStatusCode.NotFound)
        })));

        var deleted = await rest.Delete("gone");
        var empty = await rest.Get<Item>("empty");
        var json = await rest.Get<Item>("json");
        var text = await rest.Get<Item>("text");

        Assert.Equal((RestResponseStatus.Error, HttpStatusCode.NotFound), (deleted.Status, deleted.HttpStatus));
        Assert.Equal(RestResponseStatus.Success, empty.Status);
        // A failing status is still an error, but a JSON body is read into Data.
        Assert.Equal((RestResponseStatus.Error, "a"), (json.Status, json.Data.Name));
        // A non-JSON body is not parsed; the error message is the status's standard reason phrase,
        // not the HTML text.
        Assert.Equal((RestResponseStatus.Error, "Bad Gateway"), (text.Status, text.ErrorMessage));
    }
}
