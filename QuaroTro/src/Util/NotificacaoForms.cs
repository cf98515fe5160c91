/*
 * Singleton that sends local notifications through the platform IControladorDeNotificacaoMobile,
 * after checking push permission and isSafe. The simple overloads log and rethrow failures. The
 * queue overload drains the queue. For each item it saves the notification through
 * ServicoDeNotificacaoMobile, raises the unseen-item event for the Notificacoes menu when the save
 * returns a record, and shows a banner for that saved copy only when push is allowed and
 * GeraBanner is true.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Controladores;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    public class NotificacaoForms
    {
        private static NotificacaoForms _Instancia;

        public static NotificacaoForms Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new NotificacaoForms();
                return _Instancia;
            }
        }

        public async Task NotifiqueExemplo()
        {
            try
            {
                if (await UtilPermissao.Instancia.PodeNotificarPushAsync() && UtilDependencyService.Instancia.isSafe)
                    DependencyService.Get<IControladorDeNotificacaoMobile>(DependencyFetchTarget.GlobalInstance).NotifiqueExemplo();
            }
            catch (Exception ex)
            {
                ex.TrateExcessao(false);
                throw;
            }
        }


        public async Task NotifiqueAsync(string Titulo, string Texto)
        {
            try
            {
                if (await UtilPermissao.Instancia.PodeNotificarPushAsync() && UtilDependencyService.Instancia.isSafe)
                    DependencyService.Get<IControladorDeNotificacaoMobile>(DependencyFetchTarget.GlobalInstance).Notifique(Titulo, Texto);
            }
            catch (Exception ex)
            {
                ex.TrateExcessao(false);
                throw;
            }
        }
        public async Task NotifiqueAsync(NotificacaoMobile N, bool GeraBanner = true)
        {
            // Wraps the single notification in a new queue so that it follows the same
            // save-then-banner path as a batch.
            ConcurrentQueue<NotificacaoMobile> FilaNotificacao = new ConcurrentQueue<NotificacaoMobile>();
            FilaNotificacao.Enqueue(N);
            await NotifiqueAsync(FilaNotificacao, GeraBanner);
        }
        public async Task NotifiqueAsync(ConcurrentQueue<NotificacaoMobile> fila, bool GeraBanner)
        {
            // Items are taken from the queue as they are processed. If a save throws, nothing
            // catches it here, so draining stops and the remaining items stay queued.
            while (fila.TryDequeue(out NotificacaoMobile N))
            {
                NotificacaoMobile NotSave = ServicoDeNotificacaoMobile.Instancia.SalveNotificacao(N);
                if (NotSave != null)
                    CentralDeEventos.LanceEventoItemNaoVisualizado(Enumeradores.Menu.Notificacoes);
                // A null save result skips both the event and the banner. The permission check is
                // awaited before GeraBanner is tested, so it runs for every saved item even when
                // no banner is wanted.
                if (NotSave != null && await UtilPermissao.Instancia.PodeNotificarPushAsync() && GeraBanner)
                    if (UtilDependencyService.Instancia.isSafe)
                        DependencyService.Get<IControladorDeNotificacaoMobile>(DependencyFetchTarget.GlobalInstance).Notifique(NotSave);
            }

        }
    }
}
