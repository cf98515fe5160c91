/*
 * Drives a map screen that shows one pin per user from the GPS summary returned by ServicoDeGps
 * and lets the user find people on it. PosConstrutor downloads contacts when they are not yet
 * synced, then CarreguePosicoes stores the summary in Resumo and ResumoToMarker turns it into pins
 * for Mapa. Name search, team filter and pin taps all look users up in that stored summary, then
 * zoom to them and open a details popup. Navegacao and Mapa must be assigned before PosConstrutor
 * runs.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace QuaroTro.Telas.ViewModels.Mapa
{
    public class MapaGoogleViewModel : BaseViewModel, INavegacaoView
    {
        string _TextoPesquisa;
        /// <summary>
        /// Latest GPS summary list; it starts empty so lookups before the first load find nothing
        /// instead of failing, and each successful CarreguePosicoes replaces it.
        /// </summary>
        List<ResumoGpsAppGestor> Resumo { get; set; }
        public VelneviaMap Mapa { get; set; }

        public NavegacaoViewModel Navegacao { get; set; }

        public string TextoPesquisa
        {
            set
            {
                SetProperty(ref _TextoPesquisa, value);
            }

            get
            {
                return _TextoPesquisa;
            }
        }

        public MapaGoogleViewModel()
        {
            Resumo = new List<ResumoGpsAppGestor>();
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it; positions are loaded even when the
        /// contact download fails, since its result is not checked.
        /// </summary>
        public async void PosConstrutor()
        {
            Navegacao.DesabiliteSegundoBotao();

            if (!UtilAmbiente.Ambiente.SincronizouContatos)
            {
                await DownloadContatos();
            }

            CarreguePosicoes();
        }

        async Task<bool> DownloadContatos()
        {
            // The TaskCompletionSource carries the outcome out of the progress callback: true on
            // success, false after the no-connection popup, so download errors do not escape this
            // method.
            var Retorno = new TaskCompletionSource<bool>();
            await UtilProgressao.InvokeShowAsync("Baixando contatos", async () =>
            {
                try
                {
                    await ServicoDeUsuario.ObtenhaServico().DownloadListaDeContatosAsync();
                    Retorno.TrySetResult(true);
                }
                catch (Exception)
                {
                    UtilPopup.PopUpSemConexaoAsync();
                    Retorno.TrySetResult(false);
                }
            });

            return await Retorno.Task;
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }

        public Command Filtre => new Command(FiltrePorUsuario);

        /// <summary>
        /// Lets the user pick a user or a team: a user is zoomed to and shown in detail, while a
        /// team narrows the camera set to those of its members that have a position.
        /// </summary>
        async void FiltrePorUsuario()
        {
            try
            {
                List<EquipeApp> Equipes = await CarregueEquipes();
                // CarregueEquipes yields null on failure; an empty list keeps the picker usable
                // with no teams.
                Equipes = Equipes == null ? new List<EquipeApp>() : Equipes;
                var IUser = await PesquisaItem.Instancia.PesquisaUsersToMapa(Equipes);

                if (IUser != null)
                {
                    if (IUser is CydaTro.Objetos.Usuario User)
                    {
                        TextoPesquisa = UtilString.PrimeiroUltimoNome(User.NomeFormatado);

                        await ZoomToAsync(User.Codigo);
                    }

                    if (IUser is EquipeApp equipe)
                    {
                        TextoPesquisa = equipe.TituloCell;

                        Mapa.ResumoToCam = GetResumoDaEquipe(equipe);

                        // Zero means none of the team's members is present in the loaded summary.
                        if (Mapa.ResumoToCam.Count == 0)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Não encontramos nenhum membro desta equipe no Mapa. Verifique se eles estão com GPS ativo e dentro da carga horária");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Keeps the team's member order and adds one summary per member found by code, skipping
        /// members absent from Resumo. Example: members 5, 9, 12 with summaries for 12 and 5 give
        /// [5, 12].
        /// </summary>
        List<ResumoGpsAppGestor> GetResumoDaEquipe(EquipeApp equipe)
        {
            List<ResumoGpsAppGestor> Resumos = new List<ResumoGpsAppGestor>();

            foreach (var User in equipe.Membros)
            {
                if (Resumo != null)
                {
                    var item = Resumo.FirstOrDefault(x => x.CodigoUser == User);

                    if (item != null)
                    {
                        Resumos.Add(item);
                    }
                }
            }

            return Resumos;
        }

        async Task<List<EquipeApp>> CarregueEquipes()
        {
            // Same completion pattern as DownloadContatos, but a failure is also passed to
            // TrateExcessao and yields null instead of false.
            var retorno = new TaskCompletionSource<List<EquipeApp>>();
            await UtilProgressao.InvokeShowAsync("Carregando equipes", async () =>
            {
                await Task.CompletedTask;

                try
                {

                    var Usuarios = await ServicoDeUsuario.ObtenhaServico().CarregueEquipes();

                    retorno.TrySetResult(Usuarios);
                }
                catch (Exception Ex)
                {
                    UtilPopup.PopUpSemConexaoAsync();
                    UtilExcessao.TrateExcessao(Ex);
                    retorno.TrySetResult(null);
                }
            });

            return await retorno.Task;
        }

        

        public Command Sincronize => new Command(CarreguePosicoes);

        /// <summary>
        /// Set while a fetch is running so repeated Sincronize taps do not start overlapping
        /// fetches.
        /// </summary>
        bool Carregando { get; set; }

        void CarreguePosicoes()
        {
            if (Carregando) return;

            UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;

                try
                {
                    Carregando = true;
                    TextoPesquisa = "";

                    Resumo = await ServicoDeGps.ObtenhaServico().GetResumoGpsAppGestor();

                    ResumoToMarker(Resumo);

                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex);
                    UtilPopup.PopUpSemConexaoAsync();
                }
                finally
                {
                    // Cleared in finally so a failed fetch does not block later reloads.
                    Carregando = false;
                }


            });
        }

        List<Usuario> GetContatosFromResumo()
        {
            // Reads Mapa.ResumoFull, which ResumoToMarker fills, so only users that currently have
            // a pin can be found by name.
            return Mapa.ResumoFull.Select(x => x.Usuario).ToList();
        }

        /// <summary>
        /// Acts on the number of name matches: none shows a message, one zooms straight to that
        /// user, several open a picker and zoom to the chosen one.
        /// </summary>
        public async void PesquisePorNome()
        {
            try
            {
                if(string.IsNullOrEmpty(TextoPesquisa))
                {
                    return;
                }

                var Users = GetContatosFromResumo();

                // ToCompare is applied to both the stored name and the typed text so both go
                // through the same normalisation before the substring test.
                Users = Users.Where(x => x.Nome.ToCompare().Contains(TextoPesquisa.ToCompare())).ToList() ;

                if (Users.Count.Equals(0))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não encontramos nenhum usuário: Verifique se ele é membro da sua equipe, está com GPS ativo e dentro da carga horária");
                }
                else if (Users.Count > 1)
                {
                    var ItensPopup = new List<ItemPopup>();

                    foreach (var User in Users)
                    {
                        ItensPopup.Add(new ItemPopup(0, "", User.NomeFormatado, User.CargoFormatado, Enumeradores.IndicadorCellView.Nenhum, User));
                    }

                    var item = await UtilPopup.ShowAsync(ItensPopup, "Usuário");

                    if (item != null)
                    {
                        var User = item.Objeto as Usuario;

                        TextoPesquisa = UtilString.PrimeiroUltimoNome(User.NomeFormatado);

                        await ZoomToAsync(User.Codigo);
                    }
                }
                else
                {
                    TextoPesquisa = UtilString.PrimeiroUltimoNome(Users.First().NomeFormatado);

                    await ZoomToAsync(Users.First().Codigo);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public void ResetMarkers()
        {
            ResumoToMarker(Resumo);
        }

        void ResumoToMarker(List<ResumoGpsAppGestor> resumo)
        {
            // A null or empty result leaves the existing pins and ResumoFull untouched instead of
            // clearing the map.
            if (resumo == null || resumo.Count == 0) return;

            Mapa.ResumoFull = resumo;
            List<Pin> Lista = new List<Pin>();

            foreach (var user in resumo)
            {
                var pin = GetPin(user);

                pin.MarkerClicked += Pin_Clicked;

                Lista.Add(pin);
            }

            // Pin collection changes are posted to the UI thread; the list is built beforehand so
            // the posted work only clears and refills.
            Device.BeginInvokeOnMainThread(async () =>
            {
                Mapa.Pins.Clear();
                await Mapa.Pins.AddRangeAsync(Lista);
            });

            Mapa.ResumoToCam = new List<ResumoGpsAppGestor>();
            Mapa.ResumoToCam = resumo;
        }

        async void Pin_Clicked(object sender, EventArgs e)
        {
            Pin Pin = sender as Pin;

            // Matching uses exact equality of the pin position with the stored coordinates, so
            // users at identical coordinates resolve to the first one in Resumo.
            var item = Resumo.FirstOrDefault(x => x.Latitude == Pin.Position.Latitude && x.Longitude == Pin.Position.Longitude);

            if (item != null)
            {
                await TrateitemSelecionadoAsync(item);
            }
        }

        Pin GetPin(ResumoGpsAppGestor resumo)
        {
            var pin = new Pin
            {
                Type = PinType.Place,
                Label = resumo.NomeUserFormatado,
                Position = new Xamarin.Forms.Maps.Position(resumo.Latitude, resumo.Longitude)
            };

            return pin;
        }

        private async Task ZoomToAsync(long CodigoUser)
        {
            // A user absent from the latest summary gets a not-found message instead of a zoom.
            var resumo = Resumo.FirstOrDefault(x => x.CodigoUser == CodigoUser);

            if (resumo != null)
            {
                NaveguePara(resumo.Latitude, resumo.Longitude, 1);
                await TrateitemSelecionadoAsync(resumo, true);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("O usuário selecionado não foi encontrado no mapa.Verique se ele já fez login no aplicativo, está com gps ativo, dentro da carga horária e conexão ativa com a internet");
            }
        }

        public void NaveguePara(double Latitude, double Longitude, double Zoom = 1.0)
        {
            var Position = new Xamarin.Forms.Maps.Position(Latitude, Longitude);
            // The zoom value is divided by 100 to give the span in degrees: the default 1 becomes
            // a 0.01-degree latitude and longitude span around the position.
            Zoom = Zoom / 100;

            var mapSpan = new MapSpan(Position, Zoom, Zoom);
            Mapa.MoveToRegion(mapSpan);
        }

        public async Task TrateitemSelecionadoAsync(ResumoGpsAppGestor resumo, bool Espera = false)
        {
            // With Espera the details popup opens two seconds later, after ZoomToAsync has already
            // moved the map; a pin tap opens it at once.
            if (Espera)
            {
                await Task.Delay(2000);
                UtilPopup.ShowDetalhesGpsUserAsync(resumo);
            }
            else
            {
                UtilPopup.ShowDetalhesGpsUserAsync(resumo);
            }
        }
    }
}
