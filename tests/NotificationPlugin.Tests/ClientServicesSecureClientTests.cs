/*
 * Runs ClientServicesSecureClient against an in-process TextMessageService on a free loopback
 * port. A posted TextMessageDTO must arrive with its fields, a wrong password must throw
 * HttpRequestException with message Unauthorized, and an unknown path must give null. xUnit makes
 * a new instance, and so a new service and port, for each test.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using NotificationPlugin.DTO;
using RisService;
using Xunit;

namespace NotificationPlugin.Tests
{
    public class ClientServicesSecureClientTests
    {
        private const string Login = "dispecer";
        private const string Password = "heslo";

        private readonly string _address;
        private readonly TextMessageService _service;

        public ClientServicesSecureClientTests()
        {
            // Port 0 lets the system choose a free port, which the listener frees again so the
            // service can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            _service = new TextMessageService(_address, Login, Password);
            _service.Start();
        }

        [Fact]
        public void PostedTextMessageReachesTheService()
        {
            var client = new ClientServicesSecureClient();
            client.Initialize(_address, Login, Password);

            var response = client.CallPost<HttpResponseMessage>("api/textmessage", new TextMessageDTO { RegisterNumber = "42", Text = "Ahoj" });

            Assert.NotNull(response);
            // Messages can be read right after CallPost because Answer adds the message before it
            // closes the response.
            var message = Assert.Single(_service.Messages);
            Assert.Equal("42", (string)message["RegisterNumber"]);
            Assert.Equal("Ahoj", (string)message["Text"]);
        }

        [Fact]
        public void FailingStatusesThrowOnlyForUnauthorized()
        {
            var message = new TextMessageDTO { RegisterNumber = "0", Text = "Ahoj" };

            var wrongPassword = new ClientServicesSecureClient(_address, Login, "spatne");
            var exception = Assert.Throws<HttpRequestException>(() => wrongPassword.CallPost<HttpResponseMessage>("api/textmessage", message));
            Assert.Equal("Unauthorized", exception.Message);
            // The service answers 404 for any path but api/textmessage, and for that status the
            // client gives null rather than throwing.
            Assert.Null(new ClientServicesSecureClient(_address, Login, Password).CallPost<HttpResponseMessage>("api/unknown", message));
        }
    }
}
