/*
 * Opens client pages and starts phone calls or map navigation for a Cliente, turning page
 * callbacks into awaitable tasks. NovoCliente pushes a view on the main thread and returns a
 * TaskCompletionSource task that the view's command completes. Telefone and TelefoneCorporativo
 * gather phone numbers and let ObtenhaNumeroParaLigar ask the user to pick one when there are
 * several. They then pass the chosen number to FacaLigacao. Navegue chooses between validating a
 * synced client's address first and going straight to the stored coordinates.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Telas.Views.Endereco;
using QuaroTro.Telas.Views.Pesquisa;
using QuaroTro.Util;
using Plugin.Permissions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Enumeradores;

namespace QuaroTro.Util
{
    public class UtilCliente
    {
        /// <summary>
        /// Each read returns a new UtilCliente, and the class has no fields, so no state is shared
        /// between uses.
        /// </summary>
        public static UtilCliente Instancia
        {
            get 
            {
                return new UtilCliente();
            }
        }

        /// <summary>
        /// Waits in two stages: first until the main-thread block has pushed the page or failed,
        /// then until the page's NovoCliente command supplies a Cliente. The task stays pending if
        /// that command never runs.
        /// </summary>
        public async Task<Cliente> NovoCliente(bool ehByTarefaNoLocal, Gps PosicaoAtual = null, Cliente cliente = null, bool ehTaskParaColaborador = false)
        {
            // Starts at zero, so WaitAsync below blocks until one of two releases happens. The
            // main-thread block releases it in its finally, or the catch releases it when
            // scheduling itself throws.
            var semaforoLocal = new SemaphoreSlim(0);
            // Only set when BeginInvokeOnMainThread itself throws; failures inside the queued
            // block do not reach it.
            Exception erro = null;
            var Ret = new TaskCompletionSource<Cliente>();
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var ViewNovoCliente = VelneviaNavegacao.ObtenhaView<NovoClienteViewModel, NovoClienteView>(ehByTarefaNoLocal, PosicaoAtual, cliente, ehTaskParaColaborador);
                        ViewNovoCliente.NovoCliente = new Command<Cliente>((input) =>
                        {
                            // A null input leaves the page on the stack but still completes the
                            // task with null. A non-null input pops the page before completing.
                            if (input != null)
                            {
                                VelneviaNavegacao.Voltar();
                            }
                            // TrySetResult ignores every call after the first, so running the
                            // command again cannot throw.
                            Ret.TrySetResult(input);
                        });

                        // ContinueWith runs SetCmd once the push task finishes, whether it
                        // succeeded or faulted.
                        await VelneviaNavegacao.PushNavegacao(ViewNovoCliente, true).ContinueWith((R) =>
                        {
                            ViewNovoCliente.SetCmd();
                        });
                    }
                    finally
                    {
                        // Released in finally so the outer WaitAsync cannot hang if building or
                        // pushing the view throws.
                        semaforoLocal.Release();
                    }
                });
            }
            catch (Exception ex)
            {
                erro = ex;
                semaforoLocal.Release();
            }
            await semaforoLocal.WaitAsync();
            if (erro != null)
            {
                throw erro;
            }
            return await Ret.Task;
        }

        /// <summary>
        /// Queues the push of the client detail page and returns at once; the caller cannot await
        /// or observe when the page appears.
        /// </summary>
        public void ShowDetalhesDoCliente(Cliente C, bool showBotaoNovoCliente = true)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<ClienteShowViewModel, ClienteShowView>(true, C, showBotaoNovoCliente);
            });
        }

        /// <summary>
        /// Being async void, it cannot be awaited, so every exception is caught here and shown
        /// through UtilEx. With ehListaContato true, only the client's own numbers are offered and
        /// stored contacts are left out.
        /// </summary>
        public async void Telefone(Cliente Cliente, bool ehListaContato = false)
        {
            try
            {
                bool isCall = false;
                // Loads stored contacts by the client's absolute and internal codes. Their count
                // decides whether a number can still be offered when Contato is empty.
                var listContato = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(Cliente.CodigoAbsoluto), Cliente.CodigoInterno);
                if (!string.IsNullOrEmpty(Cliente.Contato) || listContato.Count > 0)
                {
                    var dic = new Dictionary<string, string>();
                    // Strips "(", ")", spaces and hyphens, so "(11) 5555-1234" becomes
                    // "1155551234". A null Contato is treated as empty, so only the stored contacts
                    // are offered.
                    var Numero = (Cliente.Contato ?? string.Empty).Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", "");

                    // An empty number yields no entries; otherwise each comma-separated piece
                    // becomes one entry.
                    foreach (var Item in string.IsNullOrEmpty(Numero) ? new string[0] : Numero.Split(','))
                    {
                        // The current count is appended to each key so equal names stay distinct:
                        // two numbers for Ana give Ana0 and Ana1. ObtenhaNumeroParaLigar removes
                        // that last character again for display.
                        dic.Add(Cliente.NomeFormatado + dic.Count.ToString(), Item);
                    }

                    if (listContato.Count > 0 && !ehListaContato)
                    {
                        foreach (var Item in listContato)
                        {
                            dic.Add(Item.Nome + dic.Count.ToString(), Item.Telefone);
                        }
                    }

                    // With exactly one entry, its value is passed as N, which
                    // ObtenhaNumeroParaLigar returns unchanged. With several entries, the
                    // dictionary drives a picker.
                    var NumeroParaLigar = await ObtenhaNumeroParaLigar(dic.Count == 1 ? new List<string>(dic.Values)[0] : Numero, dic);
                    if (!string.IsNullOrEmpty(NumeroParaLigar))
                    {
                        isCall = AmbienteForms.Instancia.FacaLigacao(NumeroParaLigar);
                    }
                    else
                    {
                        // An empty result means the picker was dismissed, so the method ends
                        // without the not-registered alert.
                        return;
                    }
                }

                // Reached with isCall false when the client has neither Contato nor stored
                // contacts, or when FacaLigacao reports failure.
                if (!isCall)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não é possível fazer esta ligação, o número do cliente não foi cadastrado", false);
                }
            }
            catch (Exception Ex)
            {
                UtilEx.MostreExTela(Ex);
            }
        }

        /// <summary>
        /// Returns 1 only when no call could be placed, because Contato is empty or FacaLigacao
        /// returned false. Returns 0 for a placed call, a dismissed picker or an exception, which
        /// is shown here.
        /// </summary>
        public async Task<int> TelefoneCorporativo(Cliente Cliente)
        {
            try
            {
                bool isCall = false;
                if (!string.IsNullOrEmpty(Cliente.Contato))
                {
                    // No dictionary is passed, so only the Contato text itself is split and
                    // offered.
                    var NumeroParaLigar = await ObtenhaNumeroParaLigar(Cliente.Contato);
                    if (!string.IsNullOrEmpty(NumeroParaLigar))
                    {
                        isCall = AmbienteForms.Instancia.FacaLigacao(NumeroParaLigar);
                    }
                    else
                    {
                        return 0;
                    }
                }

                if (!isCall)
                {
                    return 1;
                }

                return 0;
            }
            catch (Exception Ex)
            {
                UtilEx.MostreExTela(Ex);
                return 0;
            }
        }

        /// <summary>
        /// Reduces a number string, or a name-to-number dictionary, to one number to dial, asking
        /// the user only when there is more than one. A dismissed picker yields string.Empty, which
        /// callers treat as cancel.
        /// </summary>
        public async Task<string> ObtenhaNumeroParaLigar(string N, Dictionary<string, string> dicNumeros = null)
        {
            // Without a dictionary, N is split by UtilString.SeparadoPontoVirgulaToList and each
            // piece becomes a popup title.
            if (dicNumeros == null || dicNumeros.Count == 0)
            {
                var lstN = UtilString.SeparadoPontoVirgulaToList(N);

                if (lstN.Count > 1)
                {
                    var lstNum = new List<ItemPopup>();

                    foreach (var Cf in lstN)
                    {
                        lstNum.Add(new ItemPopup(0, "", Cf, ""));
                    }

                    var objNum = await UtilPopup.ShowAsync(lstNum, "Escolha um número");

                    if (objNum != null)
                    {
                        return objNum.Titulo;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // With zero or one piece, N is returned whole rather than the split element.
                    return N;
                }
            }
            else
            {
                if (dicNumeros.Count > 1)
                {
                    var lstNum = new List<ItemPopup>();

                    // Each title is the key minus its final character, which strips the index
                    // Telefone appended. The number travels in SubTitulo, and that is the value
                    // returned.
                    foreach (var Cf in dicNumeros)
                    {
                        lstNum.Add(new ItemPopup(0, "", Cf.Key.Remove(Cf.Key.Length - 1), Cf.Value, IndicadorCellView.Nenhum));
                    }

                    var objNum = await UtilPopup.ShowAsync(lstNum, "Escolha um número");

                    if (objNum != null)
                    {
                        return objNum.SubTitulo;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // A single-entry dictionary returns N, so callers must pass that entry's value
                    // as N, as Telefone does.
                    return N;
                }
            }
        }

        /// <summary>
        /// Synced clients, with CodigoAbsoluto above zero, get their address validated first; the
        /// others go straight to their stored coordinates.
        /// </summary>
        public async Task Navegue(Cliente Cliente)
        {

            if (Cliente.CodigoAbsoluto > 0) // cliente existente já direto para endereço
            {
                await this.NavegueByClienteAsync(Cliente);
            }
            else // novo/editado, ainda não sinc. com servidor
            {
                // Not awaited: NavegueByEndereco is async void, so this branch returns before
                // navigation starts.
                this.NavegueByEndereco(Cliente);
            }
        }

        /// <summary>
        /// Catches and shows any failure itself, because exceptions from an async void method
        /// cannot reach the caller.
        /// </summary>
        private async void NavegueByEndereco(Cliente Cliente)
        {
            try
            {
                await AmbienteForms.Instancia.Navegue(Cliente.Latitude, Cliente.Longitude, Cliente.NomeParaNavegacao);
            }
            catch (Exception Ex)
            {
                UtilEx.MostreExTela(Ex);
            }
        }

        private async Task NavegueByClienteAsync(Cliente Cliente)
        {
            // Validation runs in DetalhesDoCliente mode; a false result leads to the
            // incomplete-record alert instead of navigation.
            var validEndereco = await UtilValidaEndereco.Instancia.ValideEndereco(Cliente, null, ValidacaoEndereco.DetalhesDoCliente);
            var deveNavegar = validEndereco;
            // The returned task completes once this block is queued, not when navigation begins.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Reloads the client so the coordinates used are read fresh after validation.
                    // A null reload is treated like a failed validation.
                    Cliente = Cliente.Reload();
                    if (deveNavegar && Cliente != null)
                    {
                        AmbienteForms.Instancia.Navegue(Cliente.Latitude, Cliente.Longitude, Cliente.NomeParaNavegacao);
                    }
                    else
                    {
                        UtilDisplayAlert.DisplayAlertOk("Não foi possível iniciar a navegação. O cadastro do cliente está incompleto");
                    }
                }
                catch (Exception Ex)
                {
                    UtilEx.MostreExTela(Ex);
                }
            });
        }
    }
}
