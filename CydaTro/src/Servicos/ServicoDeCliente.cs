using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;
using static Enumeradores;

namespace CydaTro.Servicos
{
    public class ServicoDeCliente
    {
        MapeadorDeClientes Mapeador { get; set; }

        /// <summary>
        /// The mapper is created on first use and reused for the life of this instance.
        /// ObtenhaServico always returns a new instance, so each one holds its own mapper.
        /// </summary>
        MapeadorDeClientes ObtenhaMapeador()
        {
            if (this.Mapeador == null)
            {
                this.Mapeador = new MapeadorDeClientes();
            }
            return this.Mapeador;
        }

        public static ServicoDeCliente ObtenhaServico() 
        { 
            return new ServicoDeCliente(); 
        }

        /// <summary>
        /// Stores a client received from the server together with its attachments, notes, budgets
        /// and contacts in one mapper call.
        /// </summary>
        public void SalveClienteFromServer(Cliente C, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<OrcamentoFull> Orcamentos, List<ContatoCliente> Contatos)
        {
            this.ObtenhaMapeador().SalveClienteFromServer(C, Anexos, Anotacoes, Orcamentos, Contatos);
        }
        
        public void InsiraOuAtualizeCliente(List<Cliente> C)
        {
            this.ObtenhaMapeador().InsiraOuAtualizeCliente(C);
        }
        /// <summary>
        /// Batch form of SalveClienteFromServer for whole lists; the same mapper overload name is
        /// used for both.
        /// </summary>
        public void SalveClientesFromServer(List<Cliente> clientes, List<AnexoCliente> anexos, List<AnotacaoCliente> anotacoes, List<OrcamentoFull> orcamentos, List<ContatoCliente> contatos)
        {
            this.ObtenhaMapeador().SalveClienteFromServer(clientes, anexos, anotacoes, orcamentos, contatos);
        }

        public void SalveContatosClientesFromServer(List<ContatoCliente> contatos)
        {
            this.ObtenhaMapeador().SalveContatosClienteFromServer(contatos);
        }

        /// <summary>
        /// Como se trata de uma ação manual, usuário já acabou de salvar uma anotação para
        /// um cliente, está só tentando sincroinizar, a gente nao atualiza o campo
        /// ultima atualizacao em Cliente, PQ o server ta smp pegaing a data da last modified
        /// </summary>
        /// <param name="A"></param>
        /// <returns></returns>
        public int SalveAnotacao(AnotacaoCliente A)
        {
            return this.ObtenhaMapeador().SalveAnotacao(A);
        }
        public void SalveAnotacoes(List<AnotacaoCliente> anotacoes)
        {
            this.ObtenhaMapeador().SalveAnotacoes(anotacoes);
        }
        public List<Cliente> ObtenhaClientesFull()
        {
            return this.ObtenhaMapeador().ObtenhaClientesFull();
        }

        public void SalveAnotacaoToServer(AnotacaoCliente A)
        {
            // Every remote call in this class picks the REST client when on-premise and the SOAP
            // client otherwise. Both must expose matching operations.
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.SalveAnotacaoCliente(A);
            }
            else
            {
               WebServiceSoap.WebServiceCliente.SalveAnotacaoCliente(A);
            }
        }
        public void SalveListaGrupoClientes(List<GrupoDeCliente> Lista) { this.ObtenhaMapeador().SalveListaGrupoCliente(Lista); }
        public void ResetListaDeClientes() { this.ObtenhaMapeador().ResetListaDeClientes(); }

        public void ResetFlagsControle()
        {
            this.ObtenhaMapeador().ResetFlagsControle();
        }

        public Cliente ObtenhaCliente(long CodigoAbs)
        {
            return this.ObtenhaMapeador().ObtenhaCliente(CodigoAbs);
        }
        /// <summary>
        /// Retorna os clientes próximos
        /// </summary>
        /// <param name="PosicaoAtual"></param>
        /// <returns></returns>
        public List<Cliente> ObtenhaClientesRaio(Gps PosicaoAtual)
        {
            return this.ObtenhaMapeador().ObtenhaClientesRaio(PosicaoAtual);
        }
        /// <summary>
        /// Retorna os grupos de cliente que devem aparecer para seleção na tela de NOVO cliente
        /// </summary>
        /// <returns></returns>
        public List<GrupoDeCliente> ObtenhaGruposDeClienteEscolha(string Descricao = "")
        {
            return this.ObtenhaMapeador().ObtenhaGruposDeClienteEscolha(Descricao);
        }
        /// <summary>
        /// Salva NUNCA para SINCRONIZAR. Este metodo nunca seta data de sync com nada so o valor intenro
        /// </summary>
        /// <param name="C"></param>
        /// <returns></returns>
        public int SalveCliente(Cliente C)
        {
            return this.ObtenhaMapeador().SalveCliente(C);
        }
        public int SalveContatoCliente(ContatoCliente C)
        {
            return this.ObtenhaMapeador().SalveContatoCliente(C);
        }
        public Cliente ObtenhaCliente(int CodigoInterno)
        {
            return this.ObtenhaMapeador().ObtenhaCliente(CodigoInterno);
        }

        public List<Cliente> ObtenhaClientes(List<int> codigosClientes)
        {
            return this.ObtenhaMapeador().ObtenhaClientes(codigosClientes);
        }
        /// <summary>
        /// Salva tanto do server quanto mobile
        /// </summary>
        /// <param name="Segs"></param>
        public void SalveSegmentos(List<Segmento> Segs)
        {
            this.ObtenhaMapeador().SalveSegmentos(Segs);
        }
        /// <summary>
        /// As vezes pode passar a descrição
        /// </summary>
        /// <param name="Descricao"></param>
        /// <returns></returns>
        public List<Segmento> ObtenhaSegmentos(string Descricao = "")
        {
            return this.ObtenhaMapeador().ObtenhaSegmentos(Descricao);
        }
        /// <summary>
        /// Pode ser para excluir da tabela ou apenas ataualizar o campo segmento
        /// </summary>
        /// <param name="CodigoSegmento"></param>
        public void ExcluaSegmento(long CodigoSegmento)
        {
            this.ObtenhaMapeador().ExcluaSegmento(CodigoSegmento);
        }
        /// <summary>
        /// Trata as ações pertinentes do app mobile no momento em q um grupo de cliente foi excluído
        /// </summary>
        /// <param name="CodigoGrupo"></param>
        public void TrateExclusaoGrupoCliente(long CodigoGrupo)
        {
            this.ObtenhaMapeador().ExcluaGrupoDeCliente(CodigoGrupo);
        }
        /// <summary>
        /// Trata as ações necessárias no app mobile no momento em q um novo grupo de cliente foi criado
        /// </summary>
        /// <param name="Grupo"></param>
        public void TrateNovoGrupoDeCliente(GrupoDeCliente Grupo)
        {
            this.ObtenhaMapeador().SalveNovoGrupoCliente(Grupo);
        }
        /// <summary>
        /// Differs from ResetListaDeClientes only in also starting a sync, tagged with this
        /// method's name, right after the local reset.
        /// </summary>
        public void ResetListaDeclientes()
        {
            this.ObtenhaMapeador().ResetListaDeClientes();
            // The returned task is not awaited, so the method returns before the sync finishes.
            UtilSync.SincronizeAsync("ResetListaDeclientes");
        }

        public void ExcluaAnotacao(long CodigoAbs)
        {
            this.ObtenhaMapeador().ExcluaAnotacao(CodigoAbs);
        }

        public void AtualizeAnotacao(long CodigoAbs, string Anotacao)
        {
            this.ObtenhaMapeador().AtualizeAnotacao(CodigoAbs, Anotacao);
        }

        /// <summary>
        /// A exclusão sincronizada do cliente é bem tricky. Porq o servidor na exclusão só remove da tabela especifica de cliente, 
        /// as demais como anexo, anotações e tarefas no servidor onPremise fica tudo recordy=2. 
        /// O certo era alterar o WS para remover tbm os demais registros, mas não da tempo agora. Assim, 
        /// o mobile excui manualmente os outros também quando recebe o sinal de delete do cliente
        /// </summary>
        /// <param name="CodigoCliente"></param>
        public void ExcluaCliente(long CodigoCliente)
        {
            this.ObtenhaMapeador().ExcluaCliente(CodigoCliente);
        }

        public void AtualizeSyncCliente(int codigoInterno)
        {
            this.ObtenhaMapeador().AtualizeSyncCliente(codigoInterno);
        }
        public void AtualizeCodigoClienteEmContato(int codigoInternoContato, long codigoClienteAbs)
        {
            this.ObtenhaMapeador().AtualizeCodigoClienteEmContato(codigoInternoContato, codigoClienteAbs);
        }

        public void AtualizeContatoCliente(ContatoCliente C)
        {
            this.ObtenhaMapeador().AtualizeContatoCliente(C);
        }
        public void SalveAnotacoesFromAlteracao(long CodigoCliente, List<AnotacaoCliente> Anotacoes)
        {
            this.ObtenhaMapeador().SalveAnotacoesFromAlteracao(CodigoCliente, Anotacoes);
        }
        public List<Cliente> ObtenhaClientesApresentacao(string FiltroNome = null, Action<string> Percentual = null, int Qtd = 0)
        {
            return this.ObtenhaMapeador().ObtenhaClientesApresentacao(FiltroNome, Percentual, Qtd);
        }

        /// <summary>
        /// Atualiza o cliente na tabela QM_Cliente para o offline ok
        /// </summary>
        /// <param name="CodigoInternoCliente"></param>
        /// <param name="CodigoAbsCliente"></param>
        /// <param name="NomeCliente"></param>
        /// <param name="Endereco"></param>
        /// <param name="Contato"></param>
        /// <param name="Email"></param>
        /// <param name="Latitude"></param>
        /// <param name="Longitude"></param>
        /// <param name="Complemento"></param>
        /// <param name="Segmento"></param>
        /// <param name="GrupoCliente"></param>
        public void AtualizeCliente(int CodigoInternoCliente, long CodigoAbsCliente, string NomeCliente, string Endereco, string Contato,
            string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CpfCnpj, bool SyncEdicao)
        {
            this.ObtenhaMapeador().AtualizeCliente(CodigoInternoCliente, CodigoAbsCliente, NomeCliente, Endereco, Contato, Email, Latitude, Longitude, Complemento, Segmento, GrupoCliente, CpfCnpj, SyncEdicao);
        }

        public void AtualizeEdicaoSalvaServidor(long CodigoClienteAbs)
        {
            this.ObtenhaMapeador().AtualizeEdicaoSalvaServidor(CodigoClienteAbs);
        }

        public void AtualizeContatoEdicaoSalvaServidor(long CodigoContatoAbs)
        {
            this.ObtenhaMapeador().AtualizeContatoEdicaoSalvaServidor(CodigoContatoAbs);
        }

        public void AtualizeNovoContatoSalvaServidor(long CodigoContatoInterno, long CodigoContatoAbs)
        {
            this.ObtenhaMapeador().AtualizeNovoContatoSalvaServidor(CodigoContatoInterno, CodigoContatoAbs);
        }


        public List<Cliente> ObtenhaEdicoesNaoEnviadasServer()
        {
            return this.ObtenhaMapeador().ObtenhaEdicoesNaoEnviadasServer();
        }

        public List<Cliente> ObtenhaClientesNaoEnviadosServer()
        {
            return this.ObtenhaMapeador().ObtenhaClientesNaoEnviadosServer();
        }

        public List<ContatoCliente> ObtenhaContatosEditadosNaoEnviadosServer()
        {
            return this.ObtenhaMapeador().ObtenhaContatosEditadosNaoEnviadosServer();
        }

        /// <summary>
        /// Retorna as anotacoes paginadas
        /// </summary>
        /// <param name="Paginacao"></param>
        /// <returns></returns>
        public List<AnotacaoCliente> ObtenhaAnotacoes(long CodigoCliente, FiltroTipoAnotacao Filtro, int Paginacao, string FiltroTxt = "")
        {
            return this.ObtenhaMapeador().ObtenhaAnotacoes(CodigoCliente, Filtro, Paginacao, FiltroTxt);
        }
        
        public void AtualizeAnotacaoSalvaServer(int CodigoInterno, long CodigoAbs)
        {
            this.ObtenhaMapeador().AtualizeAnotacaoSalvaServer(CodigoInterno, CodigoAbs);
        }

        /// <summary>
        /// Retorna somente anotações criadas no app e ainda não syncronizadas
        /// </summary>
        /// <returns></returns>
        public List<AnotacaoCliente> ObtenhaAnotacoesNaoEnviadasServer()
        {
            return this.ObtenhaMapeador().ObtenhaAnotacoesNaoEnviadasServer();
        }

        public AnotacaoCliente ObtenhaAnotacao(int CodigoInterno)
        {
            return this.ObtenhaMapeador().ObtenhaAnotacao(CodigoInterno);
        }

        public void AtualizeAnotacao(int CodigoInterno, string Anotacao)
        {
            this.ObtenhaMapeador().AtualizeAnotacao(CodigoInterno, Anotacao);
        }

        /// <summary>
        /// Atualiza em que o usuario editou a anotação e salvou direto pro servidor e deu certo
        /// </summary>
        /// <param name="CodigoAbs"></param>
        public void AtualizeEdicaoAnotacaoSalvaServer(long CodigoAbs)
        {
            this.ObtenhaMapeador().AtualizeEdicaoAnotacaoSalvaServer(CodigoAbs);
        }

        public void AtualizeExclusaoAnotacaoSalvaServer(long CodigoAbs)
        {
            this.ObtenhaMapeador().AtualizeExclusaoAnotacaoSalvaServer(CodigoAbs);
        }

        /// <summary>
        /// Retorna somente anotações excluídas do app e ainda não syncronizadas com o servidor
        /// </summary>
        /// <returns></returns>
        public List<AnotacaoCliente> ObtenhaAnotacoesExcluidasNaoEnviadasServer()
        {
            return this.ObtenhaMapeador().ObtenhaAnotacoesExcluidasNaoEnviadasServer();
        }

        /// <summary>
        /// Exclui anotação do banco
        /// </summary>
        /// <param name="CodigoInterno"></param>
        public void ExcluaAnotacao(int CodigoInterno, bool ExecutaDelete)
        {
            this.ObtenhaMapeador().ExcluaAnotacao(CodigoInterno, ExecutaDelete);
        }

        /// <summary>
        /// Analiza os dados do cliente no uso da aplicação para gerar estatísticas
        /// </summary>
        /// <param name="CodigoCliente"></param>
        /// <returns></returns>
        public EstatisticaDeCliente ObtenhaEstatisticasCliente(long CodigoCliente)
        {
            // Builds visit statistics from this client's tasks. With no tasks every field keeps
            // its zero value: the dates stay DateTime.MinValue and the counts and averages stay
            // zero.
            try
            {
                var inicio = DateTime.MinValue;
                var fim = DateTime.MinValue;
                var qdteVisitas = 0;
                var qdteFinalizadas = 0;
                var qdteNaoFinalizadas = 0;
                var mediaAtv = new TimeSpan(0, 0, 0);
                var mediaAtr = new TimeSpan(0, 0, 0);
                var mediaAdi = new TimeSpan(0, 0, 0);
                var tarefas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasByCliente(CodigoCliente);
                // Contabilize reads the first and last element, so it must only run on a non-empty
                // list. This check is what keeps it from throwing on a client with no tasks.
                if (tarefas.Count > 0)
                {
                    Contabilize(tarefas, ref inicio, ref fim, ref qdteVisitas, ref qdteFinalizadas, ref qdteNaoFinalizadas);
                    CalculeMedias(tarefas, ref mediaAtv, ref mediaAtr, ref mediaAdi);
                }
                // The averages go in as activity, early, then late. That is a different order from
                // the local declarations, so any change here must follow the constructor's
                // parameter order.
                var Estatisticas = new EstatisticaDeCliente(inicio, fim, qdteVisitas, qdteFinalizadas, qdteNaoFinalizadas, mediaAtv, mediaAdi, mediaAtr);
                return Estatisticas;
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so callers see the failure from the task
                // lookup or the averaging unchanged.
                throw;
            }
        }

        /// <summary>
        /// The period is taken from the first and last task as the list arrives. It is only right
        /// if ObtenhaTarefasByCliente returns tasks ordered by DataDaTarefa. Visits count only
        /// tasks with a check-in. Every task counts as either finalized or not, so QtdeFinalizadas
        /// + QtdeNaoFinalizadas always equals Tarefas.Count.
        /// </summary>
        void Contabilize(List<Tarefa> Tarefas, ref DateTime Inicio, ref DateTime Fim, ref int QtdeVisitas, ref int QtdeFinalizadas, ref int QtdeNaoFinalizadas)
        {
            Inicio = Tarefas[0].DataDaTarefa;
            Fim = Tarefas[Tarefas.Count - 1].DataDaTarefa;
            foreach (var T in Tarefas)
            {
                if (T.CheckIn)
                {
                    QtdeVisitas++;
                }
                // Finalizacao of zero means not finalized. Any other value, including a negative
                // one, counts as finalized.
                if (T.Finalizacao == 0)
                {
                    QtdeNaoFinalizadas++;
                }
                else
                {
                    QtdeFinalizadas++;
                }
            }
        }

        /// <summary>
        /// Averages duration, lateness and earliness in whole seconds. A TimeSpan parameter is only
        /// overwritten when its category has at least one entry and a positive total, so otherwise
        /// it keeps the value passed in. Each sum uses absolute values, so a negative span adds its
        /// magnitude.
        /// </summary>
        void CalculeMedias(List<Tarefa> Tarefas, ref TimeSpan TempoMedioAtividades, ref TimeSpan TempoMedioAtraso, ref TimeSpan TempoMedioAdianto)
        {
            var totalAtvs = 0;
            double totalDurAtvs = 0;
            var totalAtrasos = 0;
            double totalAtr = 0;
            var totalAdiantesT = 0;
            double totalAdi = 0;
            foreach (var T in Tarefas)
            {
                if (T.Duracao != null)
                {
                    // Only tasks checked in and out on the same calendar day count toward the
                    // duration average. This keeps activities left open overnight from inflating
                    // it.
                    if (T.DataCheckin.Date == T.DataCheckOut.Date)
                    {
                        totalDurAtvs += Math.Abs(T.Duracao.Value.TotalSeconds);
                        totalAtvs++;
                    }
                }
                //na atvd aberta nao tem calculo de atraso ou adiantamento
                if (!T.AbertaNoLocal)
                {
                    if (T.Atraso != null)
                    {
                        totalAtr += Math.Abs(T.Atraso.Value.TotalSeconds);
                        totalAtrasos++;
                    }
                    if (T.Adiantamento != null)
                    {
                        totalAdi += Math.Abs(T.Adiantamento.Value.TotalSeconds);
                        totalAdiantesT++;
                    }
                }
            }

            if (totalAtvs > 0 && totalDurAtvs > 0)
            {
                // Convert.ToInt32 rounds half to even. For example, durations of 90 s and 121 s
                // give 211 / 2 = 105.5, stored as 106 s. An average above int.MaxValue seconds
                // makes Convert.ToInt32 throw OverflowException, which ObtenhaEstatisticasCliente
                // rethrows.
                var mediaDur = totalDurAtvs / totalAtvs;
                var tsDur = new TimeSpan(0, 0, Convert.ToInt32(mediaDur));
                TempoMedioAtividades = tsDur;
            }
            if (totalAtrasos > 0 && totalAtr > 0)
            {
                var mediaAtr = totalAtr / totalAtrasos;
                var tsAtr = new TimeSpan(0, 0, Convert.ToInt32(mediaAtr));
                TempoMedioAtraso = tsAtr;
            }
            if (totalAdiantesT > 0 && totalAdi > 0)
            {
                var mediaAdi = totalAdi / totalAdiantesT;
                var tsAdi = new TimeSpan(0, 0, Convert.ToInt32(mediaAdi));
                TempoMedioAdianto = tsAdi;
            }
        }

        /// <summary>
        /// Retorna os anexos de um cliente
        /// </summary>
        /// <param name="CodigoInterno"></param>
        /// <returns></returns>
        public List<AnexoCliente> ObtenhaAnexosCliente(int CodigoInterno, FiltroAnexoCliente Filtro)
        {
            return this.ObtenhaMapeador().ObtenhaAnexosCliente(CodigoInterno, Filtro);
        }

        public AnexoCliente ObtenhaAnexoCliente(int CodigoInternoAnexo)
        {
            return this.ObtenhaMapeador().ObtenhaAnexoCliente(CodigoInternoAnexo);
        }
        #region ANEXO QM_AnexoCliente - OFFLINE OK
        public void AtualizeStatusRecebimentoAnexo(int CodigoInternoAnexo, bool Recebendo)
        {
            this.ObtenhaMapeador().AtualizeStatusRecebimentoAnexo(CodigoInternoAnexo, Recebendo);
        }
        #endregion
        public void AtualizeNomeTempAnexoCliente(int CodigoInternoAnx, string FullName)
        {
            this.ObtenhaMapeador().AtualizeNomeTempAnexoCliente(CodigoInternoAnx, FullName);
        }
        /// <summary>
        /// Exclui o anexo da pasta do app mobile e do banco de dados se falg de apenas atualizar = falase atualiza no banco
        /// se flag=true, o servidor não conhece este anexo e n precisa deletar
        /// </summary>
        /// <param name="A"></param>
        /// <param name="ApenasAtualiza"></param>
        public void ExcluaAnexo(AnexoCliente A, bool ApenasAtualiza)
        {
            // Only the attachment's Codigo is passed on. ApenasAtualiza decides whether the row is
            // deleted or only flagged.
            this.ObtenhaMapeador().ExcluaAnexo(A.Codigo, ApenasAtualiza);
        }

        public async Task<Objetos.RetornoDownload> FacaDownloadAnexo(AnexoCliente A, string Nome)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebserviceRest.WebServiceCliente.FacaDownloadAnexo(A, Nome);
            }
            else
            {
                return await WebServiceSoap.WebServiceCliente.FacaDownloadAnexo(A, Nome);
            }
        }

        public void ExcluaAnexoFromServer(AnexoCliente A)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.ExcluaAnexoCliente(A);
            }
            else
            {
                WebServiceSoap.WebServiceCliente.ExcluaAnexoCliente(A);
            }

        }

        public List<AnexoCliente> ObtenhaAnexosExcluidosNaoEnviados()
        {
            return this.ObtenhaMapeador().ObtenhaAnexosExcluidosNaoEnviados();
        }
        /// <summary>
        /// Salve o anexo do aparelho na pasta dedicada a ele e no banco de dados do mobile na tabela de anexos
        /// </summary>
        /// <param name="A"></param>
        /// <returns></returns>
        public int SalveAnexoCliente(AnexoCliente A)
        {
            return this.ObtenhaMapeador().SalveAnexoCliente(A);
        }
        /// <summary>
        /// Salva no servidor o anexo do cliente
        /// </summary>
        /// <param name="A"></param>
        /// <returns></returns>
        public async Task SalveAnexoClienteToServerAsync(AnexoCliente A)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                await WebserviceRest.WebServiceCliente.SalveAnexoClienteAsync(A, false);
            }
            else
            {
                await WebServiceSoap.WebServiceCliente.SalveAnexoClienteAsync(A, false);
            }
        }

        public void AtualizeUrlAnexo(int CodigoInternoAnexo, string Url)
        {
            this.ObtenhaMapeador().AtualizeUrlAnexo(CodigoInternoAnexo, Url);
        }

        public void AtualizeStatusEnvioAnexo(int CodigoInternoAnexo, bool Enviando)
        {
            this.ObtenhaMapeador().AtualizeStatusEnvioAnexo(CodigoInternoAnexo, Enviando);
        }
        /// <summary>
        /// Atualiza o anexo que acabou de ser salvo no servidor
        /// </summary>
        /// <param name="CodigoInternoAnexo"></param>
        /// <param name="CodigoAbsServidor"></param>
        public void AtualizeAnexoSalvoServidor(int CodigoInternoAnexo, long CodigoAbsServidor)
        {
            this.ObtenhaMapeador().AtualizeAnexoSalvoServidor(CodigoInternoAnexo, CodigoAbsServidor);
        }
        /// <summary>
        /// Retorna uma lista de anexos que ainda não foram enviados para o servidor
        /// </summary>
        /// <returns></returns>
        public List<AnexoCliente> ObtenhaAnexosNaoEnviados()
        {
            return this.ObtenhaMapeador().ObtenhaAnexosNaoEnviados();
        }

        public Segmento ObtenhaSegmento(long Codigo)
        {
            return this.ObtenhaMapeador().ObtenhaSegmento(Codigo);
        }

        public bool TemEstatisticaCliente(long CodigoCliente)
        {
            // Checks the same task list that ObtenhaEstatisticasCliente uses. A true result means
            // the statistics will contain real dates rather than DateTime.MinValue.
            return ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasByCliente(CodigoCliente).Count > 0;
        }

        public bool TemSegmento()
        {
            return this.ObtenhaSegmentos("").Count > 0;
        }

        public bool TemGruposDeCliente()
        {
            return this.ObtenhaGruposDeClienteEscolha("").Count > 0;
        }

        public bool ClienteTemAnotacao(long CodigoCliente, FiltroTipoAnotacao Filtro)
        {
            // Passes 0 as the page and an empty text filter, so only the first page is checked.
            // One note on it is enough to return true.
            return ObtenhaAnotacoes(CodigoCliente, Filtro, 0, "").Count > 0;
        }

        public void EditeAnotacaoClienteToServer(AnotacaoCliente A)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.EditeAnotacaoCliente(A);
            }
            else
            {
                WebServiceSoap.WebServiceCliente.EditeAnotacaoCliente(A);
            }
        }

        public void ExcluaAnotacaoClienteToServer(long CodigoAbs)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.ExcluaAnotacaoCliente(CodigoAbs);
            }
            else
            {
                WebServiceSoap.WebServiceCliente.ExcluaAnotacaoCliente(CodigoAbs);
            }
        }

        public void EditeContatoClienteToServer(long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.EditeContatoCliente(CodigoContatoCliente, CodigoCliente, Nome, Email, Telefone, Cargo);
            }
            else
            {
                WebServiceSoap.WebServiceCliente.EditeContatoCliente(CodigoContatoCliente, CodigoCliente, Nome, Email, Telefone, Cargo);
            }
        }

        public List<ContatoCliente> ConsultarTodosContatosCliente(int CodigoCliente, int codigoInternoCliente)
        {
            return this.ObtenhaMapeador().ObtenhaContatosClientes(CodigoCliente, codigoInternoCliente);
        }

        public ContatoCliente ObtenhaContato(int codigoContato, Guid idContato)
        {
            return this.ObtenhaMapeador().ObtenhaContato(codigoContato, idContato);
        }

        public async Task<ContatoCliente> SalveContatoClienteFromAppAsync(ContatoCliente C)
        {
            try
            {
                long ret = 0;
                // Only the SOAP branch returns a server code. On-premise, CodigoAbsoluto is left
                // as it came in.
                if (UtilAmbiente.ehOnPremise)
                {
                    await WebserviceRest.WebServiceCliente.SalveContatoClienteFromAppAsync(C);
                }
                else
                {
                    ret = await WebServiceSoap.WebServiceCliente.SalveContatoClienteFromApp(C);
                    C.CodigoAbsoluto = ret;
                }
                return C;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task CarregueClienteFromServerAsync(long CodigoCliente)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                WebserviceRest.WebServiceCliente.CarregueCliente(CodigoCliente);
            }
            else
            {
                await WebServiceSoap.WebServiceCliente.CarregueCliente(CodigoCliente);
            }
        }
        /// <summary>
        /// Faz o download da lista de clientes
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DownloadListaDeClientesFromServerAsync(bool atualizeClientes = false)
        {
            if (UtilAmbiente.ehOnPremise)
            {
                // Each download waits up to one minute. Only the SOAP client list download
                // receives atualizeClientes.
                return await WebserviceRest.WebServiceCliente.CarregueClientesAsync(TimeSpan.FromMinutes(1));
            }
            else
            {
                return await WebServiceSoap.WebServiceCliente.CarregueClientesAsync(TimeSpan.FromMinutes(1), atualizeClientes);
            }
        }
        /// <summary>
        /// Faz o download da lista de segmentos
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DownloadSegmentosFromServer()
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebserviceRest.WebServiceCliente.CarregueSegmentosAsync(TimeSpan.FromMinutes(1));
            }
            else
            {
                return await WebServiceSoap.WebServiceCliente.CarregueSegmentos(TimeSpan.FromMinutes(1));
            }
        }
        /// <summary>
        /// Faz o download dos grupos de cliente do server
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DownloadGruposDeCliente()
        {
            if (UtilAmbiente.ehOnPremise)
            {
                return await WebserviceRest.WebServiceCliente.CarregueGruposDeClienteAsync(TimeSpan.FromMinutes(1));
            }
            else
            {
                // Unlike the other downloads, the SOAP group download receives no timeout here.
                return await WebServiceSoap.WebServiceCliente.CarregueGruposDeCliente();
            }
        }

        /// <summary>
        /// App mobile salva na base do servidor um novo cliente
        /// </summary>
        /// <param name="C"></param>
        /// <returns></returns>
        public async Task<Cliente> SalveClienteFromApp(Cliente C)
        {
            try
            {
                long ret = 0;
                // A server code is only obtained while online. Offline, the client is saved
                // locally with CodigoAbsoluto 0, and only when PermiteCpfCnpjDuplicado is set.
                // Without that permission an exception is thrown and nothing is stored.
                if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado)
                {
                    if (UtilAmbiente.ehOnPremise)
                    {
                        ret = await WebserviceRest.WebServiceCliente.SalveClienteFromAppAsync(C);
                    }
                    else
                    {
                        ret = await WebServiceSoap.WebServiceCliente.SalveClienteFromApp(C);
                    }
                }
                else
                {
                    if (!UtilAmbiente.PermiteCpfCnpjDuplicado)
                    {
                        throw (new Exception("Permissão necessária para salvar Cliente offline"));
                    }
                }
                // The code returned by the server is stored before the local insert, so the local
                // row already carries it. Offline it is 0.
                C.CodigoAbsoluto = ret;
                // The local insert runs after the server call. If the server call throws, nothing
                // is saved on the device.
                var CodigoInternoCliente = this.SalveCliente(C);
                C.CodigoInterno = CodigoInternoCliente;
                return C;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sums five pending queues: edited clients, new notes, deleted notes, new attachments and
        /// deleted attachments. Each queue is queried once, and an item counts once per queue it
        /// appears in.
        /// </summary>
        public int GetQtdeItensClientesNotSync()
        {
            var totalItensPendentes = 0;
            var clientesPendentes = ObtenhaServico().ObtenhaEdicoesNaoEnviadasServer().Count;
            var anotacoesPendentes = ObtenhaServico().ObtenhaAnotacoesNaoEnviadasServer().Count;
            var anotacoesExcluidasPendentes = ObtenhaServico().ObtenhaAnotacoesExcluidasNaoEnviadasServer().Count;
            var anexosPendentes = ObtenhaServico().ObtenhaAnexosNaoEnviados().Count;
            var anexosExcluidosPendentes = ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados().Count;
            totalItensPendentes += clientesPendentes;
            totalItensPendentes += anotacoesPendentes;
            totalItensPendentes += anotacoesExcluidasPendentes;
            totalItensPendentes += anexosPendentes;
            totalItensPendentes += anexosExcluidosPendentes;
            return totalItensPendentes;
        }

        /// <summary>
        /// Builds one entry per client with a sub-line per kind of pending item. Queues are merged
        /// in the order clients, notes, deleted notes, attachments, deleted attachments. A later
        /// queue adds a sub-line to an existing entry when its client code matches, and otherwise
        /// creates a new entry. The titles and labels set here are what the user sees.
        /// </summary>
        public List<ItemNotSyncDetail> GetItensClientesNotSync()
        {
            var itensNotSync = new List<ItemNotSyncDetail>();
            var clientesPendentes = ObtenhaServico().ObtenhaEdicoesNaoEnviadasServer();
            var anotacoesPendentes = ObtenhaServico().ObtenhaAnotacoesNaoEnviadasServer();
            var anotacoesExcluidasPendentes = ObtenhaServico().ObtenhaAnotacoesExcluidasNaoEnviadasServer();
            var anexosPendentes = ObtenhaServico().ObtenhaAnexosNaoEnviados();
            var anexosExcluidosPendentes = ObtenhaServico().ObtenhaAnexosExcluidosNaoEnviados();
            if (clientesPendentes.Any())
            {
                // Several pending edits of the same client fall into one group, and qtd is the
                // number of edits in that group.
                var clientesPendentesGroup = clientesPendentes.GroupBy(x => x.CodigoInterno);
                foreach (var clienteEdicao in clientesPendentesGroup)
                {
                    var qtd = clientesPendentes.Where(x => x.CodigoInterno == clienteEdicao.FirstOrDefault().CodigoInterno).Count();
                    // The entry key is the server code when the client has one (> 0), and the
                    // internal code otherwise.
                    var codObj = clienteEdicao.FirstOrDefault().CodigoAbsoluto > 0 ? clienteEdicao.FirstOrDefault().CodigoAbsoluto : clienteEdicao.FirstOrDefault().CodigoInterno;
                    // The lookup compares against both codes because entries can be keyed by
                    // either.
                    if (itensNotSync.Where(x => x.CodigoObjeto == clienteEdicao.FirstOrDefault().CodigoAbsoluto || x.CodigoObjeto == clienteEdicao.FirstOrDefault().CodigoInterno).Any())
                    {
                        itensNotSync.Where(x => x.CodigoObjeto == clienteEdicao.FirstOrDefault().CodigoAbsoluto || x.CodigoObjeto == clienteEdicao.FirstOrDefault().CodigoInterno).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(qtd, "Cliente Editado pendente"));
                    }
                    else
                    {
                        var subItens = new List<Tuple<int, string>>();
                        subItens.Add(new Tuple<int, string>(qtd, "Cliente Editado pendente"));
                        itensNotSync.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = clienteEdicao.FirstOrDefault().NomeFormatado,
                            CodigoObjeto = codObj,
                            ItemPendente = clienteEdicao,
                            SubItensPendentes = subItens
                        });
                    }
                }
            }
            if (anotacoesPendentes.Any())
            {
                // Notes are grouped by CodigoCliente, and that value is used as the entry key
                // as-is.
                var anotacoesPendentesGroup = anotacoesPendentes.GroupBy(x => x.CodigoCliente);
                foreach (var anotacao in anotacoesPendentesGroup)
                {
                    var qtd = anotacoesPendentes.Where(x => x.CodigoCliente == anotacao.FirstOrDefault().CodigoCliente).Count();
                    var codObj = anotacao.FirstOrDefault().CodigoCliente;
                    // The client may no longer exist locally. In that case the title falls back to
                    // "Não identificado".
                    var cliente = this.ObtenhaCliente(anotacao.FirstOrDefault().CodigoCliente);
                    if (itensNotSync.Where(x => x.CodigoObjeto == anotacao.FirstOrDefault().CodigoCliente).Any())
                    {
                        itensNotSync.Where(x => x.CodigoObjeto == anotacao.FirstOrDefault().CodigoCliente).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(qtd, "Anotação(ões) pendente(s)"));
                    }
                    else
                    {
                        var subItens = new List<Tuple<int, string>>();
                        subItens.Add(new Tuple<int, string>(qtd, "Anotação(ões) pendente(s)"));
                        itensNotSync.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = cliente == null ? "Não identificado" : cliente.NomeFormatado,
                            CodigoObjeto = codObj,
                            ItemPendente = anotacao,
                            SubItensPendentes = subItens
                        });
                    }
                }
            }
            if (anotacoesExcluidasPendentes.Any())
            {
                var anotacoesExcluidasPendentesGroup = anotacoesExcluidasPendentes.GroupBy(x => x.CodigoCliente);
                foreach (var anotacaoExcluida in anotacoesExcluidasPendentesGroup)
                {
                    var qtd = anotacoesExcluidasPendentes.Where(x => x.CodigoCliente == anotacaoExcluida.FirstOrDefault().CodigoCliente).Count();
                    var codObj = anotacaoExcluida.FirstOrDefault().CodigoCliente;
                    var cliente = this.ObtenhaCliente(anotacaoExcluida.FirstOrDefault().CodigoCliente);
                    if (itensNotSync.Where(x => x.CodigoObjeto == anotacaoExcluida.FirstOrDefault().CodigoCliente).Any())
                    {
                        itensNotSync.Where(x => x.CodigoObjeto == anotacaoExcluida.FirstOrDefault().CodigoCliente).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(qtd, "Anotação(ões) excluida(s) pendente(s)"));
                    }
                    else
                    {
                        var subItens = new List<Tuple<int, string>>();
                        subItens.Add(new Tuple<int, string>(qtd, "Anotação(ões) excluida(s) pendente(s)"));
                        itensNotSync.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = cliente == null ? "Não identificado" : cliente.NomeFormatado,
                            CodigoObjeto = codObj,
                            ItemPendente = anotacaoExcluida,
                            SubItensPendentes = subItens
                        });
                    }
                }
            }
            if (anexosPendentes.Any())
            {
                // Attachments are grouped by the client's internal code, so attachments for one
                // client share an entry even before the client has a server code.
                var anexosPendentesGroup = anexosPendentes.GroupBy(x => x.CodigoInternoCliente);
                foreach (var anexo in anexosPendentesGroup)
                {
                    var qtd = anexosPendentes.Where(x => x.CodigoInternoCliente == anexo.FirstOrDefault().CodigoInternoCliente).Count();
                    var codObj = anexo.FirstOrDefault().CodigoAbsCliente > 0 ? anexo.FirstOrDefault().CodigoAbsCliente : anexo.FirstOrDefault().CodigoInternoCliente;
                    var cliente = this.ObtenhaCliente(anexo.FirstOrDefault().CodigoInternoCliente);
                    // Matching uses the client's server code or internal code, the same two codes
                    // used for edited clients.
                    if (itensNotSync.Where(x => x.CodigoObjeto == anexo.FirstOrDefault().CodigoAbsCliente || x.CodigoObjeto == anexo.FirstOrDefault().CodigoInternoCliente).Any())
                    {
                        itensNotSync.Where(x => x.CodigoObjeto == anexo.FirstOrDefault().CodigoAbsCliente || x.CodigoObjeto == anexo.FirstOrDefault().CodigoInternoCliente).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(qtd, "Anexo(s) pendente(s)"));
                    }
                    else
                    {
                        var subItens = new List<Tuple<int, string>>();
                        subItens.Add(new Tuple<int, string>(qtd, "Anexo(s) pendente(s)"));
                        itensNotSync.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = cliente == null ? "Não identificado" : cliente.NomeFormatado,
                            CodigoObjeto = codObj,
                            ItemPendente = anexo,
                            SubItensPendentes = subItens
                        });
                    }
                }
            }
            if (anexosExcluidosPendentes.Any())
            {
                // Deleted attachments follow the same grouping and matching as pending
                // attachments. This lets both land on one entry for the same client.
                var anexosExcluidosPendentesGroup = anexosExcluidosPendentes.GroupBy(x => x.CodigoInternoCliente);
                foreach (var anexoExcluido in anexosExcluidosPendentesGroup)
                {
                    var qtd = anexosExcluidosPendentes.Where(x => x.CodigoInternoCliente == anexoExcluido.FirstOrDefault().CodigoInternoCliente).Count();
                    var codObj = anexoExcluido.FirstOrDefault().CodigoAbsCliente > 0 ? anexoExcluido.FirstOrDefault().CodigoAbsCliente : anexoExcluido.FirstOrDefault().CodigoInternoCliente;
                    var cliente = this.ObtenhaCliente(anexoExcluido.FirstOrDefault().CodigoInternoCliente);
                    if (itensNotSync.Where(x => x.CodigoObjeto == anexoExcluido.FirstOrDefault().CodigoAbsCliente || x.CodigoObjeto == anexoExcluido.FirstOrDefault().CodigoInternoCliente).Any())
                    {
                        itensNotSync.Where(x => x.CodigoObjeto == anexoExcluido.FirstOrDefault().CodigoAbsCliente || x.CodigoObjeto == anexoExcluido.FirstOrDefault().CodigoInternoCliente).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(qtd, "Anexo(s) excluido(s) pendente(s)"));
                    }
                    else
                    {
                        var subItens = new List<Tuple<int, string>>();
                        subItens.Add(new Tuple<int, string>(qtd, "Anexo(s) excluido(s) pendente(s)"));
                        itensNotSync.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = cliente == null ? "Não identificado" : cliente.NomeFormatado,
                            CodigoObjeto = codObj,
                            ItemPendente = anexoExcluido,
                            SubItensPendentes = subItens
                        });
                    }
                }
            }
            return itensNotSync;
        }
    }
}
