/*
 * Reads and writes the tbAmbiente table of the local SQLite database, which holds several kinds of
 * app-wide data: settings, database version data, per-entity sync flags, last IDs, push
 * notification data and service URLs. Each database call goes through a new AppDb opened in a
 * using block, so no connection or state is kept between calls. ConverteuBD and ConvertaBD handle
 * the stored database version. The first checks whether the stored version equals a given number.
 * The second writes that version, updating the row that ObtenhaInfoAmbiente returns or inserting
 * one through AddInfoAmbiente when it returns null. The other methods are UPDATE statements that
 * set flags, IDs or settings, and the two Reload methods clear what the sync setters write.
 */
using CydaTro.Objetos;
using System;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Each UPDATE here has no WHERE clause, so it writes the named columns in every row of
    /// tbAmbiente. If the table has no row yet, the statement changes nothing. ConvertaBD inserts a
    /// row only when none can be read, so in normal use the table holds a single settings row.
    /// </summary>
    public class MapeadorDeAmbiente
    {

        /// <summary>
        /// Writes only CarteiraDeClienteAtiva; AtualizeConfigGerais writes the same column from its
        /// first argument. On failure the error goes to UtilExcessao.TrateExcessao and is then
        /// rethrown, so the caller still sees it.
        /// </summary>
        public void AtualizeConfigCarteiraCliente(bool Ativa)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET CarteiraDeClienteAtiva = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Ativa);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes both financial-category flags in one statement, so they change together.
        /// Arguments bind to the ? placeholders by position: first
        /// HabilitarEscolhaCategoriaFinanceira, then ObrigarEscolhaCategoriaFinanceira.
        /// </summary>
        public void AtualizePermissaoCategoriaFinanceira(bool escolhaCategoriaFinanceira, bool escolhaCategoriaFinanceiraObrigatorio)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET HabilitarEscolhaCategoriaFinanceira = ?, ObrigarEscolhaCategoriaFinanceira = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, escolhaCategoriaFinanceira, escolhaCategoriaFinanceiraObrigatorio);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Saves all eight general settings in one UPDATE instead of through the single-column
        /// setters such as AtualizeObrigatoriedadeTipoTarefa or AtualizePermiteCpfCnpjDuplicado,
        /// which write some of the same columns.
        /// </summary>
        public void AtualizeConfigGerais(bool CarteiraDeClienteAtiva,
                                           bool ObrigaTipoTarefa,
                                           bool BloqueiaAberturaTarefaMesmoHorario,
                                           bool CpfCNpjObrigatorioCliente,
                                           bool permiteCPFCNPJDuplicado,
                                           bool podeVisualizarPropaganda,
                                           bool habilitaEscolhaCategoriaFinanceira,
                                           bool obrigarEscolhaCategoriaFinanceira)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET CarteiraDeClienteAtiva = ?, " +
                             "TipoDeTarefaObrigatorio = ?, " +
                             "BloqueiaAberturaTarefaMesmoHorario = ?, " +
                             "ObrigatorioCPFCnpjCliente = ?, " +
                             "PermiteCpfCnpjDuplicado = ?, " +
                             "PodeVisualizarPropaganda = ?, " +
                             "HabilitarEscolhaCategoriaFinanceira = ?, " +
                             "ObrigarEscolhaCategoriaFinanceira = ?";
                using (AppDb Db = new AppDb())
                {
                    // Placeholders are positional, so this argument order must match the column
                    // order in SQL. Parameter names differ from column names: ObrigaTipoTarefa
                    // fills TipoDeTarefaObrigatorio, and CpfCNpjObrigatorioCliente fills
                    // ObrigatorioCPFCnpjCliente.
                    Db.Execute(SQL, CarteiraDeClienteAtiva,
                                    ObrigaTipoTarefa,
                                    BloqueiaAberturaTarefaMesmoHorario,
                                    CpfCNpjObrigatorioCliente,
                                    permiteCPFCNPJDuplicado,
                                    podeVisualizarPropaganda,
                                    habilitaEscolhaCategoriaFinanceira,
                                    obrigarEscolhaCategoriaFinanceira);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when tbAmbiente exists and holds a row whose NumeroVersaoBD equals
        /// NumeroVersao. For example, with a stored version of 12, ConverteuBD(12) gives true and
        /// ConverteuBD(13) gives false.
        /// </summary>
        public bool ConverteuBD(int NumeroVersao)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    // validando se a tabela existe ainda no bd (atualização a partir de versões antigas)
                    string SQLTableExists = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'tbAmbiente'";
                    // An empty result from sqlite_master means there is no such table. In that
                    // case the method reports not converted and does not run the version query
                    // against a missing table.
                    var res = Db.QueryScalars<string>(SQLTableExists);
                    if (res.Count == 0)
                    {
                        return false;
                    }
                    // caso ela exista então faz as verificações do bd
                    string SQL = "SELECT * FROM tbAmbiente WHERE NumeroVersaoBD = ?";
                    // The match is by equality, so a stored version higher than NumeroVersao also
                    // yields false.
                    return Db.Query<Ambiente>(SQL, NumeroVersao).Count > 0;
                }
            }
            catch { /* em caso de erro considera que o bd ainda não foi convertido */ }

            // Reached only when the try block throws, since both paths inside it return.
            return false;
        }

        /// <summary>
        /// Records NumeroVersao, NomeVersao and DataConversao as the current database version. It
        /// updates the row that was read, or inserts one when ObtenhaInfoAmbiente returns null.
        /// ObtenhaInfoAmbiente also returns null for a missing table or any read error, so each of
        /// those cases leads to an insert attempt here. Failures from either path are logged and
        /// rethrown.
        /// </summary>
        public void ConvertaBD(int NumeroVersao, string NomeVersao, DateTime DataConversao)
        {
            try
            {
                Ambiente A = ObtenhaInfoAmbiente();
                if (A != null)
                {
                    // validando var de versao no banco
                    AtualizeInfoAmbiente(A, NumeroVersao, NomeVersao, DataConversao);
                }
                else
                {
                    AddInfoAmbiente(NumeroVersao, NomeVersao, DataConversao);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Builds a new Ambiente from the three version values and inserts it. Every other column
        /// holds whatever the Ambiente constructor leaves in it.
        /// </summary>
        void AddInfoAmbiente(int NumeroVersao, string NomeVersao, DateTime DataConversao)
        {
            Ambiente A = new Ambiente(NumeroVersao, NomeVersao, DataConversao);
            using (AppDb Db = new AppDb())
            {
                Db.Insert(A);
            }
        }

        /// <summary>
        /// Changes the passed-in Ambiente in place and then writes the whole object back with
        /// Db.Update. Its other fields, as read by ObtenhaInfoAmbiente, are written back as well.
        /// TemNovaVersao is set to false, which clears the flag that AtualizeNovaVersaoApp sets.
        /// </summary>
        void AtualizeInfoAmbiente(Ambiente A, int NumeroVersao, string NomeVersao, DateTime DataConversao)
        {
            A.NumeroVersaoBD = NumeroVersao;
            A.NomeVersaoBD = NomeVersao;
            A.DataConvBD = DataConversao;
            A.TemNovaVersao = false;
            using (AppDb Db = new AppDb())
            {
                Db.Update(A);
            }
        }

        /// <summary>
        /// Obtém o registro de Ambiente; retorna null se a tabela não existir ou em caso de erro
        /// </summary>
        public Ambiente ObtenhaInfoAmbiente()
        {
            try
            {
                string SQL = "SELECT * FROM tbAmbiente";
                using (AppDb Db = new AppDb())
                {

                    // validando se a tabela existe ainda no bd (atualização a partir de versões antigas)
                    string SQLTableExists = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'tbAmbiente'";
                    var res = Db.QueryScalars<string>(SQLTableExists);
                    if (res.Count == 0)
                    {
                        return null;
                    }
                    // caso ela exista então faz as verificações do bd
                    return Db.QuerySingle<Ambiente>(SQL);
                }
            }
            catch (Exception)
            {
                // Any exception, including one from QuerySingle, becomes null without a call to
                // UtilExcessao. Callers therefore cannot tell a read error from a missing table.
                return null;
            }
        }

        /// <summary>
        /// Always sets EfetuoLogin to true; AtualizeStatusLogin writes the same column with a value
        /// chosen by the caller. Errors go to UtilExcessao.TrateExcessao and are not rethrown, so
        /// the caller gets no exception even when the write fails.
        /// </summary>
        public void AtualizeLoginEfetuado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET EfetuoLogin = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Marks the monthly task sync as done. Like every setter from here down to
        /// AtualizeSegmentosSincronizados, it logs failures through UtilExcessao.TrateExcessao and
        /// does not rethrow.
        /// </summary>
        public void AtualizeTarefasSincronizadas()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTarefasDoMes = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Despite the method name, the column written is SincronizouTiposDeVisita.
        /// ReloadTodasInformacoes sets it back to false.
        /// </summary>
        public void AtualizeTipoTarefaSincronizado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTiposDeVisita = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets SincronizouTiposDeAusencia to true; ReloadTodasInformacoes is the only method here
        /// that clears it.
        /// </summary>
        public void AtualizeTipoAusenciaSincronizado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTiposDeAusencia = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets SincronizouCategoriasFinanceira; this flag is separate from the two
        /// financial-category settings written by AtualizePermissaoCategoriaFinanceira.
        /// </summary>
        public void AtualizeCategoriasFinanceirasSincronizado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouCategoriasFinanceira = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets SincronizouTagsTarefa to true; failures are logged and swallowed.
        /// </summary>
        public void AtualizeTagsSincronizadas()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTagsTarefa = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets SincronizouCargaHoraria to true; ReloadTodasInformacoes resets it.
        /// </summary>
        public void AtualizeCargaHorariaSincronizada()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouCargaHoraria = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Writes SincronizouContatos, a different column from the SincronizouContatosCliente flag
        /// set by AtualizeContatosClientesSincronizados.
        /// </summary>
        public void AtualizeContatosSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouContatos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets only SincronizouCheckLists and leaves UltimoIDChecklistFromServer as it is.
        /// ReloadQuestionarios clears both columns together.
        /// </summary>
        public void AtualizeCheckListSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouCheckLists = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// The column written is SincronizouEmailRelTarefa.
        /// </summary>
        public void AtualizeHistoricoEmailTarefaCarregado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouEmailRelTarefa = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }


        /// <summary>
        /// Writes SincronizouTiposDeDespesa, which is separate from the SincronizouDespesas flag
        /// set just below.
        /// </summary>
        public void AtualizeTipoDespesasSincronizadas()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTiposDeDespesa = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }


        public void AtualizeDespesasSincronizadas()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouDespesas = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Writes SincronizouGrupos, a different column from SincronizouGrupoDeCliente.
        /// </summary>
        public void AtualizeGruposSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouGrupos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sets SincronizouTodasTarefas to true; AtualizeNovasTarefasByLote sets the same column
        /// back to false.
        /// </summary>
        public void AtualizeTodasTarefasDoPassadoRecebidas()
        {

            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTodasTarefas = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Clears SincronizouTodasTarefas by writing false, the opposite of
        /// AtualizeTodasTarefasDoPassadoRecebidas.
        /// </summary>
        public void AtualizeNovasTarefasByLote()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouTodasTarefas = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Clears SincronizouProdutos by writing false; AtualizeProdutosSincronizados sets it to
        /// true and, unlike this method, rethrows failures.
        /// </summary>
        public void AtualizeNovosProdutosByLote()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouProdutos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Clears SincronizouEquipamentos by writing false; AtualizeEquipamentosSincronizados sets
        /// it back to true.
        /// </summary>
        public void AtualizeNovosEquipamentosByLote()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouEquipamentos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Sincronizou defaults to true, so a call with no argument marks clients as synced and a
        /// call with false clears the flag.
        /// </summary>
        public void AtualizeClientesSincronizados(bool Sincronizou = true)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouClientes = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Sincronizou);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Same optional-argument pattern as AtualizeClientesSincronizados, here applied to
        /// SincronizouServicosOrcamento.
        /// </summary>
        public void AtualizeServicosOrcamentoSincronizados(bool Sincronizou = true)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouServicosOrcamento = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Sincronizou);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Writes SincronizouContatosCliente, with the same default of true as the two methods
        /// above.
        /// </summary>
        public void AtualizeContatosClientesSincronizados(bool Sincronizou = true)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouContatosCliente = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Sincronizou);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Writes SincronizouGrupoDeCliente, which is separate from SincronizouGrupos.
        /// </summary>
        public void AtualizeGruposDeClienteSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouGrupoDeCliente = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Last of the setters that swallow errors; from AtualizeNovaVersaoApp onward, most methods
        /// rethrow after logging.
        /// </summary>
        public void AtualizeSegmentosSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouSegmentos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Flags a new app version and sets two dates from the local clock: DataExpiraVersao
        /// fifteen days ahead and DataNotificaVersao now. Called at 09:00, expiry falls at 09:00
        /// fifteen days later and the notify time is 09:00 the same day. DateTime.Now is read
        /// twice, so the two values can differ by the time between the reads.
        /// </summary>
        public void AtualizeNovaVersaoApp()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET TemNovaVersao = ?, DataExpiraVersao = ?, DataNotificaVersao = ?";
                DateTime Data = DateTime.Now.AddDays(15);
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true, Data, DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the new ID and token and sets SincronizouIDPushNotification to false in the same
        /// statement. The pair stays marked unsynced until AtualizeIDPushNotificationSincronizado
        /// sets the flag back to true.
        /// </summary>
        public void AtualizeIDPushNotification(string ID, string Token)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET IDPushNotification = ?, TokenPushNotification = ?, SincronizouIDPushNotification = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, ID, Token, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets only the flag; the ID and token written by AtualizeIDPushNotification stay as they
        /// are.
        /// </summary>
        public void AtualizeIDPushNotificationSincronizado()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouIDPushNotification = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Unlike AtualizeLoginEfetuado, this takes the value, so passing false clears EfetuoLogin.
        /// Failures are logged and not rethrown.
        /// </summary>
        public void AtualizeStatusLogin(bool LoginFeito)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET EfetuoLogin = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, LoginFeito);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Single-column form of the TipoDeTarefaObrigatorio setting, which AtualizeConfigGerais
        /// writes from its second argument. Failures are rethrown.
        /// </summary>
        public void AtualizeObrigatoriedadeTipoTarefa(bool ehObrigatorio)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET TipoDeTarefaObrigatorio = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, ehObrigatorio);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes BloqueiaAberturaTarefaMesmoHorario, the same column AtualizeConfigGerais sets
        /// from its third argument.
        /// </summary>
        public void AtualizeAbrirTarefaMesmoHorario(bool Bloqueia)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET BloqueiaAberturaTarefaMesmoHorario = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Bloqueia);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores UltimoID in UltimoIDChecklistFromServer; ReloadQuestionarios and
        /// ReloadTodasInformacoes set it back to 0.
        /// </summary>
        public void AtualizeUltimoIDAbsChecklistFromServer(long UltimoID)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UltimoIDChecklistFromServer = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, UltimoID);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores UltimoID in UltimoIDClienteFromServer; ReloadTodasInformacoes resets it to 0.
        /// </summary>
        public void AtualizeUltimoIDAbsClienteFromServer(long UltimoID)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UltimoIDClienteFromServer = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, UltimoID);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores UltimoID in UltimoIDTarefaFromServer; ReloadTodasInformacoes resets it to 0.
        /// </summary>
        public void AtualizeUltimoIDAbsTarefaFromServer(long UltimoID)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UltimoIDTarefaFromServer = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, UltimoID);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AtualizeUrlSignalrWebService(string UrlSignalR, string UrlWebService)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UrlWs = ?, UrlSignalR = ?";
                using (AppDb Db = new AppDb())
                {
                    // The signature takes UrlSignalR first, but the arguments are passed in SQL
                    // column order: UrlWebService for UrlWs, then UrlSignalR. Swapping them would
                    // store each URL in the other's column.
                    Db.Execute(SQL, UrlWebService, UrlSignalR);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


        /// <summary>
        /// Stores UltimoID in UltimoIDProdutoFromServer; ReloadTodasInformacoes resets it to 0.
        /// </summary>
        public void AtualizeUltimoIdAbsProdutoFromServer(long UltimoID)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UltimoIDProdutoFromServer = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, UltimoID);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SincronizouProdutos to true, the opposite of AtualizeNovosProdutosByLote; failures
        /// here are rethrown.
        /// </summary>
        public void AtualizeProdutosSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouProdutos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
        /// <summary>
        /// Marks SincronizouOrcamentos as true; the SQL is passed inline rather than through a
        /// local variable.
        /// </summary>
        public void AtualizeOrcamentosSync()
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET SincronizouOrcamentos = ?", true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marks SincronizouFormasPagamento as true; ReloadTodasInformacoes clears it.
        /// </summary>
        public void AtualizeFormasPagamentoSync()
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET SincronizouFormasPagamento = ?", true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


        /// <summary>
        /// Sets SincronizouEquipamentos to true and rethrows on failure, unlike
        /// AtualizeNovosEquipamentosByLote.
        /// </summary>
        public void AtualizeEquipamentosSincronizados()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouEquipamentos = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores UltimoID in UltimoIDEquipamentoFromServer; ReloadTodasInformacoes resets it to 0.
        /// </summary>
        public void AtualizeUltimoIdAbsEquipamentoFromServer(long UltimoID)
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET UltimoIDEquipamentoFromServer = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, UltimoID);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marks SincronizouMotivosPausaTarefa as true; failures are logged and rethrown.
        /// </summary>
        public void AtualizeMotivosPausaTarefaSync()
        {
            try
            {
                string SQL = "UPDATE tbAmbiente SET SincronizouMotivosPausaTarefa = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Clears the checklist sync flag and resets UltimoIDChecklistFromServer to 0 in one
        /// statement, so both columns change together. Other sync state is left as it is.
        /// </summary>
        public void ReloadQuestionarios()
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET SincronizouCheckLists = ?, UltimoIDChecklistFromServer = ?", false, 0);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Resets the sync flags to false and the stored last IDs to 0, and blanks the push ID and
        /// token with their sync flag cleared. Each reset is a separate Execute on the same AppDb,
        /// and no transaction is opened in this method.
        /// </summary>
        public void ReloadTodasInformacoes()
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET SincronizouClientes = ?", false);
                    // Same statement as ReloadQuestionarios, so the checklist flag and its last ID
                    // are reset together.
                    Db.Execute("UPDATE tbAmbiente SET SincronizouCheckLists = ?, UltimoIDChecklistFromServer = ?", false, 0);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTarefasDoMes = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTiposDeDespesa = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouContatosCliente = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouServicosOrcamento = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouCargaHoraria = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouDespesas = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTodasTarefas = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTiposDeVisita = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouGrupoDeCliente = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouEmailRelTarefa = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTagsTarefa = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouSegmentos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouProdutos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouEquipamentos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouOrcamentos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouMotivosPausaTarefa = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouCustosAdicionaisProdutos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouTiposDeAusencia = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouCategoriasFinanceira = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouContatos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouGrupos = ?", false);
                    Db.Execute("UPDATE tbAmbiente SET SincronizouFormasPagamento = ?", false);
                    // The last-ID columns return to 0, matching the checklist reset in
                    // ReloadQuestionarios.
                    Db.Execute("UPDATE tbAmbiente SET UltimoIDClienteFromServer = ?", 0);
                    Db.Execute("UPDATE tbAmbiente SET UltimoIDTarefaFromServer = ?", 0);
                    Db.Execute("UPDATE tbAmbiente SET UltimoIDProdutoFromServer = ?", 0);
                    Db.Execute("UPDATE tbAmbiente SET UltimoIDEquipamentoFromServer = ?", 0);
                    Db.Execute("UPDATE tbAmbiente SET UltimoIDOrcamentoFromServer = ?", 0);
                    // Push data is set to empty strings rather than NULL, and the flag to false,
                    // the same shape of write that AtualizeIDPushNotification uses for a new ID.
                    Db.Execute("UPDATE tbAmbiente SET IDPushNotification = ?,  TokenPushNotification = ?, SincronizouIDPushNotification = ?", "", "", false);


                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Moves DataNotificaVersao four hours past the current local time; called at 14:30, it
        /// becomes 18:30. TemNovaVersao and DataExpiraVersao are left as they are.
        /// </summary>
        public void AtualizeProximaNotificacaoNovaVersao()
        {
            try
            {
                DateTime Data = DateTime.Now.AddHours(4);
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente set DataNotificaVersao = ?", Data);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


        /// <summary>
        /// Stores filtroJ as given in FiltroTaskAppGestor; no parsing or check of its content
        /// happens here.
        /// </summary>
        public void AtualizeFiltroAgendaGestor(string filtroJ)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET FiltroTaskAppGestor = ?", filtroJ);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


        /// <summary>
        /// The catch only rethrows. Unlike most methods here, the error reaches the caller without
        /// first being passed to UtilExcessao.TrateExcessao.
        /// </summary>
        public void AtualizeCPFCnpjClienteObrigatorio(bool Obrigatorio)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET ObrigatorioCPFCnpjCliente = ?", Obrigatorio);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same rethrow-only error handling as AtualizeCPFCnpjClienteObrigatorio;
        /// AtualizeConfigGerais writes this column too.
        /// </summary>
        public void AtualizePermiteCpfCnpjDuplicado(bool permiteCpfCnpjDuplicado)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET PermiteCpfCnpjDuplicado = ?", permiteCpfCnpjDuplicado);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes PermitidoLimiteFotoQuestionario; errors are rethrown without logging.
        /// </summary>
        public void HabilitaLimiteFotosQuestionario(bool permiteLimiteFotosQuestionario)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET PermitidoLimiteFotoQuestionario = ?", permiteLimiteFotosQuestionario);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes SalvamentoAutomaticoQuestionario; errors are rethrown without logging.
        /// </summary>
        public void HabilitaSalvamentoAutomaticoQuestionario(bool permiteSalvamentoAutomatico)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Execute("UPDATE tbAmbiente SET SalvamentoAutomaticoQuestionario = ?", permiteSalvamentoAutomatico);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
