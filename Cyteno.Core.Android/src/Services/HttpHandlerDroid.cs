/*
 * Supplies Android's AndroidClientHandler as the HttpMessageHandler, creating a new one on each
 * GetHandler call.
 */
using System.Net.Http;
using Xamarin.Android.Net;

namespace Cyteno.Core.Android.Services
{
    public class HttpHandlerDroid : Cyteno.Core.Interfaces.ICustomHttpHandlerService
    {
        public override HttpMessageHandler GetHandler()
        {
            return new AndroidClientHandler();
        }
    }
}
