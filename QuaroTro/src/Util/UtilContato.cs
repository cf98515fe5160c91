/*
 * Opens the new or edit contact page and returns the page's result as a task that completes when
 * the view model's NovoContato action fires.
 */
using QuaroTro.Telas.ViewModels.Contato;
using QuaroTro.Telas.Views.Contato;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Enumeradores;
using CydaTro.Objetos;

namespace QuaroTro.Util
{
	public class UtilContato
	{
        /// <summary>
        /// Created on the first read of Instancia and reused afterwards.
        /// </summary>
        private static UtilContato _Instancia;

		public static UtilContato Instancia
        {
            get
            {
                if(_Instancia == null)
                {
                    _Instancia = new UtilContato();
                }
                return _Instancia;
            }
        }

        /// <summary>
        /// Builds the view on the calling thread, and only the push is marshalled to the main
        /// thread. No Voltar call is made here, and the task stays pending until the action runs.
        /// </summary>
        public Task<ContatoGenerico> NovoContato(Cliente cliente = null, ContatoGenerico ContatoToEdit = null, ContatoCliente contatoClienteNovo = null, bool ehNovoCliente = false, bool ehOrcamento = false)
        {
            var Ret = new TaskCompletionSource<ContatoGenerico>();
            var View = VelneviaNavegacao.ObtenhaView<NovoContatoViewModel, NovoContatoView>(cliente, ContatoToEdit, contatoClienteNovo, ehNovoCliente, ehOrcamento);

            View.ViewModel.NovoContato = new System.Action<ContatoGenerico>((NovoContatoInput) =>
            {
                Ret.TrySetResult(NovoContatoInput);
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao(View, true);
            });
            return Ret.Task;
        }
    }
}
