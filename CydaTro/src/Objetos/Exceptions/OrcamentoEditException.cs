/*
 * Exception type whose only constructor hands the message to Exception.
 */
using System;

namespace CydaTro.Objetos.Exceptions
{
    public class OrcamentoEditException : Exception
    {
        public OrcamentoEditException(string mensagem) : base(mensagem)
        {
        }
    }
}
