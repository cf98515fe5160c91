/*
 * Holds how a budget screen was reached (Contexto), one key (ChaveInterna) and the budget being
 * edited (OrcamentoEdit), and derives the codes, client, task, stage, date and title from them.
 * ChaveInterna is read as a task key under ViaTarefa and as a client key under ViaCliente. Every
 * derived property is computed on each read, so Tarefa and Cliente query their services again on
 * every access. With no OrcamentoEdit the budget codes fall back to 0, the stage to the first
 * budget stage and the date to the current time.
 */
using System;
using static Enumeradores;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace CydaTro.Objetos.Produtos
{
    public class ContextoDeOrcamento
    {
        /// <summary>
        /// Chooses which lookup ChaveInterna feeds: Tarefa resolves only under ViaTarefa and
        /// Cliente only under ViaCliente.
        /// </summary>
        public ContextoNovoOrcamento Contexto { get; set; }
        /// <summary>
        /// A value of zero or below keeps both Tarefa and Cliente null.
        /// </summary>
        public int ChaveInterna { get; set; }
        public bool EhTarefa { get; set; } = false;

        public ProdutoOrcamento OrcamentoEdit { get; set; }

        /// <summary>
        /// True for Avulso and for any unlisted context, and false for ViaCliente. Under ViaTarefa
        /// it is true only when the task's CodigoCliente is exactly 0. If no task is found, the
        /// lifted comparison null == 0L is false, so it returns false.
        /// </summary>
        public bool ShowAddClienteOuSolicitante
        {
            get
            {
                switch (Contexto)
                {
                    case ContextoNovoOrcamento.Avulso: return true;
                    case ContextoNovoOrcamento.ViaCliente: return false;

                    case ContextoNovoOrcamento.ViaTarefa:
                        {
                            // Calls the service directly rather than through the Tarefa property,
                            // so the ChaveInterna > 0 check does not apply here.
                            var Tarefa = ServicoDeTarefa
                                .ObtenhaServico()
                                .ObtenhaTarefa(this.ChaveInterna);

                            var codigoCliente = Tarefa?.CodigoCliente;
                            return codigoCliente == 0L;
                        }
                    default: return true;
                }
            }
        }

        public int CodigoOrcamentoApp
        {
            get
            {
                if (this.OrcamentoEdit != null)
                    return OrcamentoEdit.CodigoApp;
                return 0;
            }
        }

        public long CodigoOrcamento 
        {
            get
            {
                if (this.OrcamentoEdit != null)
                    return OrcamentoEdit.Codigo;
                return 0L;
            } 
        }

        public int CodigoAppTarefa
        {
            get
            {
                // Copies the property into a local because each read of Tarefa runs a new service
                // lookup.
                var Tarefa = this.Tarefa;
                if (Tarefa != null)
                    return Tarefa.CodigoInterno;
                return 0;
            }
        }

        public long CodigoTarefa
        {
            get
            {
                var Tarefa = this.Tarefa;
                if (Tarefa != null)
                    return Tarefa.CodigoTarefa;
                return 0L;
            }
        }

        public int CodigoAppCliente
        {
            get
            {
                // Copies the property into a local because each read of Cliente runs a new service
                // lookup.
                var cliente = this.Cliente;
                if (cliente != null)
                    return cliente.CodigoInterno;
                return 0;
            }
        }

        public long CodigoCliente
        {
            get
            {
                var cliente = this.Cliente;
                if (cliente != null)
                    return cliente.CodigoAbsoluto;
                return 0L;
            }
        }

        public string NomeCliente
        {
            get
            {
                var cliente = this.Cliente;
                if (cliente != null)
                    return cliente.Nome;
                return "";
            }
        }

        public long Etapa
        {
            get
            {
                if (this.OrcamentoEdit != null)
                    return OrcamentoEdit.EtapaAtual;
                // Without an edited budget the stage is the first budget stage reported by the
                // product service.
                return PrimeiraEtapa;
            }
        }

        long PrimeiraEtapa
        {
            get
            {
                // Returns 0 when the service reports no first stage.
                var primeira = ServicoDeProduto.Instancia.GetPrimeiraEtapaOrcamento();
                if (primeira != null)
                    return primeira.Codigo;
                return 0L;
            }
        }

        public Tarefa Tarefa
        {
            get
            {
                Tarefa tarefa = null;
                if (this.Contexto == ContextoNovoOrcamento.ViaTarefa && ChaveInterna > 0)
                {
                    tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(ChaveInterna);
                }
                return tarefa;
            }
        }

        public Cliente Cliente
        {
            get
            {
                Cliente cliente = null;
                if (this.Contexto == ContextoNovoOrcamento.ViaCliente && ChaveInterna > 0)
                {
                    cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(ChaveInterna);
                }
                return cliente;
            }
        }

        public DateTime DataOrcamento 
        {
            get 
            {
                if (this.OrcamentoEdit != null)
                    return this.OrcamentoEdit.Data;
                // Reads the current time on every access, so for a budget with no OrcamentoEdit
                // two reads can differ.
                return UtilData.Now();
            } 
        }

        /// <summary>
        /// Builds the title from the formatted date and time. It appends " em " and the formatted
        /// client name when Cliente resolves. It then appends " - Tarefas: " and ListaCodigoTarefa
        /// when the edited budget has converted task codes.
        /// </summary>
        public string TituloNovoOrcamento
        {
            get
            {
                var dataStr = UtilString.FormataData(DataOrcamento, mostraHora: true, mostraData: true);
                var titulo = dataStr;
                switch (Contexto)
                { 
                    case ContextoNovoOrcamento.Avulso:
                        {
                            if (this.Cliente != null)
                            {
                                titulo = dataStr + " em " + Cliente.Nome.FormataNome();
                            }

                            // The count is taken from ListaConvertCodigoTarefas, but the appended
                            // text comes from ListaCodigoTarefa.
                            if (this.OrcamentoEdit != null && this.OrcamentoEdit.ListaConvertCodigoTarefas.Count > 0)
                            {
                                titulo = titulo + " - Tarefas: " + OrcamentoEdit.ListaCodigoTarefa;
                            }
                            return titulo;
                        }
                    case ContextoNovoOrcamento.ViaCliente:
                        {
                            // Under ViaCliente with no resolved client, only the date is returned
                            // and task codes are not appended.
                            if (Cliente != null)
                            {
                                titulo = dataStr + " em " + Cliente.Nome.FormataNome();

                                if (this.OrcamentoEdit != null && this.OrcamentoEdit.ListaConvertCodigoTarefas.Count > 0)
                                { 
                                    titulo = titulo + " - Tarefas: " + OrcamentoEdit.ListaCodigoTarefa;
                                }
                                return titulo;
                            }
                            else
                                return dataStr;
                        }
                    case ContextoNovoOrcamento.ViaTarefa:
                        {
                            if (Cliente != null)
                            {
                                titulo = dataStr + " em " + Cliente.Nome.FormataNome();
                            }

                            if (this.OrcamentoEdit != null && this.OrcamentoEdit.ListaConvertCodigoTarefas.Count > 0)
                            {
                                titulo = titulo + " - Tarefas: " + OrcamentoEdit.ListaCodigoTarefa;
                            }
                            return titulo;
                        }
                    default: return dataStr;
                }
            }
        }
    }
}
