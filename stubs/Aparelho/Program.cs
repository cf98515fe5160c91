// Stand-in for the phone: starts the app as Android would and shows its screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

using Android;

namespace Aparelho
{
    public static class Program
    {
        static readonly object _saida = new object();
        static readonly AutoResetEvent _pronto = new AutoResetEvent(false);
        static readonly ManualResetEventSlim _primeiraTela = new ManualResetEventSlim();
        static string _ultima;
        static int _pedida;

        public static void Main(string[] args)
        {
            // The phone is set to Portuguese (Brazil), as the app's texts, amounts and dates expect.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
            var pasta = Environment.GetEnvironmentVariable("QUAROTRO_DADOS");
            if (string.IsNullOrEmpty(pasta))
                pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quarotro");
            pasta = Path.GetFullPath(pasta);
            Directory.CreateDirectory(pasta);
            Environment.SetEnvironmentVariable("QUAROTRO_DADOS", pasta);

            Hospedeiro.Inicie(pasta);
            Hospedeiro.Aviso += t => Escreva("! " + t);
            Pacotes.Telefone.Mudou += PecaVerificacao;
            Tela.Assine();

            var atividade = Hospedeiro.AtividadeInicial(typeof(global::ZalsaTra.Resource).Assembly);
            var aposReinicio = Array.IndexOf(args, "boot") >= 0;
            Hospedeiro.Poste(() => Execute(() =>
            {
                // Started with "boot": the phone has just restarted, Android starts the app's process for BOOT_COMPLETED only.
                if (aposReinicio)
                {
                    Hospedeiro.Boot();
                    return "boot";
                }
                if (atividade == null)
                    return "nenhuma atividade MainLauncher";
                Hospedeiro.InicieAtividade(atividade);
                return null;
            }));
            new Thread(Leia) { IsBackground = true, Name = "teclado" }.Start();
            new Thread(() => { while (true) { Thread.Sleep(250); PecaVerificacao(); } }) { IsBackground = true, Name = "tela" }.Start();

            Hospedeiro.RodeLaco();
            Environment.Exit(0);
        }

        // Commands from stdin, one a line; each runs on the UI loop and the next waits for the screen after it.
        static void Leia()
        {
            _primeiraTela.Wait(TimeSpan.FromSeconds(60));
            string linha;
            while ((linha = Console.ReadLine()) != null)
            {
                var partes = linha.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (partes.Length == 0)
                    continue;
                var comando = partes[0].ToLowerInvariant();
                var resto = partes.Length > 1 ? partes[1].Trim() : "";
                if (comando == "quit")
                    break;
                if (comando == "wait")
                {
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(resto, CultureInfo.InvariantCulture)));
                    continue;
                }
                var acao = Interprete(comando, resto);
                if (acao == null)
                {
                    Escreva("? comandos: tap N, type N texto, pick N i, swipe N left|right, back, answer texto, gps lat lon, push json, boot, notification N, photo arquivo, scan texto, draw N, wait s, quit");
                    continue;
                }
                Hospedeiro.Poste(() => Execute(acao));
                Hospedeiro.Poste(() => { Verifique(); _pronto.Set(); });
                _pronto.WaitOne();
            }
            Hospedeiro.Poste(Hospedeiro.Pare);
            Thread.Sleep(TimeSpan.FromSeconds(10));
            Escreva("! o laço da UI não responde");
            Environment.Exit(1);
        }

        static Func<string> Interprete(string comando, string resto)
        {
            var arg = resto.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            int n = 0;
            bool temN = arg.Length > 0 && int.TryParse(arg[0], out n);
            switch (comando)
            {
                case "tap" when temN:
                    return () => Com(n, Dedo.Toque);
                case "type" when temN:
                    return () => Com(n, a => Dedo.Digite(a, arg.Length > 1 ? arg[1] : ""));
                case "pick" when temN && arg.Length > 1 && int.TryParse(arg[1], out var i):
                    return () => Com(n, a => Dedo.Escolha(a, i));
                case "draw" when temN:
                    return () => Com(n, Dedo.Desenhe);
                case "swipe" when temN && arg.Length > 1 && (arg[1] == "left" || arg[1] == "right"):
                    return () => Com(n, a => Dedo.Deslize(a, arg[1] == "left"));
                case "back":
                    return Dedo.Volte;
                case "answer" when resto.Length > 0:
                    return () => Dedo.Responda(resto);
                case "gps" when arg.Length > 1:
                    var pos = resto.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    return () => { Hospedeiro.EntreguePosicao(double.Parse(pos[0], CultureInfo.InvariantCulture), double.Parse(pos[1], CultureInfo.InvariantCulture)); return null; };
                case "push" when resto.Length > 0:
                    return () => { Hospedeiro.EntreguePush(resto); return null; };
                case "boot":
                    return () => { Hospedeiro.Boot(); return null; };
                case "notification" when temN:
                    return () => Hospedeiro.ToqueNotificacao(n) == null ? "não há notificação " + n : null;
                case "photo" when resto.Length > 0:
                    return () =>
                    {
                        if (!File.Exists(resto))
                            return "não há o arquivo " + resto;
                        // To the camera or gallery that waits, else to the open file picker, else to the next pick.
                        if (Pacotes.Telefone.AguardaFoto)
                            Pacotes.Telefone.EntregueFoto(Path.GetFullPath(resto));
                        else
                            Hospedeiro.EntregueArquivo(resto);
                        return null;
                    };
                case "scan" when resto.Length > 0:
                    return () => { Pacotes.Telefone.EntregueLeitura(resto); return null; };
            }
            return null;
        }

        static string Com(int n, Func<Alvo, string> acao)
        {
            var alvos = Tela.Alvos;
            return n >= 1 && n <= alvos.Count ? acao(alvos[n - 1]) : "não há " + n;
        }

        static void Execute(Func<string> acao)
        {
            try
            {
                var resposta = acao();
                if (resposta != null)
                {
                    _primeiraTela.Set();
                    Escreva("? " + resposta);
                }
            }
            catch (Exception ex)
            {
                _primeiraTela.Set();
                Escreva("! erro: " + (ex.InnerException ?? ex).GetType().Name + ": " + (ex.InnerException ?? ex).Message);
            }
        }

        // Asks the UI loop, once at a time, to print the screen if it changed.
        public static void PecaVerificacao()
        {
            if (Interlocked.Exchange(ref _pedida, 1) == 0)
                Hospedeiro.Poste(() => { _pedida = 0; Verifique(); });
        }

        static void Verifique()
        {
            string texto;
            try
            {
                texto = Tela.Desenhe();
            }
            catch (Exception ex)
            {
                texto = "! tela: " + ex.GetType().Name + ": " + ex.Message;
            }
            if (texto == null || texto == _ultima)
                return;
            _ultima = texto;
            Escreva(texto.TrimEnd());
            _primeiraTela.Set();
        }

        static void Escreva(string texto)
        {
            lock (_saida)
                Console.Out.WriteLine(texto);
        }
    }
}
