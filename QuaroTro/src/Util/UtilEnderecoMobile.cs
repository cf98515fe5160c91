/*
 * Opens the address search page or the address entry page and returns the chosen Endereco through
 * a task completed by the view model's callback.
 */
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views.Endereco;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util
{
	public class UtilEnderecoMobile
    {
        /// <summary>
        /// Each read returns a new instance; nothing is kept between calls.
        /// </summary>
        public static UtilEnderecoMobile Instancia
        {
            get
            {
                return new UtilEnderecoMobile();
            }
        }

        /// <summary>
        /// Building and pushing the view both happen on the main thread. The page is popped before
        /// the result is set, even when the selection is null.
        /// </summary>
        public Task<Endereco> Pesquise(Gps PosicaoAtual = null)
        {
            var Ret = new TaskCompletionSource<Endereco>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var View = VelneviaNavegacao.ObtenhaView<PesquisaEnderecoViewModel, PesquisaEnderecoView>(PosicaoAtual);

                View.ViewModel.EnderecoSelecionado = new System.Action<Endereco>((e) =>
                {
                    VelneviaNavegacao.Voltar();
                    Ret.TrySetResult(e);
                });

                await VelneviaNavegacao.PushNavegacao(View, true);
            });
            return Ret.Task;
        }

        /// <summary>
        /// Unlike Pesquise, the view is built on the calling thread, and a null result completes
        /// the task without popping the page.
        /// </summary>
        public Task<Endereco> InformeEndereco(Gps posicaoAtual = null)
        {
            var Ret = new TaskCompletionSource<Endereco>();
            var View = VelneviaNavegacao.ObtenhaView<InformeEnderecoViewModel, InformeEnderecoView>(posicaoAtual);

            View.ViewModel.Endereco = new System.Action<Endereco>((e) =>
            {
                if(e != null)
                {
                    VelneviaNavegacao.Voltar(); 

                }
                Ret.TrySetResult(e);
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao(View, true);
            });
            return Ret.Task;
        }
    }
}
