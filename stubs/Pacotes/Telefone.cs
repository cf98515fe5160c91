// Not a package: the meeting point between the package stand-ins of this folder and the phone (stubs/Aparelho).
// What the stand-ins show (dialogs, toasts, loading, an open camera or scanner) is listed here; the phone
// answers a dialog, hands the next photo or code reading, and revokes permissions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Pacotes
{
    public static class Telefone
    {
        internal static readonly object Trava = new object();
        static readonly List<Dialogo> dialogos = new List<Dialogo>();
        static readonly List<string> avisos = new List<string>();

        internal static readonly Entrega Fotos = new Entrega();
        internal static readonly Entrega Leituras = new Entrega();

        /// <summary>Raised after a dialog, a toast/loading text or the popup stack changes.</summary>
        public static event Action Mudou;

        /// <summary>Open dialogs, oldest first.</summary>
        public static IReadOnlyList<Dialogo> Dialogos
        {
            get { lock (Trava) return dialogos.ToArray(); }
        }

        /// <summary>Toasts and loading texts on screen, and "Câmera aberta"-like notes while a camera, gallery or scanner waits.</summary>
        public static IReadOnlyList<string> Avisos
        {
            get { lock (Trava) return avisos.ToArray(); }
        }

        /// <summary>Permissions the user took back; every other permission is granted.</summary>
        public static ISet<Permission> PermissoesRevogadas { get; } = new HashSet<Permission>();

        /// <summary>The file the open (or next) camera or gallery pick returns; null cancels an open one.</summary>
        public static void EntregueFoto(string caminho)
        {
            if (caminho != null && !File.Exists(caminho))
                throw new FileNotFoundException("Foto não encontrada", caminho);
            Fotos.Entregue(caminho);
        }

        /// <summary>Whether a camera or gallery is open, waiting for the phone's photo.</summary>
        public static bool AguardaFoto => Fotos.Aguardando;

        /// <summary>The text the open (or next) code scanner reads; null cancels an open one.</summary>
        public static void EntregueLeitura(string texto)
        {
            Leituras.Entregue(texto);
        }

        internal static string PastaDados => Android.Hospedeiro.PastaDados;

        internal static void Abra(Dialogo dialogo)
        {
            lock (Trava) dialogos.Add(dialogo);
            Notifique();
        }

        internal static void Feche(Dialogo dialogo)
        {
            bool estava;
            lock (Trava) estava = dialogos.Remove(dialogo);
            if (estava)
                Notifique();
        }

        internal static void Mostre(string aviso)
        {
            lock (Trava) avisos.Add(aviso);
            Notifique();
        }

        internal static void Retire(string aviso)
        {
            bool estava;
            lock (Trava) estava = avisos.Remove(aviso);
            if (estava)
                Notifique();
        }

        internal static void Notifique()
        {
            Mudou?.Invoke();
        }
    }

    /// <summary>
    /// One dialog on screen. Tipo is "texto" (asks for a text, Opcoes are its buttons) or "confirmacao" (one
    /// of Opcoes). Responda closes it and hands the answer to the code that opened it.
    /// </summary>
    public sealed class Dialogo
    {
        readonly Action<string> aoResponder;

        internal Dialogo(string tipo, string titulo, string mensagem, string[] opcoes, bool pedeTexto, Action<string> aoResponder)
        {
            Tipo = tipo;
            Titulo = titulo;
            Mensagem = mensagem;
            Opcoes = opcoes;
            PedeTexto = pedeTexto;
            this.aoResponder = aoResponder;
        }

        public string Tipo { get; }
        public string Titulo { get; }
        public string Mensagem { get; }
        public string[] Opcoes { get; }
        public bool PedeTexto { get; }

        /// <summary>An answer the dialog can't take (not one of Opcoes, a date that doesn't parse) throws and leaves it open.</summary>
        public void Responda(string resposta)
        {
            if (!PedeTexto && Array.IndexOf(Opcoes, resposta) < 0)
                throw new ArgumentException("Responda com uma das opções: " + string.Join(", ", Opcoes));
            if (!Telefone.Dialogos.Contains(this))
                throw new InvalidOperationException("Este diálogo já foi fechado");
            aoResponder(resposta);
            Telefone.Feche(this);
        }
    }

    /// <summary>What the phone hands to a waiting camera or scanner: kept for the next one when none waits.</summary>
    internal sealed class Entrega
    {
        readonly Queue<string> entregues = new Queue<string>();
        TaskCompletionSource<string> espera;
        string aviso;

        public bool Aguardando
        {
            get { lock (Telefone.Trava) return espera != null; }
        }

        public Task<string> Aguarde(string avisoDeEspera)
        {
            lock (Telefone.Trava)
            {
                if (espera != null)
                    return espera.Task;
                if (entregues.Count > 0)
                    return Task.FromResult(entregues.Dequeue());
                espera = new TaskCompletionSource<string>();
                aviso = avisoDeEspera;
            }
            Telefone.Mostre(avisoDeEspera);
            return espera.Task;
        }

        public void Entregue(string valor)
        {
            TaskCompletionSource<string> aguardando;
            lock (Telefone.Trava)
            {
                aguardando = espera;
                espera = null;
                if (aguardando == null && valor != null)
                    entregues.Enqueue(valor);
            }
            if (aguardando == null)
                return;
            Telefone.Retire(aviso);
            aguardando.TrySetResult(valor);
        }

        public void Feche()
        {
            Entregue(null);
        }
    }
}
