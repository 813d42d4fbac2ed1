/*
 * Sends GET requests to a maps web API and deserializes JSON from 200 replies into the requested
 * type. The base address comes from MAPS_API_URL, or from the built-in default when that is unset.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using RestSharp.Portable.HttpClient;
using RestSharp.Portable;
using CyveTix.Helpers;
using CyveTix.Model;
using RestRequest = RestSharp.Portable.RestRequest;
using System.Threading.Tasks;

namespace CyveTix
{
    public class GoogleClient
    {
        const string liveserver = "https://maps.googleapis.com/maps/api/";
        public string BaseWebServiceURL = Environment.GetEnvironmentVariable("MAPS_API_URL") ?? liveserver;

        private readonly RestClient _restClient;

        public GoogleClient()
        {
            _restClient = new RestClient(BaseWebServiceURL) { HttpClientFactory = new ModernHttpClientFactory(), IgnoreResponseStatusCode = true };
        }

        public async Task<T> ExecuteGet<T>(RestRequest request) where T : new()
        {
            request.Method = RestSharp.Portable.Method.GET;

            var response = await _restClient.Execute(request);
            
            if (response.StatusCode == HttpStatusCode.OK)
            {               

                return JsonConvert.DeserializeObject<T>(response.Content);
            }       

            // Any other status yields default(T), with no logging or retry; because status codes
            // are ignored by the client, these arrive as responses instead of exceptions.
            return default(T);
        }
    }
}
