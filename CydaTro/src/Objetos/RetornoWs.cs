/*
 * Holds a web-service call's HTTP status, any exception and the returned object, typed as object.
 */
using System;
using System.Net;

namespace CydaTro.Objetos
{
    public class RetornoWs
    {
        public HttpStatusCode Status { get; set; }
        public Exception Ex { get; set; }
        public object ObjetoRetorno { get; set; }
    }
}
