/*
 * Holds a date range as two DateTime values, with no logic of its own.
 */
using System;
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class PaginaDataAppGestor
    {
        public DateTime DataInicio { get; set; }

        public DateTime DataFim { get; set; }
    }
}
