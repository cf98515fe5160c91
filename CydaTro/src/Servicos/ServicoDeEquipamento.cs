/*
 * Application-side service for equipment. Most public methods pass straight to the shared
 * MapeadorDeEquipamento, while the rest build EquipamentoFull bundles, convert SOAP web-service
 * objects into local records, and move equipment between base, collaborator and client. A move
 * reloads the record and changes its link through the mapper. It then stores a movement locally,
 * or a rollback entry when it undoes a same-task assignment by the logged user, and sends it
 * through the REST or SOAP web service chosen by UtilAmbiente.ehOnPremise. After that it
 * re-associates the equipment with the task. Other methods group and count records, movements and
 * rollbacks the mapper reports as not sent, and trigger category and equipment downloads from the
 * server.
 */
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.WebServiceRest;
using CydaTro.WebServiceSoap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Only one instance exists, reached through Instancia; the private constructor blocks creation
    /// from outside the class.
    /// </summary>
    public class ServicoDeEquipamento
    {
        /// <summary>
        /// Taken from MapeadorDeEquipamento.Instancia once, when the service is built; several
        /// methods below call that property directly instead of reading this field.
        /// </summary>
        private readonly MapeadorDeEquipamento Mapeador;

        private ServicoDeEquipamento()
        {
            Mapeador = MapeadorDeEquipamento.Instancia;
        }

        /// <summary>
        /// Stays null until Instancia is first read; from then on every read returns the same
        /// object.
        /// </summary>
        private static ServicoDeEquipamento _Instancia;
        public static ServicoDeEquipamento Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new ServicoDeEquipamento();
                }
                return _Instancia;
            }
        }

        /// <summary>
        /// Passes the mapper's list through unchanged.
        /// </summary>
        public List<Equipamento> GetEquipamentosParaResponderQuestionario()
        {
            return Mapeador.GetEquipamentosParaResponderQuestionario();
        }

        /// <summary>
        /// Lookup by the code named codigoAbs. C# picks this overload for a long argument and the
        /// int overload below for an int, so GetEquipamento(5L) lands here and GetEquipamento(5)
        /// there. Zero or negative codes return null without asking the mapper.
        /// </summary>
        public Equipamento GetEquipamento(long codigoAbs)
        {
            if (codigoAbs > 0)
            {
                return Mapeador.GetEquipamento(codigoAbs);
            }
            return null;
        }

        /// <summary>
        /// The code goes to the mapper as given and a null result gives null. Once the record is
        /// found, its category, attachments and specifications are each loaded with the record's
        /// own CodigoApp, not with the code passed in.
        /// </summary>
        public EquipamentoFull GetEquipamentoFull(long codigoAbs)
        {
            Equipamento eqp = Mapeador.GetEquipamento(codigoAbs);
            if (eqp == null)
            {
                return null;
            }
            return new EquipamentoFull
            {
                Equipamento = eqp,
                Categoria = Mapeador.GetCategoria(eqp.CodigoApp),
                Anexos = Mapeador.GetAnexos(eqp.CodigoApp),
                Especificacoes = Mapeador.GetEspecificacoes(eqp.CodigoApp)
            };
        }

        /// <summary>
        /// Int overload; like the long one, zero or negative codes return null with no query.
        /// </summary>
        public Equipamento GetEquipamento(int codigoApp)
        {
            if (codigoApp > 0)
            {
                return Mapeador.GetEquipamento(codigoApp);
            }
            return null;
        }

        /// <summary>
        /// Same bundle as the long overload: one query for the record, then three more keyed by its
        /// CodigoApp.
        /// </summary>
        public EquipamentoFull GetEquipamentoFull(int codigoApp)
        {
            var eqp = Mapeador.GetEquipamento(codigoApp);
            if (eqp == null)
            {
                return null;
            }
            return new EquipamentoFull
            {
                Equipamento = eqp,
                Categoria = Mapeador.GetCategoria(eqp.CodigoApp),
                Anexos = Mapeador.GetAnexos(eqp.CodigoApp),
                Especificacoes = Mapeador.GetEspecificacoes(eqp.CodigoApp)
            };
        }

        /// <summary>
        /// Nome defaults to null, and both values go to the mapper unchanged. No match returns
        /// null; otherwise the three related lists are loaded by the record's CodigoApp.
        /// </summary>
        public EquipamentoFull GetEquipamentoByIdentificador(string Identificador, string Nome = null)
        {
            var eqp = new Equipamento();
            eqp = Mapeador.GetEquipamentoByIdentificador(Identificador, Nome);
            if (eqp == null)
            {
                return null;
            }
            return new EquipamentoFull
            {
                Equipamento = eqp,
                Categoria = Mapeador.GetCategoria(eqp.CodigoApp),
                Anexos = Mapeador.GetAnexos(eqp.CodigoApp),
                Especificacoes = Mapeador.GetEspecificacoes(eqp.CodigoApp)
            };
        }

        /// <summary>
        /// The ref parameter hands the decoded text back to the caller, who can then show or reuse
        /// the identifier that was actually searched. The search passes no name.
        /// </summary>
        public EquipamentoFull GetEquipamentoByQrcodeIdentificador(ref string identificador)
        {
            // WebUtility.UrlDecode turns percent escapes and '+' into characters, so "ABC%20123"
            // and "ABC+123" both become "ABC 123".
            identificador = System.Net.WebUtility.UrlDecode(identificador);
            return GetEquipamentoByIdentificador(identificador);
        }
        /// <summary>
        /// Index, Filtro, codigoTarefa and Limit (default 10) reach the mapper untouched, and the
        /// mapper decides how paging works. Each returned record then costs three more mapper
        /// queries, so a full page of 10 runs 30 lookups besides the page query itself.
        /// </summary>
        public List<EquipamentoFull> GetEquipamentosPorVinculo(List<FiltroVinculoEquipamento> Vinculos, int Index, string Filtro, long codigoTarefa, int Limit = 10)
        {
            return Mapeador.GetEquipamentosPorVinculo(Vinculos, Index, Filtro, codigoTarefa, Limit)
                .Select(eq =>
                {
                    // Built lazily by Select and forced by ToList, so all the related lookups run
                    // before the method returns.
                    return new EquipamentoFull
                    {
                        Equipamento = eq,
                        Categoria = Mapeador.GetCategoria(eq.CodigoApp),
                        Anexos = Mapeador.GetAnexos(eq.CodigoApp),
                        Especificacoes = Mapeador.GetEspecificacoes(eq.CodigoApp)
                    };
                }).ToList();
        }

        /// <summary>
        /// Pass-through lookups: category by its code, one attachment, and the attachments of an
        /// equipment code.
        /// </summary>
        public EquipamentoCategoria GetCategoria(long codigoCategoria)
        {
            return Mapeador.GetCategoria(codigoCategoria);
        }


        public EquipamentoAnexo GetAnexo(int codigoAnexo)
        {
            return Mapeador.GetAnexo(codigoAnexo);
        }

        public List<EquipamentoAnexo> GetAnexos(int codigoEquipamento)
        {
            return Mapeador.GetAnexos(codigoEquipamento);
        }

        /// <summary>
        /// Reports progress only through CentralDeEventos. Listeners see Fazendo followed by either
        /// Erro or Feito. Exceptions are logged by UtilExcessao and not rethrown, so an awaiting
        /// caller never sees a failure. anexo must be non-null, because the catch and finally
        /// blocks also read anexo.CodigoApp.
        /// </summary>
        public async Task FacaDownloadAnexo(EquipamentoAnexo anexo)
        {
            // Decides in finally whether Feito is raised. It is set on a non-Ok download result
            // and on any exception.
            bool Erro = false;
            try
            {
                // The downloading flag is set before the event, so listeners reacting to Fazendo
                // already find it set in the mapper.
                MapeadorDeEquipamento.Instancia.SetFazendoDownloadAnexo(anexo.CodigoApp, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.CodigoApp, Enumeradores.StatusUpDownload.Fazendo);
                // The second argument is passed as an empty string. On Ok, retorno.Arquivo becomes
                // the attachment's stored path.
                var retorno = await UtilAwsS3.Download(anexo.UrlAnexo, "");
                if (retorno.Retorno == Enumeradores.RetornoDownload.Ok)
                {
                    MapeadorDeEquipamento.Instancia.UpdatePathAnexo(anexo.CodigoApp, retorno.Arquivo);
                }
                else
                {
                    Erro = true;
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.CodigoApp, Enumeradores.StatusUpDownload.Erro);
                }
            }
            catch (Exception ex)
            {
                Erro = true;
                CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.CodigoApp, Enumeradores.StatusUpDownload.Erro);
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                // Runs after success, a failed result and an exception alike, so the downloading
                // flag is cleared on every path.
                MapeadorDeEquipamento.Instancia.SetFazendoDownloadAnexo(anexo.CodigoApp, false);
                if (!Erro)
                {
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(anexo.CodigoApp, Enumeradores.StatusUpDownload.Feito);
                }
            }
        }

        /// <summary>
        /// Remaining pass-throughs: specifications, saves of single and listed records, and
        /// updates; each returns exactly what the mapper returns.
        /// </summary>
        public List<EquipamentoEspecificacao> GetEspecificacoes(int codigoEquipamento)
        {
            return Mapeador.GetEspecificacoes(codigoEquipamento);
        }

        public Equipamento SalveEquipamento(EquipamentoFull Equipamento)
        {
            return Mapeador.SalveEquipamento(Equipamento);
        }
        public List<Equipamento> SalveEquipamentos(List<EquipamentoFull> equipamentos)
        {
            return Mapeador.SalveEquipamentos(equipamentos);
        }
        public List<Equipamento> AtualizeEquipamentos(List<EquipamentoFull> equipamentos)
        {
            return Mapeador.AtualizeEquipamentos(equipamentos);
        }

        /// <summary>
        /// Calls the mapper's SalveEquipamentoFromApp on the calling thread and returns its result;
        /// nothing is scheduled here.
        /// </summary>
        public Equipamento SalveEquipamentoFromAppSegundoPlano(Equipamento equipamento)
        {
            return Mapeador.SalveEquipamentoFromApp(equipamento);
        }

        /// <summary>
        /// Codigos is one string handed to the mapper as is, and the mapper decides its format.
        /// </summary>
        public void ExcluaEquipamento(string Codigos)
        {
            Mapeador.ExcluaEquipamento(Codigos);
        }

        public void SalveCategoria(EquipamentoCategoria categoria)
        {
            Mapeador.SalveCategoria(categoria);
        }

        public void RemovaCategoria(long codigoCategoria)
        {
            Mapeador.RemovaCategoria(codigoCategoria);
        }

        public void SalveEspecificacao(EquipamentoEspecificacao especificacao)
        {
            Mapeador.SalveEspecificacao(especificacao);
        }

        public void SalveAnexo(EquipamentoAnexo anexo)
        {
            Mapeador.SalveAnexo(anexo);
        }

        /// <summary>
        /// Path and thumbnail updates keyed by the local app code; UpdateAllThumbs takes the whole
        /// record.
        /// </summary>
        public void UpdatePathDoAnexo(int codigoEquipamentoApp, string path)
        {
            Mapeador.UpdatePathDoAnexo(codigoEquipamentoApp, path);
        }

        public void UpdatePathEquipamentoLista(int codigoEquipamentoApp, string path, string pathThumbLista)
        {
            Mapeador.UpdatePathEquipamentoLista(codigoEquipamentoApp, path, pathThumbLista);
        }

        public void UpdatePathEquipamentoDetalhes(int codigoEquipamentoApp, string pathThumbDetalhes)
        {
            Mapeador.UpdatePathEquipamentoDetalhes(codigoEquipamentoApp, pathThumbDetalhes);
        }

        public void UpdateAllThumbs(Equipamento E)
        {
            Mapeador.UpdateAllThumbs(E);
        }

        /// <summary>
        /// Produces one bundle per array element, in input order. A null array throws at the
        /// foreach.
        /// </summary>
        public List<EquipamentoFull> EquipamentoSoapToFull(Velnevia_WebService.EquipamentoApp[] equipamento)
        {
            List<EquipamentoFull> ListaRetorno = new List<EquipamentoFull>();
            foreach (Velnevia_WebService.EquipamentoApp item in equipamento)
            {
                ListaRetorno.Add(EquipamentoSoapToFull(item));
            }
            return ListaRetorno;
        }

        /// <summary>
        /// Categoria is not set on the bundle. Especificacoes and Anexos on the SOAP object must be
        /// non-null arrays or their loops throw; empty arrays give empty lists.
        /// </summary>
        public EquipamentoFull EquipamentoSoapToFull(Velnevia_WebService.EquipamentoApp equipamento)
        {
            var eqp = ToEquipamento(equipamento);
            var Especificacoes = new List<EquipamentoEspecificacao>();
            foreach (var item in equipamento.Especificacoes)
            {
                Especificacoes.Add(ToEquipamentoEspecificacao(item));
            }
            var Anexos = new List<EquipamentoAnexo>();
            foreach (var item in equipamento.Anexos)
            {
                Anexos.Add(ToEquipamentoAnexo(item));
            }
            var ret = new EquipamentoFull
            {
                Equipamento = eqp,
                Especificacoes = Especificacoes,
                Anexos = Anexos
            };
            return ret;
        }
        /// <summary>
        /// Chooses the link from the associated codes in a fixed order: client first, then
        /// collaborator, else base. For example, client 42 with collaborator 7 gives Cliente 42.
        /// Client 0 with collaborator 7 gives Colaborador when the logged user's code is 7 and
        /// OutroColaborador when it is 9. Both 0 give Base with code 0. Zero and negative codes
        /// count as not associated.
        /// </summary>
        private Equipamento ToEquipamento(Velnevia_WebService.EquipamentoApp equipamento)
        {
            int CodigoEntidadeVinculado;
            Enumeradores.VinculoEquipamento Vinculo;
            if (equipamento.CodigoClienteAssociado > 0)
            {
                CodigoEntidadeVinculado = equipamento.CodigoClienteAssociado;
                Vinculo = Enumeradores.VinculoEquipamento.Cliente;
            }
            else if (equipamento.CodigoColaboradorAssociado > 0)
            {
                // Reads UtilAmbiente.UserLogado whenever a collaborator code is present, so a
                // logged-in user must exist at that point.
                if (UtilAmbiente.UserLogado.Codigo == equipamento.CodigoColaboradorAssociado)
                {
                    CodigoEntidadeVinculado = equipamento.CodigoColaboradorAssociado;
                    Vinculo = Enumeradores.VinculoEquipamento.Colaborador;
                }
                else
                {
                    CodigoEntidadeVinculado = equipamento.CodigoColaboradorAssociado;
                    Vinculo = Enumeradores.VinculoEquipamento.OutroColaborador;
                }
            }
            else
            {
                CodigoEntidadeVinculado = 0;
                Vinculo = Enumeradores.VinculoEquipamento.Base;
            }
            // CodigoApp is 0 and Sync is true. DataValidade is parsed from text by
            // UtilString.StringToDateTime, while the warranty dates are copied as they are and
            // CodigoEquipamentoPai becomes CodigoEquipamentoAssociado.
            return new Equipamento
            {
                CodigoApp = 0,
                Codigo = equipamento.Codigo,
                UrlImagem = equipamento.UrlImagem,
                Nome = equipamento.Nome,
                Identificador = equipamento.Identificador,
                DataDeValidade = UtilString.StringToDateTime(equipamento.DataValidade),
                Ativo = equipamento.Ativo,
                CodigoEntidadeVinculado = CodigoEntidadeVinculado,
                Vinculo = Vinculo,
                Descricao = equipamento.Descricao,
                CodigoCategoria = equipamento.Categoria,
                CodigoEquipamentoAssociado = equipamento.CodigoEquipamentoPai,
                GarantiaInicio = equipamento.DataInicioGarantia,
                GarantiaFim = equipamento.DataFimGarantia,
                Sync = true
            };
        }
        /// <summary>
        /// Chave becomes Nome. Both app codes are 0 and only the server's equipment code is kept.
        /// </summary>
        private EquipamentoEspecificacao ToEquipamentoEspecificacao(Velnevia_WebService.EquipamentoEspecificacaoApp especificacao)
        {
            return new EquipamentoEspecificacao
            {
                CodigoApp = 0,
                Codigo = especificacao.Codigo,
                CodigoAppEquipamento = 0,
                CodigoEquipamento = especificacao.CodigoEquipamento,
                Nome = especificacao.Chave,
                Valor = especificacao.Valor
            };
        }
        /// <summary>
        /// CodigoAnexo becomes Codigo and CodigoDoDono becomes CodigoDono. Recebendo and Enviando
        /// start false, Sync is true and UrlAnexo keeps the remote URL.
        /// </summary>
        private EquipamentoAnexo ToEquipamentoAnexo(Velnevia_WebService.EquipamentoAnexoApp anexo)
        {
            return new EquipamentoAnexo
            {
                CodigoApp = 0,
                Codigo = anexo.CodigoAnexo,
                CodigoDono = anexo.CodigoDoDono,
                CodigoEquipamento = anexo.CodigoEquipamento,
                CodigoAppEquipamento = 0,
                NomeAnexo = anexo.NomeArquivo,
                UrlAnexo = anexo.UrlArquivo,
                Recebendo = false,
                Enviando = false,
                Sync = true
            };
        }

        /// <summary>
        /// True only when the changed record is with the logged user and the local copy was not, or
        /// when there is no local copy. Stored with me to changed with me gives false; not with me
        /// to with me gives true. A null EquipamentoAlterado throws, and the exception is logged
        /// and rethrown.
        /// </summary>
        public bool EquipamentoFoiAtribuidoAmim(Equipamento EquipamentoNoApp, Equipamento EquipamentoAlterado)
        {
            try
            {
                if (EquipamentoNoApp == null)
                {
                    return EquipamentoAlterado.EquipamentoEstaComigo;
                }
                return EquipamentoAlterado.EquipamentoEstaComigo && !EquipamentoNoApp.EquipamentoEstaComigo;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Only the equipment's CodigoApp, the new link and its key reach the mapper.
        /// </summary>
        private void VinculeEquipamento(Equipamento Equipamento,
                                        Enumeradores.VinculoEquipamento NovoVinculo,
                                        long ChaveNovoVinculo,
                                        Enumeradores.VinculoEquipamento De,
                                        Enumeradores.VinculoEquipamento Para,
                                        Tarefa TarefaGeradora = null)
        {
            Mapeador.AltereVinculoEquipamento(Equipamento.CodigoApp, NovoVinculo, ChaveNovoVinculo);
        }

        /// <summary>
        /// The local save comes before the send, so the movement is stored even when the
        /// web-service call throws. That exception then propagates to the caller.
        /// </summary>
        private void GereMovimentacao(EquipamentoMovimentacao M)
        {
            Mapeador.SalveMovimentacao(M);
            if (UtilAmbiente.ehOnPremise)
            {
                WebServiceRest.WebServiceEquipamento.SalveMovimentacaoDeEquipamento(M);
            }
            else
            {
                WebServiceSoap.WebServiceEquipamento.SalveMovimentacaoDeEquipamento(M);
            }
        }

        /// <summary>
        /// The origin depends on EquipamentoEstaComigo: Colaborador with the logged user's code
        /// when true, Base with 0 otherwise. A null task gives client 0 and task codes 0. For
        /// example, equipment carried by user 7 and given to client 42 records ChaveDe 7, ChavePara
        /// 42 and De Colaborador.
        /// </summary>
        private void AddEquipamentoAoCliente(Equipamento equipamento, Tarefa tarefa)
        {
            var De = equipamento.EquipamentoEstaComigo ? Enumeradores.VinculoEquipamento.Colaborador : Enumeradores.VinculoEquipamento.Base;
            var ChaveDe = equipamento.EquipamentoEstaComigo ? UtilAmbiente.UserLogado.Codigo : 0;
            VinculeEquipamento(equipamento,
                              Enumeradores.VinculoEquipamento.Cliente,
                              tarefa?.CodigoCliente ?? 0,
                              De,
                              Enumeradores.VinculoEquipamento.Cliente,
                              tarefa);
            GereMovimentacao(new EquipamentoMovimentacao
            {
                CodigoApp = 0,
                CodigoEquipamento = equipamento.Codigo,
                CodigoEquipamentoApp = equipamento.CodigoApp,
                ChaveDe = ChaveDe,
                ChavePara = tarefa?.CodigoCliente ?? 0,
                CodigoTarefa = tarefa?.CodigoTarefa ?? 0,
                CodigoTarefaApp = tarefa?.CodigoInterno ?? 0,
                Data = UtilData.Now(),
                De = De,
                Para = Enumeradores.VinculoEquipamento.Cliente,
                Sync = false
            });
        }

        /// <summary>
        /// The rollback check runs before the link changes, and the link is then moved to the
        /// logged user either way. A movement is recorded only when no rollback was made. The
        /// return value, true for a recorded movement and false for a rollback, becomes
        /// MovimenteEquipamento's alterado flag, so a rollback skips the task re-association there.
        /// </summary>
        private bool RemovaEquipamentoDoCliente(Equipamento equipamento, Tarefa tarefa)
        {
            var RollBack = ValideRollBackDeMovimentacaoDeEquipamento(equipamento, tarefa);
            VinculeEquipamento(equipamento,
                               Enumeradores.VinculoEquipamento.Colaborador,
                               UtilAmbiente.UserLogado.Codigo,
                               Enumeradores.VinculoEquipamento.Cliente,
                               Enumeradores.VinculoEquipamento.Colaborador,
                               tarefa);
            if (!RollBack)
            {
                GereMovimentacao(new EquipamentoMovimentacao
                {
                    CodigoApp = 0,
                    CodigoEquipamento = equipamento.Codigo,
                    CodigoEquipamentoApp = equipamento.CodigoApp,
                    ChaveDe = tarefa?.CodigoCliente ?? 0,
                    ChavePara = UtilAmbiente.UserLogado.Codigo,
                    CodigoTarefa = tarefa?.CodigoTarefa ?? 0,
                    CodigoTarefaApp = tarefa?.CodigoInterno ?? 0,
                    Data = UtilData.Now(),
                    De = Enumeradores.VinculoEquipamento.Cliente,
                    Para = Enumeradores.VinculoEquipamento.Colaborador,
                    Sync = false
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the mapper says the logged user gave this equipment to the client in this same
        /// task, the assignment is undone instead of recording a reverse movement. The equipment
        /// comes off the task, and a rollback with RollBackApenasTarefa false is stored and sent.
        /// In that branch tarefa must be non-null, since its codes are read without null checks.
        /// </summary>
        private bool ValideRollBackDeMovimentacaoDeEquipamento(Equipamento equipamento, Tarefa tarefa)
        {
            if (MapeadorDeEquipamento.Instancia.EquipamentoFoiAtribuidoAoClienteNestaTarefaPorMim(equipamento, tarefa))
            {
                var RollBackMov = new EquipamentoRollBackMov
                {
                    CodigoEquipamento = equipamento.Codigo,
                    CodigoEquipamentoApp = equipamento.CodigoApp,
                    CodigoTarefa = tarefa.CodigoTarefa,
                    CodigoTarefaApp = tarefa.CodigoInterno,
                    Data = UtilData.Now(),
                    RollBackApenasTarefa = false
                };
                MapeadorDeEquipamento.Instancia.TireEquipamentoDaTarefa(tarefa, equipamento);

                // The mapper stores the rollback and returns the object that is then sent to the
                // server.
                var NovoRollBackMov = MapeadorDeEquipamento.Instancia.GereRollBackDeMovimentacaoDeEquipamento(RollBackMov);

                if (UtilAmbiente.ehOnPremise)
                {
                    WebServiceRest.WebServiceEquipamento.SalveRollBackMovEquipamentoServer(NovoRollBackMov);
                }
                else
                {
                    WebServiceSoap.WebServiceEquipamento.SalveRollBackMovEquipamentoServer(NovoRollBackMov);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The old equipment is removed before the new one is added. The bool from the removal is
        /// not read, so MovimenteEquipamento treats every substitution as a change. The replacement
        /// must be non-null, since AddEquipamentoAoCliente reads it directly.
        /// </summary>
        private void SubstituaEquipamento(Equipamento equipamentoQueSeraSubstituido, Equipamento equipamentoQueIraSubstituir, Tarefa tarefa)
        {
            RemovaEquipamentoDoCliente(equipamentoQueSeraSubstituido, tarefa);
            AddEquipamentoAoCliente(equipamentoQueIraSubstituir, tarefa);
        }

        /// <summary>
        /// Always records the move as from the logged user to base with key 0, whatever the stored
        /// link was.
        /// </summary>
        private void DevolvaEquipamentoParaBase(Equipamento equipamento, Tarefa tarefa)
        {
            VinculeEquipamento(equipamento,
                              Enumeradores.VinculoEquipamento.Base,
                              0,
                              Enumeradores.VinculoEquipamento.Colaborador,
                              Enumeradores.VinculoEquipamento.Base,
                              tarefa);
            GereMovimentacao(new EquipamentoMovimentacao
            {
                CodigoApp = 0,
                CodigoEquipamentoApp = equipamento.CodigoApp,
                CodigoEquipamento = equipamento.Codigo,
                ChaveDe = UtilAmbiente.UserLogado.Codigo,
                ChavePara = 0,
                CodigoTarefa = tarefa?.CodigoTarefa ?? 0,
                CodigoTarefaApp = tarefa?.CodigoInterno ?? 0,
                Data = UtilData.Now(),
                De = Enumeradores.VinculoEquipamento.Colaborador,
                Para = Enumeradores.VinculoEquipamento.Base,
                Sync = false
            });
        }

        /// <summary>
        /// Errors are logged and rethrown. When something changed, the moved equipment, plus any
        /// replacement, is re-associated with the task through ServicoDeTarefa.
        /// </summary>
        public void MovimenteEquipamento(Enumeradores.MovimentacaoEquipamento Acao, Equipamento Equipamento, Tarefa TarefaQueGerouMovimentacao = null, Equipamento EquipamentoQueIraSubstituir = null)
        {
            try
            {
                var alterado = false;
                // The parameter is replaced with the result of Reload(), and every later step,
                // including the list sent to ServicoDeTarefa, uses that object. Only the first
                // equipment is reloaded; the replacement is used as passed.
                Equipamento = Equipamento.Reload();
                // AdicionarTarefa takes the same path as AdicionarAoCliente. Any other value, such
                // as Nenhuma or RemoverTarefa, matches no case and leaves alterado false, so
                // nothing happens.
                switch (Acao)
                {
                    case Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente:
                        {
                            AddEquipamentoAoCliente(Equipamento, TarefaQueGerouMovimentacao);
                            alterado = true;
                            break;
                        }
                    case Enumeradores.MovimentacaoEquipamento.RemoverDoCliente:
                        {
                            alterado = RemovaEquipamentoDoCliente(Equipamento, TarefaQueGerouMovimentacao);
                            break;
                        }
                    case Enumeradores.MovimentacaoEquipamento.Substituir:
                        {
                            SubstituaEquipamento(Equipamento, EquipamentoQueIraSubstituir, TarefaQueGerouMovimentacao);
                            alterado = true;
                            break;
                        }
                    case Enumeradores.MovimentacaoEquipamento.DevolverBase:
                        {
                            DevolvaEquipamentoParaBase(Equipamento, TarefaQueGerouMovimentacao);
                            alterado = true;
                            break;
                        }
                    case Enumeradores.MovimentacaoEquipamento.AdicionarTarefa:
                        {
                            AddEquipamentoAoCliente(Equipamento, TarefaQueGerouMovimentacao);
                            alterado = true;
                            break;
                        }
                }
                if (alterado)
                {
                    var Equipamentos = new List<Equipamento> { Equipamento };
                    if (EquipamentoQueIraSubstituir != null)
                    {
                        Equipamentos.Add(EquipamentoQueIraSubstituir);
                    }
                    // Runs even when the task is null, as with the earlier steps that fall back to
                    // code 0.
                    ServicoDeTarefa.ObtenhaServico().AssocieEquipamentosToTarefa(TarefaQueGerouMovimentacao, Equipamentos, false, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists the actions the UI may offer. tarefa must be non-null, because CheckOut is read
        /// before the switch. A link value with no case here, such as OutroColaborador, returns an
        /// empty list. Errors are logged and rethrown.
        /// </summary>
        public List<Enumeradores.MovimentacaoEquipamento> GetOpcoesMovimentacao(Equipamento equipamento, Tarefa tarefa)
        {
            try
            {
                var opcoes = new List<Enumeradores.MovimentacaoEquipamento>();
                bool jaTeveOCheckOut = tarefa.CheckOut;
                switch (equipamento.Vinculo)
                {
                    // Base equipment can always be given to a client, before or after check-out.
                    case Enumeradores.VinculoEquipamento.Base:
                        {
                            opcoes.Add(Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente);
                            break;
                        }
                    case Enumeradores.VinculoEquipamento.Cliente:
                        {
                            // Without permission to fill the report before check-in, nothing is
                            // allowed until the task is checked in.
                            if (!UtilAmbiente.UserLogado.PodePreencherRelatorioSemCheckin && !(tarefa.CheckIn))
                            {
                                opcoes.Add(Enumeradores.MovimentacaoEquipamento.Nenhuma);
                            }
                            else if (equipamento.CodigoEntidadeVinculado == tarefa?.CodigoCliente)
                            {
                                if ((MapeadorDeEquipamento.Instancia.EquipamentoEstaAssociadoTarefa(tarefa, equipamento)) && !jaTeveOCheckOut)
                                {
                                    opcoes.Add(Enumeradores.MovimentacaoEquipamento.RemoverTarefa);
                                }
                                if (!jaTeveOCheckOut)
                                {
                                    opcoes.Add(Enumeradores.MovimentacaoEquipamento.RemoverDoCliente);
                                    opcoes.Add(Enumeradores.MovimentacaoEquipamento.Substituir);
                                }
                                else
                                {
                                    opcoes.Add(Enumeradores.MovimentacaoEquipamento.Nenhuma);
                                }
                            }
                            else
                            {
                                opcoes.Add(Enumeradores.MovimentacaoEquipamento.Nenhuma);
                            }
                            break;
                        }
                    case Enumeradores.VinculoEquipamento.Colaborador:
                        {
                            // Only equipment the logged user carries can be moved, and only before
                            // check-out.
                            if (equipamento.EquipamentoEstaComigo && !jaTeveOCheckOut)
                            {
                                opcoes.Add(Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente);
                                opcoes.Add(Enumeradores.MovimentacaoEquipamento.DevolverBase);
                            }
                            else
                            {
                                opcoes.Add(Enumeradores.MovimentacaoEquipamento.Nenhuma);
                            }
                            break;
                        }
                }
                return opcoes;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Same check as the mapper's, with the arguments in swapped order.
        /// </summary>
        public bool EquipamentoEstaAssociadoTarefa(Equipamento equipamento, Tarefa tarefa)
        {
            return MapeadorDeEquipamento.Instancia.EquipamentoEstaAssociadoTarefa(tarefa, equipamento);
        }

        public List<Equipamento> GetEquipamentosDaTarefa(int CodigoTarefaApp, long codigoTarefa, string Filtro)
        {
            return Mapeador.GetEquipamentosDaTarefa(CodigoTarefaApp, codigoTarefa, Filtro);
        }

        /// <summary>
        /// Sorts the task's equipment by its latest checklist answer, newest first. Equipment with
        /// no answers gets DateTime.MinValue and sinks to the end. List.Sort is not stable, so
        /// equal dates can come out in any order.
        /// </summary>
        public List<EquipamentoFull> GetEquipamentosFullDaTarefa(int CodigoTarefaApp, long codigoTarefa, string Filtro)
        {
            var ret = new List<EquipamentoFull>();
            var Equipamentos = Mapeador.GetEquipamentosDaTarefa(CodigoTarefaApp, codigoTarefa, Filtro);
            // All answers for the task are loaded once, outside the loop, and filtered per
            // equipment afterwards.
            var Respostas = ServicoDeChecklist.ObtenhaServico().ObtenhaResposta(CodigoTarefaApp);
            foreach (var item in Equipamentos)
            {
                // An answer matches on app code or server code, each only when positive, so a 0 on
                // either side never matches.
                var RespostasDoEquipamento = Respostas.FindAll(x => (x.CodigoEquipamentoApp > 0 && x.CodigoEquipamentoApp == item.CodigoApp) || (x.CodigoEquipamento > 0 && x.CodigoEquipamento == item.Codigo));
                RespostasDoEquipamento.Sort((x, y) => DateTime.Compare(y.Data, x.Data));
                var LastData = RespostasDoEquipamento.Count > 0 ? RespostasDoEquipamento.First().Data : DateTime.MinValue;
                // Counts distinct checklists, not answers: answers for checklists 3, 3 and 8 give
                // 2.
                var QtdeQuestionario = RespostasDoEquipamento.Select(x => x.CodigoCheckList).Distinct().ToList().Count;
                var eF = new EquipamentoFull
                {
                    Equipamento = item,
                    Categoria = Mapeador.GetCategoria(item.CodigoApp),
                    Anexos = Mapeador.GetAnexos(item.CodigoApp),
                    Especificacoes = Mapeador.GetEspecificacoes(item.CodigoApp),
                    DataSortQuestionario = LastData,
                    QtdeQuestionarioRespondido = QtdeQuestionario
                };
                ret.Add(eF);
            }
            ret.Sort((x, y) => DateTime.Compare(y.DataSortQuestionario, x.DataSortQuestionario));
            return ret;
        }

        /// <summary>
        /// Pass-through lookups of movements and records not yet sent, and of all records.
        /// </summary>
        public List<EquipamentoMovimentacao> GetMovimentacoesNaoEnviadas()
        {
            return Mapeador.GetMovimentacoesNaoEnviadas();
        }

        public List<Equipamento> GetEquipamentosNaoEnviados()
        {
            return Mapeador.GetEquipamentosNaoEnviados();
        }

        public List<Equipamento> GetEquipamentos()
        {
            return Mapeador.GetEquipamentos();
        }

        /// <summary>
        /// Pass-through update of the movement with that internal code.
        /// </summary>
        public void AtualizeMovimentacaoSync(int CodigoInterno)
        {
            Mapeador.AtualizeMovimentacaoSync(CodigoInterno);
        }

        public List<EquipamentoCategoria> ObtenhaCategorias(string Filtro = "")
        {
            return Mapeador.ObtenhaCategorias(Filtro);
        }

        /// <summary>
        /// Uses a 30-second timeout. It returns true when the call completes and false on any
        /// exception, which is swallowed without logging.
        /// </summary>
        public async Task<bool> CarregueCategoriasFromServerAsync()
        {
            try
            {
                if (UtilAmbiente.ehOnPremise)
                {
                    await WebServiceRest.WebServiceEquipamento.CarregueCategoriasFromServerAsync(TimeSpan.FromSeconds(30));
                }
                else
                {
                    await WebServiceSoap.WebServiceEquipamento.CarregueCategoriasFromServer(TimeSpan.FromSeconds(30));
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Pass-through updates of a local record's URL, or its server code and identifier.
        /// </summary>
        public void AtualizeUrlEquipamento(int CodigoEquipamentoApp, string Url)
        {
            MapeadorDeEquipamento.Instancia.AtualizeUrlEquipamento(CodigoEquipamentoApp, Url);
        }

        public void AtualizeEquipamentoSalvoServer(int CodigoEquipamentoApp, long CodigoAbs, string Identificador)
        {
            MapeadorDeEquipamento.Instancia.AtualizeEquipamentoSalvoServer(CodigoEquipamentoApp, CodigoAbs, Identificador);
        }

        /// <summary>
        /// Pass-through lookup, delete and fetch of rollback entries.
        /// </summary>
        public List<EquipamentoRollBackMov> GetRollBacksEquipamentosNaoEnviados()
        {
            return MapeadorDeEquipamento.Instancia.GetRollBacksEquipamentosNaoEnviados();
        }

        public void DelRollBackMovEquipamento(int CodigoInterno)
        {
            MapeadorDeEquipamento.Instancia.DelRollBackMovEquipamento(CodigoInterno);
        }

        public EquipamentoRollBackMov GetRollBackMovEquipamento(int CodigoInterno)
        {
            return MapeadorDeEquipamento.Instancia.GetRollBackMovEquipamento(CodigoInterno);
        }

        /// <summary>
        /// Unlike the rollback in a client removal, no ownership check runs and the link is left as
        /// it is: the equipment just leaves the task. The rollback carries RollBackApenasTarefa
        /// true and is stored, then sent. tarefa must be non-null.
        /// </summary>
        public void RemovaEquipamentoDaTarefa(Equipamento equipamento, Tarefa tarefa)
        {
            MapeadorDeEquipamento.Instancia.TireEquipamentoDaTarefa(tarefa, equipamento);
            var RollBackMov = new EquipamentoRollBackMov
            {
                CodigoEquipamento = equipamento.Codigo,
                CodigoEquipamentoApp = equipamento.CodigoApp,
                CodigoTarefa = tarefa.CodigoTarefa,
                CodigoTarefaApp = tarefa.CodigoInterno,
                Data = UtilData.Now(),
                RollBackApenasTarefa = true
            };

            var NovoRollBackMov = MapeadorDeEquipamento.Instancia.GereRollBackDeMovimentacaoDeEquipamento(RollBackMov);
            if (UtilAmbiente.ehOnPremise)
            {
                WebServiceRest.WebServiceEquipamento.SalveRollBackMovEquipamentoServer(NovoRollBackMov);
            }
            else
            {
                WebServiceSoap.WebServiceEquipamento.SalveRollBackMovEquipamentoServer(NovoRollBackMov);
            }
        }

        /// <summary>
        /// Adds the three pending counts; for example 2 records, 3 movements and 1 rollback give 6.
        /// It goes through Instancia, which is this same object.
        /// </summary>
        public int QtdeQtdeItemEqtoNotSync()
        {
            var Qtde = 0;
            Qtde += Instancia.GetEquipamentosNaoEnviados().Count;
            Qtde += Instancia.GetMovimentacoesNaoEnviadas().Count;
            Qtde += Instancia.GetRollBacksEquipamentosNaoEnviados().Count;
            return Qtde;
        }

        /// <summary>
        /// Builds one entry per equipment in three passes: records, then movements, then rollbacks.
        /// A later pass appends a sub-item to an existing entry instead of adding a new one. An
        /// entry's CodigoObjeto is the server code when positive, otherwise the app code.
        /// </summary>
        public List<ItemNotSyncDetail> QtdeItemEqtoNotSync()
        {
            var Itens = new List<ItemNotSyncDetail>();
            var equipamentos = Instancia.GetEquipamentosNaoEnviados();
            var movimentacoes = Instancia.GetMovimentacoesNaoEnviadas();
            var rollbacks = Instancia.GetRollBacksEquipamentosNaoEnviados();

            //ADD EQUIPAMENTOS********************************
            if (equipamentos.Any())
            {
                foreach (var equipamento in equipamentos)
                {
                    // An entry matches when its CodigoObjeto equals either this record's server
                    // code or its app code, and a match adds another (1, pending) sub-item.
                    if (Itens.Where(x => x.CodigoObjeto == equipamento.Codigo || x.CodigoObjeto == equipamento.CodigoApp).Any())
                    {
                        Itens.Where(x => x.CodigoObjeto == equipamento.Codigo || x.CodigoObjeto == equipamento.CodigoApp).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(1, "Equipamento pendente"));
                    }
                    else
                    {
                        var SubItensPendentes = new List<Tuple<int, string>>();
                        SubItensPendentes.Add(new Tuple<int, string>(1, "Equipamento pendente"));

                        Itens.Add(new ItemNotSyncDetail
                        {
                            TituloItem = !String.IsNullOrWhiteSpace(equipamento.Identificador) ? equipamento.Nome + " #" + equipamento.Identificador : equipamento.Nome ?? "",
                            CodigoObjeto = equipamento.Codigo > 0 ? equipamento.Codigo : equipamento.CodigoApp,
                            ItemPendente = equipamento,
                            SubItensPendentes = SubItensPendentes
                        });
                    }
                }
            }
            //ADD EQUIPAMENTOS********************************

            //ADD EQUIPAMENTOS MOVIMENTACOES***************************
            if (movimentacoes.Any())
            {
                // Grouped by the equipment's app code. For these entries ItemPendente holds the
                // whole group, not an Equipamento, so readers must check its type.
                foreach (var equipamento in movimentacoes.GroupBy(x => x.CodigoEquipamentoApp))
                {
                    // Counts over the full list with the same app code, which equals the group's
                    // size. For example, three movements for app code 12 with server code 40 give
                    // count 3 and CodigoObjeto 40.
                    var QtdeMovimentacoes = movimentacoes.Where(x => x.CodigoEquipamentoApp == equipamento.FirstOrDefault().CodigoEquipamentoApp).Count();
                    var CodigoObjeto = equipamento.FirstOrDefault().CodigoEquipamento > 0 ? equipamento.FirstOrDefault().CodigoEquipamento : equipamento.FirstOrDefault().CodigoEquipamentoApp;
                    // The title comes from the local record looked up by its app code. If that
                    // code is not positive, GetEquipamento returns null and the title is left
                    // empty.
                    var e = GetEquipamento(equipamento.FirstOrDefault().CodigoEquipamentoApp);

                    // If the record pass already added an entry for code 40 or 12, the count is
                    // appended there and that entry keeps its record-based title.
                    if (Itens.Where(x => x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamento || x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamentoApp).Any())
                    {
                        Itens.Where(x => x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamento || x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamentoApp).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(QtdeMovimentacoes, "Equipamento(s) movimentação(ões) pendente(s)"));
                    }
                    else
                    {
                        var SubItensPendentes = new List<Tuple<int, string>>();
                        SubItensPendentes.Add(new Tuple<int, string>(QtdeMovimentacoes, "Equipamento(s) movimentação(ões) pendente(s)"));
                        Itens.Add(new ItemNotSyncDetail
                        {
                            TituloItem = e == null ? "" : !String.IsNullOrWhiteSpace(e.Identificador) ? e.Nome + " #" + e.Identificador : e.Nome ?? "",
                            CodigoObjeto = CodigoObjeto,
                            ItemPendente = equipamento,
                            SubItensPendentes = SubItensPendentes
                        });
                    }
                }
            }
            //ADD EQUIPAMENTOS MOVIMENTACOES***************************

            //ADD EQUIPAMENTOS ROLLBACK *******************************
            if (rollbacks.Any())
            {
                // Rollbacks follow the movement pass exactly: grouped by app code, counted, and
                // merged into a matching entry or added as a new one.
                foreach (var equipamento in rollbacks.GroupBy(x => x.CodigoEquipamentoApp))
                {
                    var QtdeMovimentacoes = rollbacks.Where(x => x.CodigoEquipamentoApp == equipamento.FirstOrDefault().CodigoEquipamentoApp).Count();
                    var CodigoObjeto = equipamento.FirstOrDefault().CodigoEquipamento > 0 ? equipamento.FirstOrDefault().CodigoEquipamento : equipamento.FirstOrDefault().CodigoEquipamentoApp;
                    // Same title lookup as for movements; a missing record leaves the title empty.
                    var e = GetEquipamento(equipamento.FirstOrDefault().CodigoEquipamentoApp);
                    if (Itens.Where(x => x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamento || x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamentoApp).Any())
                    {
                        Itens.Where(x => x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamento || x.CodigoObjeto == equipamento.FirstOrDefault().CodigoEquipamentoApp).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(QtdeMovimentacoes, "Equipamento(s) rollback(s) pendente(s)"));
                    }
                    else
                    {
                        var SubItensPendentes = new List<Tuple<int, string>>();
                        SubItensPendentes.Add(new Tuple<int, string>(QtdeMovimentacoes, "Equipamento(s) rollback(s) pendente(s)"));
                        Itens.Add(new ItemNotSyncDetail
                        {
                            TituloItem = e == null ? "" : !String.IsNullOrWhiteSpace(e.Identificador) ? e.Nome + " #" + e.Identificador : e.Nome ?? "",
                            CodigoObjeto = CodigoObjeto,
                            ItemPendente = equipamento,
                            SubItensPendentes = SubItensPendentes
                        });
                    }
                }
            }
            //ADD EQUIPAMENTOS ROLLBACK *******************************

            return Itens;
        }

        /// <summary>
        /// One entry per unsent record. Each entry holds two counts, its unsent movements and
        /// rollbacks, both matched only by app code. TituloItem and CodigoObjeto are not set. A
        /// null or empty list returns an empty result.
        /// </summary>
        public List<ItemNotSyncDetail> EquipamentosNotSync()
        {
            var ret = new List<ItemNotSyncDetail>();
            var equipamentos = Instancia.GetEquipamentosNaoEnviados();
            if (equipamentos != null && equipamentos.Any())
            {
                foreach (var equip in equipamentos)
                {
                    var Pendencias = new List<Tuple<int, string>>();

                    // Both lists are fetched again for every record, so n records cost 2n extra
                    // mapper queries.
                    Pendencias.Add(new Tuple<int, string>(Instancia.GetMovimentacoesNaoEnviadas().Where(x => x.CodigoEquipamentoApp == equip.CodigoApp).Count(), "Movimentações pendentes"));
                    Pendencias.Add(new Tuple<int, string>(Instancia.GetRollBacksEquipamentosNaoEnviados().Where(x => x.CodigoEquipamentoApp == equip.CodigoApp).Count(), "Movimentações Rollbacks pendentes"));
                    ret.Add(new ItemNotSyncDetail { ItemPendente = equip, SubItensPendentes = Pendencias });
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses a one-minute timeout and returns the web service's own result. The SOAP call also
        /// receives false.
        /// </summary>
        public async Task<bool> DownloadListaDeEquipamentosAsync()
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebServiceRest.WebServiceEquipamento.CarregueEquipamentos(TimeSpan.FromMinutes(1));
            }
            else
            {
                return await WebServiceSoap.WebServiceEquipamento.CarregueEquipamentosAsync(TimeSpan.FromMinutes(1), false);
            }
        }

        /// <summary>
        /// Returns the mapper's list of long codes for the given equipment code.
        /// </summary>
        public List<long> GetEquipamentoDaTarefa(long codigoEquipamento)
        {
            return MapeadorDeEquipamento.Instancia.GetEquipamentoDaTarefa(codigoEquipamento);
        }


    }
}
