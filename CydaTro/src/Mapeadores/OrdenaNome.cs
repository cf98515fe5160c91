/*
 * Sorts Cliente objects by Nome using string CompareTo, so the current culture decides the order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CydaTro.Objetos;
namespace CydaTro.Mapeadores
{
    public class OrdenaNome : IComparer<Cliente>
    {
        public int Compare(Cliente x, Cliente y)
        {
            return x.Nome.CompareTo(y.Nome);
        }
    }
}
