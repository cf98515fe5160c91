/*
 * Response data carrying two URL strings: one for the web service and one for SignalR.
 */
using System;

namespace CydaTro.RetornosWs
{
    public class RetornoWsConfigOnPremise
    {
        public String UrlWebService { get; set; }
        public String UrlSignalR { get; set; }
    }
}
