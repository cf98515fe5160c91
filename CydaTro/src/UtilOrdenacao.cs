/*
 * Provides comparers that order Gps readings ascending, either by their Precisao value or by their
 * distance from the previous position.
 */
using CydaTro.Objetos;
using System;
using System.Collections;
using System.Collections.Generic;

public class UtilOrdenacao
{
    public UtilOrdenacao()
    {
    }

    public class OrdenaPosicaoByPrecisao : IComparer<Gps>
    {
        public int Compare(Gps x, Gps y)
        {
            return x.Precisao.CompareTo(y.Precisao);
        }
    }

    public class OrdenaPosicaoByDistancia : IComparer<Gps>
    {
        public int Compare(Gps x, Gps y)
        {
            return x.DistanciaUltimaPosicao.CompareTo(y.DistanciaUltimaPosicao);
        }
    }
}
