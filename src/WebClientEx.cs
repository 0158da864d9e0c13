/*
 * WebClient subclass that remembers the last request and response it handled and exposes them
 * internally. When StaticClass.UseIpV4Only is set, each HTTP request gets a bind callback that
 * throws for an IPv6 remote endpoint.
 */
using SplitMediaLabs.Xsplit.AddinFramework.Classes;
using System;
using System.Net;
using System.Net.Sockets;

namespace Brivavan
{
    class WebClientEx : WebClient
    {
        WebRequest _request;
        WebResponse _response;

        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            // Both overloads store the response, so the synchronous and asynchronous paths alike
            // update WebResponse.
            return _response = base.GetWebResponse(request, result);
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            return _response = base.GetWebResponse(request);
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            _request = base.GetWebRequest(address);
            if (StaticClass.UseIpV4Only)
            {
                HttpWebRequest hreq = _request as HttpWebRequest;
                if (hreq != null)
                {
                    // Set on the ServicePoint, so it applies to every request sharing that host's
                    // service point. Returning null leaves the choice of local endpoint to the
                    // system.
                    hreq.ServicePoint.BindIPEndPointDelegate = delegate (ServicePoint servicePoint, IPEndPoint remoteEndPoint, int retryCount)
                    {
                        var remoteIpAddr = remoteEndPoint.ToString();
                        var baseUrl = servicePoint.Address.AbsoluteUri.ToString();
                        if (remoteEndPoint.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            throw new InvalidOperationException("don't use ipv6");
                        }
                        return null;
                    };
                }
            }
            return _request;
        }

        internal WebRequest WebRequest
        {
            get { return _request; }
        }

        internal WebResponse WebResponse
        {
            get { return _response; }
        }
    }
}
