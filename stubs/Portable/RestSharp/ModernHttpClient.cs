// Stand-in for ModernHttpClient: the native message handler is the platform's HttpClientHandler here.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler { }
}
