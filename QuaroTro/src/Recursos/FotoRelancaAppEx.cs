/*
 * Exception with no message or data; catchers can only tell it by type.
 */
using System;

namespace QuaroTro.Recursos
{
    public class FotoRelancaAppEx : Exception
    {
        public FotoRelancaAppEx()
        {

        }
    }
}
