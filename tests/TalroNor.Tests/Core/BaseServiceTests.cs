/*
 * Tests of the shared HTTP layer behind the app's services, run against a local HttpListener.
 * xUnit builds a new instance for each test, so each test gets its own free port in Api.BASE_URL
 * and its own temporary device folder in TALRONOR_DEVICE, where the SecureStorage stub keeps the
 * tokens. Dispose restores both globals and deletes the folder. Each test starts Serve before the
 * service call and awaits it after the call: Serve takes one request, records it and sends the
 * reply the call is waiting for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TalroNor.CORE.Models.Surveys;
using TalroNor.CORE.Services.Surveys;
using Xamarin.Essentials;
using Xunit;
using ZalteRio.Commons;
using ZalteRio.Exceptions;
using ZalteRio.Models.Errors;
using ZalteRio.Models.RequestObjects;
using ZalteRio.Services;

namespace TalroNor.Tests.Core
{
    // BaseService against a one-request-at-a-time HttpListener on a free loopback port.
    public sealed class BaseServiceTests : IDisposable
    {
        /// <summary>
        /// One field error. The typed call must surface its message, "Wrong code", as UserMessage.
        /// </summary>
        private const string Errors = "[{\"field\":\"token\",\"code\":\"INVALID\",\"message\":\"Wrong code\"}]";
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// These keep the process-wide values the class changes so that Dispose can restore them.
        /// Tests run one at a time, so no other test sees the changed values meanwhile.
        /// </summary>
        private readonly string _baseUrl = Api.BASE_URL;
        private readonly string _device = Environment.GetEnvironmentVariable("TALRONOR_DEVICE");
        private readonly string _folder = Directory.CreateTempSubdirectory("talronor-core-").FullName;

        /// <summary>
        /// The stub store works out DeviceFolder again on each call, so setting the variable here
        /// moves SecureStorage to the new folder at once. HttpListener prefixes must end with a
        /// slash, so "/" is added.
        /// </summary>
        public BaseServiceTests()
        {
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", _folder);
            Api.BASE_URL = "http://127.0.0.1:" + FreePort();
            _listener.Prefixes.Add(Api.BASE_URL + "/");
            _listener.Start();
        }

        public void Dispose()
        {
            _listener.Close();
            Api.BASE_URL = _baseUrl;
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", _device);
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Ordinary calls send the stored authToken as Auth-Token. The social login sends
        /// oAuthToken instead, plus a Platform header of Mobile. The bare body "100" is read as the
        /// int the caller asks for, and an empty 200 body comes back as null.
        /// </summary>
        [Fact]
        public async Task Answers_are_read_as_the_callers_type_with_the_token_the_call_needs()
        {
            await SecureStorage.SetAsync("authToken", "session-1");
            await SecureStorage.SetAsync("oAuthToken", "provider-1");

            var served = Serve(200, "100");
            Assert.Equal(100, await new HomePageService().ProfileCompleted("7"));
            var request = await served;
            Assert.Equal("GET /api/rest/participants/7/profile-completed-validation", request.Line);
            Assert.Equal("session-1", request.Headers["Auth-Token"]);

            served = Serve(200, "{\"authToken\":\"new-1\"}");
            Assert.Equal("new-1", (await new NonAuthenticationService().SocialMediaLogin("Google")).authToken);
            request = await served;
            Assert.Equal("POST /api/rest/social-media/Google/login", request.Line);
            Assert.Equal("provider-1", request.Headers["Auth-Token"]);
            Assert.Equal("Mobile", request.Headers["Platform"]);

            served = Serve(200, "");
            object submitted = await new SurveyService().SubmitSurvey("7", new TestDTO { Id = 3, AttemptId = 9 });
            Assert.Null(submitted);
            Assert.Equal("PUT /api/rest/participants/7/tests/3/attempts/9", (await served).Line);
        }

        /// <summary>
        /// VerifySMSCode returns an object, so a 400 answer comes back to it as the parsed JArray.
        /// Login returns a type, so a 401 answer throws HttpServerException, which carries the
        /// status and the first error's message. The login body puts "CNS:" in front of the user
        /// name, and a deviceId header is sent.
        /// </summary>
        [Fact]
        public async Task An_error_array_comes_back_to_object_calls_and_raises_for_typed_calls()
        {
            var service = new NonAuthenticationService();

            var served = Serve(400, Errors);
            var answer = await service.VerifySMSCode("123456", 4, "login");
            Assert.Equal("POST /api/rest/verify-login-sms?token=123456&phoneId=4&requestFrom=login", (await served).Line);
            Assert.Equal("INVALID", Assert.IsType<JArray>(answer).ToObject<List<ErrorMessageDTO>>()[0].code);

            served = Serve(401, Errors);
            var failure = await Assert.ThrowsAsync<HttpServerException>(() => service.Login(new UserLoginCredentials { userName = "ann@example.com", password = "pw" }));
            Assert.Equal(HttpStatusCode.Unauthorized, failure.StatusCode);
            Assert.Equal("Wrong code", failure.UserMessage);
            var request = await served;
            Assert.Contains("\"userName\":\"CNS:ann@example.com\"", request.Body);
            Assert.False(string.IsNullOrEmpty(request.Headers["deviceId"]));
        }

        /// <summary>
        /// FreePort stops its own listener, so nothing listens on the new port and the request
        /// fails. BaseService wraps the HttpRequestException in a ServiceException. Dispose still
        /// restores the original BASE_URL.
        /// </summary>
        [Fact]
        public async Task A_request_no_server_answers_raises_ServiceException()
        {
            Api.BASE_URL = "http://127.0.0.1:" + FreePort();
            var failure = await Assert.ThrowsAsync<ServiceException>(() => new HomePageService().ProfileCompleted("7"));
            Assert.IsType<HttpRequestException>(failure.InnerException);
        }

        /// <summary>
        /// Records the request line, headers and whole body before writing the reply. Close sends
        /// the status and body and ends the exchange.
        /// </summary>
        private async Task<(string Line, WebHeaderCollection Headers, string Body)> Serve(int status, string body)
        {
            var context = await _listener.GetContextAsync();
            var request = context.Request;
            var seen = (request.HttpMethod + " " + request.Url.PathAndQuery, (WebHeaderCollection)request.Headers, await new StreamReader(request.InputStream).ReadToEndAsync());
            context.Response.StatusCode = status;
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
            return seen;
        }

        /// <summary>
        /// Port 0 lets the system pick an unused loopback port. The listener is then stopped, so
        /// HttpListener can bind that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
