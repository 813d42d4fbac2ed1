using System.Net.Http;
using RestSharp.Portable.HttpClient.Impl;

namespace CyveTix
{
    /// <summary>
    /// Gives RestClient HttpClients that send through the platform's native handler.
    /// </summary>
    public class ModernHttpClientFactory : DefaultHttpClientFactory
    {
        protected override HttpMessageHandler CreateMessageHandler()
        {
            return new ModernHttpClient.NativeMessageHandler();
        }
    }
}
