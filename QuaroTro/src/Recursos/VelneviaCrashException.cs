/*
 * Exception carrying at most a message; both constructors defer to System.Exception.
 */
using System;

namespace QuaroTro.Recursos
{
    public class VelneviaCrashException : Exception
    {
        public VelneviaCrashException()
        {
        }

        public VelneviaCrashException(string message) : base(message)
        {
        }
    }
}
