/*
 * Keeps a shared in-memory list of debug messages and mirrors each one to the console view model
 * in Instancia, if one is set. All changes to the list happen under a lock on the list itself.
 * Recarregar replays the stored messages into the current view model.
 */
using System.Collections.Generic;

namespace CydaTro.Utilidades
{
    public static class Depuracao
    {
        static List<string> ListaDeInformacoes { get; } = new List<string>();
        public static IConsoleDeDepuracaoViewModel Instancia
        {
            get;
            set;
        }

        public static void Adicionar(string info)
        {
            try
            {
                lock (ListaDeInformacoes)
                {
                    if (string.IsNullOrEmpty(info))
                        return;

                    ListaDeInformacoes.Add(info);
                    Instancia?.Adicionar(info);
                }
                // Once more than 20 entries are held, the list and the view are cleared rather
                // than trimmed; for example, the 21st message is added and then everything is
                // removed.
                if (ListaDeInformacoes.Count > 20)
                    Limpar();
            }
            catch (System.Exception) { }
        }

        public static void Recarregar()
        {
            try
            {
                lock (ListaDeInformacoes)
                {
                    foreach (var item in ListaDeInformacoes)
                    {
                        // There is no null check here; if Instancia is null, the exception is
                        // caught and nothing is replayed.
                        Instancia.Adicionar(item);
                    }
                }
            }
            catch (System.Exception) { }
        }

        public static void Limpar()
        {
            lock (ListaDeInformacoes)
            {
                ListaDeInformacoes.Clear();
                Instancia?.Limpar();
            }
        }
    }
}
