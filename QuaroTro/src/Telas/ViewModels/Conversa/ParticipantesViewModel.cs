/*
 * Lists a group's members on screen as contact cells and fills in their photos afterward.
 * PosConstrutor, run after Navegacao is assigned, clears the second navigation button and starts
 * ListeParticipantes. That method builds one cell per group user with a font icon, then on a
 * background task swaps the icon for the user's photo wherever one exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using static Enumeradores;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Conversa
{
    public class ParticipantesViewModel : BaseViewModel, INavegacaoView
    {
        private readonly Grupo Grupo;

        public ParticipantesViewModel(Grupo grupo)
        {
            Grupo = grupo;
            Participantes = new ObservableCollection<CelulaContatoViewModel>();
        }

        public ObservableCollection<CelulaContatoViewModel> Participantes { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }
        private string _nomeGrupo;

        public string NomeGrupo
        {
            get => _nomeGrupo;
            set => SetProperty(ref _nomeGrupo, value);
        }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
            ListeParticipantes();
        }

        private async void ListeParticipantes()
        {
            NomeGrupo = Grupo.Descricao;
            var users = ServicoDeGrupo.ObtenhaServico().ObtenhaUsersDoGrupo(Grupo.Codigo);
            // Cells start with the user icon so the list can show before any photo is loaded.
            Participantes.AddRangeSafe(users.Select(usuario => new CelulaContatoViewModel
            {
                Contato = usuario,
                NomeContato = usuario.Nome,
                Conteudo = usuario.Cargo,
                MostraFotoFA = true,
                IconeFrame = FontAwesome.FAUser,
                ShowUsuarioOnline = usuario.OnLine
            }), false);

            await Task.Run(async () =>
            {
                // Photos are fetched one at a time, and users whose GetFotoUsuario gives null or
                // empty keep the icon; the cell properties are changed from inside the background
                // task.
                foreach (var celulaUser in Participantes)
                {
                    var imagem = await (celulaUser.Contato as Usuario).GetFotoUsuario();
                    if (!string.IsNullOrEmpty(imagem))
                    {
                        celulaUser.MostraFotoFA = false;
                        celulaUser.Imagem = ImageSource.FromFile(imagem);
                        celulaUser.MostraFotoPick = true;
                    }
                }
            });
        }

        /// <summary>
        /// Required by INavegacaoView; it does nothing here.
        /// </summary>
        public void Reload(Reload r, object o)
        {
        }
    }
}
