/*
 * Sends JSON HTTP requests with Basic authentication to one REST service and turns each response
 * into a typed result. The base address and credentials are stored in fields, set either by the
 * three-argument constructor or by Initialize. Every Call method builds its own HttpClient from
 * those fields, so relative URLs resolve against the base address and the fields have to be set
 * first. Each call blocks on the async request. A success yields the deserialized body, 401
 * throws, and any other status yields default(T).
 */
using GisCore;
using NLog;
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;


namespace NotificationPlugin
{
    /// <summary>
    /// Exported under the IClientServicesClient contract, which is the contract the plugin imports
    /// it by.
    /// </summary>
    [Export(typeof(IClientServicesClient))]
    public class ClientServicesSecureClient : IClientServicesClient
    {
        private Uri _baseAddress;
        /// <summary>
        /// Holds the precomputed "Basic" header that is copied onto every request's Authorization
        /// header.
        /// </summary>
        private AuthenticationHeaderValue _authenticationHeaderValue;
        /// <summary>
        /// One Accept value shared by all calls, so every request asks for JSON.
        /// </summary>
        private MediaTypeWithQualityHeaderValue _mediaTypeWithQualityHeaderValue = new MediaTypeWithQualityHeaderValue("application/json");

        /// <summary>
        /// Used when the part is created by composition, which leaves both fields null until
        /// Initialize runs.
        /// </summary>
        public ClientServicesSecureClient()
            : base()
        {
        }

        public ClientServicesSecureClient(string baseAddress, string login, string password)
        {
            _baseAddress = new Uri(baseAddress);
            // Credentials are joined with a colon, UTF-8 encoded and Base64 encoded; login "a"
            // with password "b" gives "a:b", which becomes "YTpi".
            _authenticationHeaderValue = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password)));
        }

        /// <summary>
        /// Overwrites both fields with the same encoding the constructor uses, so it can
        /// reconfigure an existing instance.
        /// </summary>
        public void Initialize(string baseAddress, string userName, string password)
        {
            _baseAddress = new Uri(baseAddress);
            _authenticationHeaderValue = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
        }

        public T CallGet<T>(string url, object parameter)
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = _authenticationHeaderValue;
            client.BaseAddress = _baseAddress;
            // Clearing first leaves exactly one Accept value on the request.
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(_mediaTypeWithQualityHeaderValue);
            // Blocking on .Result ties up the calling thread until the response arrives, and a
            // transport failure surfaces wrapped in an AggregateException.
            HttpResponseMessage response = client.GetAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
                // The body is read with media-type formatters chosen by the response Content-Type.
                return response.Content.ReadAsAsync<T>().Result;
            }
            // Unauthorized is the only status that throws. A 404 or 500 falls through to
            // default(T), which is null for reference types and zero for numbers.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpRequestException("Unauthorized");
            }
            return default(T);
        }

        /// <summary>
        /// Posts the parameter as JSON and reads the response body as JSON into T; for T
        /// HttpResponseMessage, a success gives the (disposed) response itself, whatever its body.
        /// </summary>
        public T CallPost<T>(string url, object parameter)
        {
            // Both the client and the response are disposed on every exit path from these blocks.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = _authenticationHeaderValue;
                client.BaseAddress = _baseAddress;
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(_mediaTypeWithQualityHeaderValue);
                using (HttpResponseMessage response = client.PostAsJsonAsync(url, parameter).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        if (typeof(T) == typeof(HttpResponseMessage))
                            return (T)(object)response;
                        return response.Content.ReadAsAsync<T>().Result;
                    }
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new HttpRequestException("Unauthorized");
                    }
                    return default(T);
                }
            }
        }

        /// <summary>
        /// Sends the parameter as a JSON body, with the same result rules as CallGet.
        /// </summary>
        public T CallPut<T>(string url, object parameter)
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = _authenticationHeaderValue;
            client.BaseAddress = _baseAddress;
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(_mediaTypeWithQualityHeaderValue);

            HttpResponseMessage response = client.PutAsJsonAsync(url, parameter).Result;
            if (response.IsSuccessStatusCode)
            {
                return response.Content.ReadAsAsync<T>().Result;
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpRequestException("Unauthorized");
            }
            return default(T);
        }

        public T CallDelete<T>(string url, object parameter)
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = _authenticationHeaderValue;
            client.BaseAddress = _baseAddress;
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(_mediaTypeWithQualityHeaderValue);
            // A DELETE is sent with no request body.
            HttpResponseMessage response = client.DeleteAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
                return response.Content.ReadAsAsync<T>().Result;
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpRequestException("Unauthorized");
            }
            return default(T);
        }


    }
}
