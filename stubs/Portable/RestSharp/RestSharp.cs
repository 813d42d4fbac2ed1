// Stand-in for RestSharp.Portable and RestSharp.Portable.HttpClient: requests with parameters, sent for real through System.Net.Http.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace RestSharp.Portable
{
    public enum Method { GET, POST }

    // GetOrPost: query string on GET, form body on POST.
    public enum ParameterType { GetOrPost, QueryString, HttpHeader }

    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public ParameterType Type { get; set; }

        internal string Text => Value == null ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public interface IRestResponse
    {
        HttpStatusCode StatusCode { get; }
        string Content { get; }
    }

    public class RestRequest
    {
        public RestRequest(string resource) { Resource = resource; }

        public Method Method { get; set; } = Method.GET;
        public string Resource { get; set; }
        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public RestRequest AddParameter(string name, object value, ParameterType type = ParameterType.GetOrPost)
        {
            Parameters.Add(new Parameter { Name = name, Value = value, Type = type });
            return this;
        }

        public RestRequest AddOrUpdateParameter(string name, object value, ParameterType type = ParameterType.GetOrPost)
        {
            Parameters.RemoveAll(p => p.Type == type && p.Name == name);
            return AddParameter(name, value, type);
        }

        public RestRequest AddQueryParameter(string name, object value) => AddParameter(name, value, ParameterType.QueryString);

        public RestRequest AddHeader(string name, string value) => AddParameter(name, value, ParameterType.HttpHeader);
    }
}

namespace RestSharp.Portable.HttpClient
{
    public interface IHttpClientFactory
    {
        System.Net.Http.HttpClient CreateClient(RestClient client, RestRequest request);
    }

    public class RestClient
    {
        class Response : IRestResponse
        {
            public HttpStatusCode StatusCode { get; set; }
            public string Content { get; set; }
        }

        public RestClient(string baseUrl) { BaseUrl = baseUrl; }

        public string BaseUrl { get; }
        public IHttpClientFactory HttpClientFactory { get; set; }
        // When false, a status code other than 2xx throws.
        public bool IgnoreResponseStatusCode { get; set; }

        static bool InQuery(RestRequest request, Parameter p)
            => p.Type == ParameterType.QueryString || (p.Type == ParameterType.GetOrPost && request.Method == Method.GET);

        // Base URL and resource joined by one '/', then the query string.
        public Uri BuildUri(RestRequest request)
        {
            var url = BaseUrl ?? "";
            if (!string.IsNullOrEmpty(request.Resource))
                url = url.TrimEnd('/') + "/" + request.Resource.TrimStart('/');
            var query = string.Join("&", request.Parameters.Where(p => InQuery(request, p))
                .Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.Text)));
            if (query.Length > 0)
                url += (url.Contains("?") ? "&" : "?") + query;
            return new Uri(url);
        }

        public async Task<IRestResponse> Execute(RestRequest request)
        {
            var factory = HttpClientFactory ?? new Impl.DefaultHttpClientFactory();
            using (var http = factory.CreateClient(this, request))
            using (var message = new HttpRequestMessage(request.Method == Method.POST ? HttpMethod.Post : HttpMethod.Get, BuildUri(request)))
            {
                if (request.Method == Method.POST)
                    message.Content = new FormUrlEncodedContent(request.Parameters.Where(p => p.Type == ParameterType.GetOrPost)
                        .Select(p => new KeyValuePair<string, string>(p.Name, p.Text)));
                foreach (var header in request.Parameters.Where(p => p.Type == ParameterType.HttpHeader))
                {
                    if (message.Headers.TryAddWithoutValidation(header.Name, header.Text) || message.Content == null)
                        continue;
                    message.Content.Headers.Remove(header.Name);
                    message.Content.Headers.TryAddWithoutValidation(header.Name, header.Text);
                }
                using (var response = await http.SendAsync(message).ConfigureAwait(false))
                {
                    if (!IgnoreResponseStatusCode)
                        response.EnsureSuccessStatusCode();
                    return new Response { StatusCode = response.StatusCode, Content = await response.Content.ReadAsStringAsync().ConfigureAwait(false) };
                }
            }
        }
    }
}

namespace RestSharp.Portable.HttpClient.Impl
{
    public class DefaultHttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// The client and request are not read here, so no cookies, credentials or proxy from the
        /// client reach the handler, unlike RestSharp.Portable's own factory, which sets the
        /// handler up from them.
        /// </summary>
        public virtual System.Net.Http.HttpClient CreateClient(RestClient client, RestRequest request)
            => new System.Net.Http.HttpClient(CreateMessageHandler(), true);

        protected virtual HttpMessageHandler CreateMessageHandler() => new HttpClientHandler();
    }
}
