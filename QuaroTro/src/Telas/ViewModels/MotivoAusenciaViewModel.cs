using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Registro de ausência na tarefa: o motivo escolhido, a descrição e as fotos de comprovante
    /// </summary>
    public class MotivoAusenciaViewModel : BaseViewModel, INavegacaoView
    {
        private readonly MotivoAusencia TipoAusencia;
        private readonly Tarefa Tarefa;
        private readonly AusenciaTarefa AusenciaExistente;
        private string _descricao;
        private bool _podeEditar;

        public MotivoAusenciaViewModel(MotivoAusencia tipoAusencia, Tarefa tarefa, object ausencia)
        {
            TipoAusencia = tipoAusencia;
            Tarefa = tarefa;
            AusenciaExistente = ausencia as AusenciaTarefa;

            itens = new ObservableCollection<CelulaGenericaViewModel>();
            PodeEditar = AusenciaExistente == null;
            Descricao = AusenciaExistente?.Descricao;

            if (AusenciaExistente != null)
            {
                foreach (var anexo in ServicoDeAusencia.Instancia.ObtenhaAnexosAusencia(AusenciaExistente.CodigoInterno))
                {
                    itens.Add(CrieCelulaFoto(new AppImagem { CaminhoFull = anexo.NomeArquivoTemp, Url = anexo.UrlAnexo, Rotacao = anexo.Rotacao }));
                }
            }

            ShowComprovante = new Command(async () => await AdicioneComprovanteAsync());
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public string TituloMotivo => TipoAusencia?.Descricao;

        public string Descricao
        {
            get { return _descricao; }
            set { SetProperty(ref _descricao, value); }
        }

        public bool PodeEditar
        {
            get { return _podeEditar; }
            set { SetProperty(ref _podeEditar, value); }
        }

        /// <summary>
        /// Fotos de comprovante da ausência
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itens { get; }

        public Command ShowComprovante { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = PodeEditar ? "Salvar" : "";
            if (PodeEditar)
            {
                Navegacao.SegundoBotao = new Command(async () => await SalveAsync());
            }
        }

        private CelulaGenericaViewModel CrieCelulaFoto(AppImagem imagem)
        {
            return UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FAPictureO, "Comprovante", Path.GetFileName(imagem.CaminhoFull ?? imagem.Url ?? string.Empty), imagem, Enumeradores.IndicadorCellView.Nenhum);
        }

        private async Task AdicioneComprovanteAsync()
        {
            if (!PodeEditar || IsBusy) return;

            try
            {
                IsBusy = true;
                var imagens = await UtilPick.Instancia.PickImagem(UtilAmbiente.UserLogado.PodePegarFotoGaleria, false, false, "Comprovante");
                foreach (var imagem in imagens ?? new List<AppImagem>())
                {
                    itens.Add(CrieCelulaFoto(imagem));
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Uma foto tocada é mostrada; enquanto a ausência não foi salva, pode ser retirada
        /// </summary>
        public async Task TrateItemSelecionadoAsync(CelulaGenericaViewModel celula)
        {
            if (!(celula?.Objeto is AppImagem imagem)) return;

            if (PodeEditar)
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja retirar este comprovante?", "Velnevia", "Sim", "Não"))
                {
                    itens.Remove(celula);
                }
                return;
            }

            await UtilPick.Instancia.TrataImagem(imagem, true, true, false);
        }

        private async Task SalveAsync()
        {
            if (IsBusy) return;

            try
            {
                IsBusy = true;

                if (TipoAusencia.DescricaoObrigatoria && string.IsNullOrWhiteSpace(Descricao))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Informe a descrição da ausência.", false);
                    return;
                }

                if (TipoAusencia.AnexoObrigatorio && !itens.Any())
                {
                    await UtilDisplayAlert.DisplayAlertOk("Adicione uma foto de comprovante da ausência.", false);
                    return;
                }

                var agora = UtilData.Now();
                var ausencia = new AusenciaTarefa
                {
                    Id = Guid.NewGuid(),
                    CodigoTarefa = Tarefa.CodigoTarefa,
                    CodigoInternoTarefa = Tarefa.CodigoInterno,
                    MotivoId = TipoAusencia.Id,
                    Descricao = Descricao,
                    DataCadastro = agora,
                    DataTarefa = Tarefa.DataDaTarefa,
                    CodigoUsuarioResponsavel = UtilAmbiente.UserLogado.Codigo,
                    CodigoUsuarioAusente = UtilAmbiente.UserLogado.Codigo,
                    Ativo = true,
                    Sync = false
                };

                var anexos = itens.Select(c => c.Objeto as AppImagem).Where(i => i != null).Select(i => new AnexoAusenciaTarefa
                {
                    Id = Guid.NewGuid(),
                    Rotacao = i.Rotacao,
                    TipoAnexo = Enumeradores.TipoAnexo.Foto,
                    NomeArquivoTemp = i.CaminhoFull,
                    NomeArquivo = Path.GetFileName(i.CaminhoFull),
                    Extensao = Path.GetExtension(i.CaminhoFull),
                    DataCadastro = agora,
                    Sync = false
                }).ToList();

                if (await ServicoDeAusencia.Instancia.SalveAusenciaAsync(ausencia, anexos))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Ausência registrada.", false);
                    VelneviaNavegacao.Voltar();
                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa);
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível registrar a ausência.", false);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
