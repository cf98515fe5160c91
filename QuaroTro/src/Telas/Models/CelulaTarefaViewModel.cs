/*
 * Backs a task row in either list or search mode. The constructor starts loading the task's client
 * from the server when no local copy exists, then fills address, orientation, time text, font size
 * and a status colour. Reload fetches the task again and redraws it in list mode. TextoPendencias,
 * TxtNome and ShowNome are bindable but never set here.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class CelulaTarefaViewModel : BaseViewModel
    {
        private Tarefa _tarefa;
        private string _NomeCliente;
        private string _Hora;
        private string _Orientacao;
        private Color _CorLinha;
        private string _TextoPendencias;
        private int _TamanhoFonteHora;
        private LineBreakMode _LineModeTitulo;
        private string _TxtNome;
        private bool _ShowNome;

        /// <summary>
        /// Leaves Tarefa null, so MostreDados and Reload need a task assigned first.
        /// </summary>
        public CelulaTarefaViewModel() { }

        public Tarefa Tarefa
        {
            get { return _tarefa; }
            set { SetProperty(ref _tarefa, value); }
        }

        public string NomeCliente
        {
            get { return _NomeCliente; }
            set { SetProperty(ref _NomeCliente, value); }
        }

        public string Hora
        {
            get { return _Hora; }
            set { SetProperty(ref _Hora, value); }
        }

        public string Orientacao
        {
            get { return _Orientacao; }
            // Stored text is cut by Truncate to at most 140 characters.
            set { SetProperty(ref _Orientacao, value.Truncate(140)); }
        }

        public Color CorLinha
        {
            get { return _CorLinha; }
            set { this.SetProperty(ref _CorLinha, value); }
        }

        public string TextoPendencias
        {
            get { return _TextoPendencias; }
            set { this.SetProperty(ref _TextoPendencias, value); }
        }

        public int TamanhoFonteHora
        {
            get { return _TamanhoFonteHora; }
            set { SetProperty(ref _TamanhoFonteHora, value); }
        }

        public LineBreakMode LineModeTitulo
        {
            get { return _LineModeTitulo; }
            set { SetProperty(ref _LineModeTitulo, value); }
        }

        public string TxtNome
        {
            get { return _TxtNome; }
            set { this.SetProperty(ref _TxtNome, value); }
        }

        public bool ShowNome
        {
            get { return _ShowNome; }
            set { this.SetProperty(ref _ShowNome, value); }
        }

        public CelulaTarefaViewModel(Tarefa T, bool ehBusca = false)
        {
            this.Tarefa = T;
            // This call is not awaited, so the constructor goes on before any server load
            // finishes. MostreDados reads only the task's address, not the client.
            ValideCarregaClienteAsync();
            MostreDados(ehBusca);
        }

        public HistoricoTarefa Historico { get; set; }

        public void Reload()
        {
            // Reload(true) may return null. In that case Tarefa becomes null and the row keeps its
            // old display.
            this.Tarefa = this.Tarefa.Reload(true);
            if(this.Tarefa != null)
                MostreDados(false);
        }

        private void SetDadosBuscaOuListagem(bool ehBusca)
        {
            // Search mode adds the date before the time, while list mode shows only the time. For
            // example, 09:30 gives "09:30h".
            Hora = ehBusca ? $"{Tarefa.DataDaTarefa.FormataData(false, true)} {Tarefa.DataDaTarefa.ToString("HH:mm")}h" : $"{Tarefa.DataDaTarefa.ToString("HH:mm")}h";
            TamanhoFonteHora = ehBusca ? 12 : 17;
            // Both branches yield TailTruncation.
            LineModeTitulo = ehBusca ? LineBreakMode.TailTruncation : LineBreakMode.TailTruncation;
        }

        /// <summary>
        /// This method has no await, so it runs to completion inside the caller. Any exception,
        /// including a missing resource key, goes to MostreExTela.
        /// </summary>
        private async System.Threading.Tasks.Task MostreDados(bool ehBusca)
        {
            try
            {
                NomeCliente = Tarefa.EnderecoFormatado;

                Orientacao = Tarefa.Orientacao;

                SetDadosBuscaOuListagem(ehBusca);

                // Statuses not covered here leave CorLinha unchanged.
                switch (UtilTarefa.Instancia.ObtenhaStatusDaTarefa(Tarefa))
                {
                    case EnumStatusTarefa.EmAberto:
                        CorLinha = (Color)Application.Current.Resources["AlertaVermelho"];
                        break;
                    case EnumStatusTarefa.EmExecucao:
                        CorLinha = (Color)Application.Current.Resources["CheckVerde"];
                        break;
                    case EnumStatusTarefa.Finalizada:
                        CorLinha = (Color)Application.Current.Resources["CheckCinza"];
                        break;
                    case EnumStatusTarefa.EmPausa:
                        CorLinha = (Color)Application.Current.Resources["AlertaRosa"];
                        break;
                    case EnumStatusTarefa.EmDeslocamento:
                        CorLinha = (Color)Application.Current.Resources["CorAzul"];
                        break;
                }

                // This check comes after the switch, so pending items override the status colour
                // with yellow.
                if (Tarefa.HabilitaPendencias)
                {
                    if (Tarefa.QntdPendenciaQuestionarioTarefa > 0 || Tarefa.QntdPendenciaTarefa > 0)
                    {
                        CorLinha = (Color)Application.Current.Resources["AlertaAmarelo"];
                    }
                }

            }
            catch (Exception EX)
            {
                (EX).MostreExTela();
            }
        }

        private async System.Threading.Tasks.Task ValideCarregaClienteAsync()
        {
            // A load is requested only for a positive client code with no local copy.
            if (this.Tarefa.CodigoCliente > 0 && ServicoDeCliente.ObtenhaServico().ObtenhaCliente(this.Tarefa.CodigoCliente) == null)
            {
                await ServicoDeCliente.ObtenhaServico().CarregueClienteFromServerAsync(this.Tarefa.CodigoCliente);
            }
        }
    }
}
