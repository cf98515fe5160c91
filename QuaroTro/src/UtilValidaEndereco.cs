/*
 * Decides whether a client's address needs correction and, if so, lets a permitted user fix it on
 * a pushed screen, exposing the outcome as an awaitable bool.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Views;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro;
using Xamarin.Forms;

namespace QuaroTro
{
    public class UtilValidaEndereco
    {
        /// <summary>
        /// Returns a new instance on every access; nothing is cached.
        /// </summary>
        public static UtilValidaEndereco Instancia
        {
            get
            {
                return new UtilValidaEndereco();
            }
        }

        /// <summary>
        /// The task completes true at once when the client is null or needs no correction.
        /// Otherwise it completes later from the main thread, with false if the logged-in user
        /// cannot edit client addresses, or else with the value passed to the view model's
        /// Resultado command. TrySetResult keeps the first result and ignores any later one.
        /// </summary>
        public Task<bool> ValideEndereco(Cliente C, Gps PosicaoAtual, Enumeradores.ValidacaoEndereco ContextoValidacao)
        {
            var Ret = new TaskCompletionSource<bool>();

            try
            {
                if (C != null && ValidaEndereco(C, PosicaoAtual))
                {
                    Device.BeginInvokeOnMainThread(async () => {

                        if (!UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
                        {
                            Ret.TrySetResult(false);
                            return;
                        }

                        var ViewValEndereco = VelneviaNavegacao.ObtenhaView<ValidaEnderecoViewModel, ValidaEnderecoView>(C, PosicaoAtual, ContextoValidacao);

                        await VelneviaNavegacao.PushNavegacao(ViewValEndereco);

                        // Resultado is set after the push completes. A true result pops the screen
                        // before completing, while false completes without navigating back.
                        ViewValEndereco.ViewModel.Resultado = new Xamarin.Forms.Command<bool>((b) =>
                        {
                            if (b)
                            {
                                VelneviaNavegacao.Voltar();
                            }
                            Ret.TrySetResult(b);
                        });
                    });
                }
                else
                {
                    Ret.TrySetResult(true);
                }
            }
            catch (Exception Ex)
            {
                // Only exceptions thrown before the main-thread work is queued land here; they are
                // shown on screen and the task completes false.
                UtilEx.MostreExTela(Ex);
                Ret.TrySetResult(false);
            }

            return Ret.Task;
        }

        /// <summary>
        /// True means the address needs correction: the client has no geolocation, or the device is
        /// outside its check-in radius. A null position never triggers it.
        /// </summary>
        private bool ValidaEndereco(Cliente C, Gps G)
        {
            if (!C.GeoLocalizacaoOK)
                return true;

            if (G == null || UtilGps.EstaNoRaioDeCheckIn(G.Latitude, G.Longitude, C.Latitude, C.Longitude))
                return false;

            return true;
        }
    }
}
