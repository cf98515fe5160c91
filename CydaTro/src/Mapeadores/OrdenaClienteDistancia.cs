/*
 * Sorts Cliente objects in ascending order of their Distancia values by comparing them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CydaTro.Objetos;
namespace CydaTro.Mapeadores
{
    public class OrdenaClienteDistancia : IComparer<Cliente>
    {
        public int Compare(Cliente x, Cliente y)
        {
            return x.Distancia.CompareTo(y.Distancia);
        }
    }
}
