// Stand-in for the RIS dispatching "client services" REST service: only POST api/textmessage,
// the one call NotificationPlugin makes, with Basic credentials.
// Start: dotnet run --project stubs/RisService -- <listen prefix> <login> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace RisService
{
    public class TextMessageService
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _path;
        private readonly string _authorization;

        public TextMessageService(string prefix, string login, string password)
        {
            _listener.Prefixes.Add(prefix);
            _path = new Uri(prefix).AbsolutePath + "api/textmessage";
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
        }

        /// <summary>
        /// The messages taken, each with the IDTextMessage it was given.
        /// </summary>
        public List<JsonObject> Messages { get; } = new List<JsonObject>();

        public static void Main(string[] args)
        {
            new TextMessageService(args[0], args[1], args[2]).Start();
            Console.WriteLine("RIS service stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                    Answer(_listener.GetContext());
            }) { IsBackground = true }.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != _path)
                response.StatusCode = (int)HttpStatusCode.NotFound;
            else if (request.Headers["Authorization"] != _authorization)
                response.StatusCode = (int)HttpStatusCode.Unauthorized;
            else
            {
                var message = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()).AsObject();
                lock (Messages)
                {
                    message["IDTextMessage"] = Messages.Count + 1;
                    Messages.Add(message);
                }
                Console.WriteLine(message.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            }
            response.Close();
        }
    }
}
