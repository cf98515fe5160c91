/*
 * Declares an exception type whose three constructors pass any message and inner exception
 * unchanged to Exception.
 */
using System;

namespace CydaTro.Objetos.Exceptions
{
    public class SalveAssinaturaException : Exception
    {
        public SalveAssinaturaException() { }

        public SalveAssinaturaException(string message)
            : base(message) { }

        /// <summary>
        /// Wrapping a caught failure here keeps it as InnerException, preserving its stack trace.
        /// </summary>
        public SalveAssinaturaException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
