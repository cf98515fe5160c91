/*
 * Upgrades the app's local SQLite schema one release step at a time. Each VersaoXX_CompNN class
 * has a static Converta that opens an AppDb, adds columns with ALTER TABLE and then fills every
 * existing row with a default through a parameterized UPDATE. Rows already present get NULL in a
 * newly added column until that backfill runs. The statements run in sequence with no transaction,
 * so if one throws, the columns added before it stay and the rest are skipped; the exception then
 * goes to UtilExcessao.TrateExcessao and is not rethrown. The compilation 58 step also resets
 * server identifiers and sync flags on tasks inside fixed date windows before it runs a task
 * synchronization.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using PCLStorage;
using System;
using System.ServiceModel;
using Xamarin.Forms;

namespace CydaTro.ScriptsBD.IOS
{
    /// <summary>
    /// Classe para converter a base de dados sqlite da versão 2.0 comp 2.5
    /// </summary>

    public class Versao20_Comp25
    {

        /// <summary>
        /// Runs the schema changes for this step in order. Each UPDATE follows the ALTER that
        /// creates its column, because setting a column that does not exist yet would fail.
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string Sql = @"ALTER TABLE tbAnexoTarefa ADD COLUMN ThumbPath STRING";
                    db.Execute(Sql);

                    // Empty string rather than NULL, so every attachment already stored has a
                    // ThumbPath value.
                    Sql = @"UPDATE tbAnexoTarefa SET ThumbPath = ?";
                    db.Execute(Sql, "");


                    Sql = @"SELECT * FROM tbUsuario";
                    // Reads every user so the loop below can copy a value per row. With no users,
                    // the loop does nothing.
                    var usuarios = db.Query<Usuario>(Sql);

                    Sql = @"UPDATE tbUsuario SET CheckOutManual = ? WHERE Codigo = ?";
                    // For each user, copies the user's CheckInManual value into CheckOutManual,
                    // keyed by Codigo. A user with CheckInManual true ends up with CheckOutManual
                    // true.
                    foreach (var usuario in usuarios)
                        db.Execute(Sql, usuario.CheckInManual, usuario.Codigo);


                    // Both new boolean columns are added before either is backfilled. The two
                    // UPDATEs below then set them to false for all users and all environments.
                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN IndisponivelParaExecutarTarefas BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN BloqueiaAberturaTarefaMesmoHorario BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbUsuario SET IndisponivelParaExecutarTarefas = ?";
                    db.Execute(Sql, false);

                    Sql = @"UPDATE tbAmbiente SET BloqueiaAberturaTarefaMesmoHorario = ?";
                    db.Execute(Sql, false);


                    Sql = @"ALTER TABLE tbGps ADD COLUMN DistanciaUltimaPosicao DOUBLE";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbGps SET DistanciaUltimaPosicao = ?";
                    // Existing GPS rows get a distance of 0 from the previous position.
                    db.Execute(Sql, 0);


                }
            }
            catch (Exception ex)
            {
                // Any failure above ends the step here. The caller returns normally and gets no
                // signal that the step failed.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp28
    {

        /// <summary>
        /// Adds audit, user and environment columns. Most booleans are backfilled with their own
        /// default, and some of those defaults are true.
        /// </summary>
        public static void Converta()
        {
            try
            {

                using (var db = new AppDb())
                {
                    //Auditoria App
                    string Sql = @"ALTER TABLE tbAuditoriaApp ADD COLUMN NumeroTelefone TEXT";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAuditoriaApp SET NumeroTelefone = ?";
                    db.Execute(Sql, "");


                    // usuario
                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN PodeAlterarPontoBase BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbUsuario SET PodeAlterarPontoBase = ?";
                    // Every existing user starts with permission to change the base point (true),
                    // not false.
                    db.Execute(Sql, true);


                    // auditoria app 
                    Sql = @"ALTER TABLE tbAuditoriaApp ADD COLUMN EconomiaDeBateria BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAuditoriaApp SET EconomiaDeBateria = ?";
                    db.Execute(Sql, false);


                    // background redes moveis
                    Sql = @"ALTER TABLE tbAuditoriaApp ADD COLUMN DadosMoveisHabilitadoBackGround BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAuditoriaApp SET DadosMoveisHabilitadoBackGround = ?";
                    // Background mobile data is recorded as enabled (true) for existing audit
                    // rows.
                    db.Execute(Sql, true);


                    //ambiente 
                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UltimoIDClienteFromServer LONG";
                    db.Execute(Sql);

                    // The new UltimoIDClienteFromServer column gets no direct UPDATE here.
                    // Instead, 0 is passed through ServicoDeAmbiente. This call must stay after
                    // the ALTER above so that the column exists when it runs.
                    var servic = ServicoDeAmbiente.ObtenhaServico();
                    servic.AtualizeUltimoIDAbsClienteFromServer(0);

                    Sql = @"ALTER TABLE tbAuditoriaApp ADD COLUMN LogadoApp BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAuditoriaApp SET LogadoApp = ?";
                    // Existing audit rows are marked as logged in (true).
                    db.Execute(Sql, true);

                    Sql = @"Alter table tbAuditoriaApp ADD COLUMN OtimizacaoBateria BOOLEAN";
                    db.Execute(Sql);

                    // Battery optimization is recorded as off (false) for existing audit rows.
                    Sql = @"UPDATE tbAuditoriaApp set OtimizacaoBateria = ?";
                    db.Execute(Sql, false);

                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp29
    {

        /// <summary>
        /// Adds the web service and real-time URL columns to the environment table. A single UPDATE
        /// sets both to empty strings.
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UrlWs STRING";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UrlSignalR STRING";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAmbiente SET UrlWs = ?, UrlSignalR = ?";
                    db.Execute(Sql, "", "");

                }//fim db
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

    }

    public class Versao20_Comp31
    {

        /// <summary>
        /// Runs the same two ALTERs and the same UPDATE on the environment URL columns. If SQLite
        /// rejects the first ALTER because the column already exists, the catch ends this step at
        /// that point.
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UrlWs STRING";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UrlSignalR STRING";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAmbiente SET UrlWs = ?, UrlSignalR = ?";
                    db.Execute(Sql, "", "");

                }//fim db
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

    }

    public class Versao20_Comp38
    {

        public static void Converta()
        {
            try
            {
                // The SQL text is built before the connection opens. The same variable is then
                // reused for the backfill.
                string Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UltimoIDTarefaFromServer LONG";

                using (var db = new AppDb())
                {
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAmbiente SET UltimoIDTarefaFromServer = ?";
                    // Starts the last task id received from the server at 0 for existing
                    // environments.
                    db.Execute(Sql, 0);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

    }

    public class Versao20_Comp39
    {

        public static void Converta()
        {
            try
            {

                string Sql = @"ALTER TABLE tbTarefa ADD COLUMN UtcDataCriacaoTarefa STRING";

                using (var db = new AppDb())
                {
                    db.Execute(Sql);

                    // default(TimeSpan) is a zero duration, and its ToString() gives "00:00:00".
                    // Every existing task therefore receives that string as its UTC creation
                    // value.
                    TimeSpan UtcOffset = default(TimeSpan);

                    Sql = @"UPDATE tbTarefa SET UtcDataCriacaoTarefa = ?";
                    db.Execute(Sql, UtcOffset.ToString());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp40
    {

        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string Sql = "";

                    //tarefa
                    Sql = @"ALTER TABLE tbTarefa ADD COLUMN SyncReagendamento BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbTarefa ADD COLUMN SugereQuestionarioPadrao BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbTarefa SET SyncReagendamento = ?, SugereQuestionarioPadrao = ?";
                    // Existing tasks get true for both the reschedule-sync flag and the default
                    // questionnaire suggestion.
                    db.Execute(Sql, true, true);


                    //usuario
                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN UrlFoto STRING";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN PathThumbFoto STRING";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN PodeReagendarTarefa BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbUsuario ADD COLUMN PodeCadastrarCliente BOOLEAN";
                    db.Execute(Sql);

                    // One statement sets all four new user columns: the photo URL and thumbnail
                    // path become empty strings, and both permissions (reschedule, register
                    // client) become true.
                    Sql = @"UPDATE tbUsuario SET UrlFoto = ?,PathThumbFoto = ?,PodeReagendarTarefa = ?,PodeCadastrarCliente = ?";
                    db.Execute(Sql, "", "", true, true);

                    //cliente
                    Sql = @"ALTER TABLE tbCliente ADD COLUMN Complemento STRING";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbCliente SET Complemento = ?";
                    // Existing clients get an empty address complement.
                    db.Execute(Sql, "");

                    //ambiente
                    var Ambiente = UtilAmbiente.Ambiente;
                    // If no current environment is available, the push notification fields are
                    // left as they are.
                    if (Ambiente != null)
                    {
                        // Clears the push notification id and token and marks them as not
                        // synchronized.
                        Ambiente.IDPushNotification = "";
                        Ambiente.TokenPushNotification = "";
                        Ambiente.SincronizouIDPushNotification = false;
                        // Writes the changed environment object back through the same connection
                        // as the ALTERs above.
                        db.Update(Ambiente);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp42
    {

        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    //anexo despesa
                    string Sql = @"ALTER TABLE tbAnexoDespesa ADD COLUMN ThumbPath STRING";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbAnexoDespesa SET ThumbPath = ?";
                    // Existing expense attachments get an empty ThumbPath.
                    db.Execute(Sql, "");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp51
    {

        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // The new service flag starts as false for every user.
                    string Sql = @"ALTER TABLE tbUsuario ADD COLUMN VelneviaServiceAtivo BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"UPDATE tbUsuario SET VelneviaServiceAtivo = ?";
                    db.Execute(Sql, false);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UltimoIDProdutoFromServer LONG";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UltimoIDEquipamentoFromServer LONG";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN UltimoIDOrcamentoFromServer LONG";
                    db.Execute(Sql);

                    // One UPDATE zeroes all three last-received server ids. Column order in the
                    // SET list does not matter because each value is matched to its column by
                    // name.
                    Sql = @"UPDATE tbAmbiente SET UltimoIDProdutoFromServer = ?,UltimoIDEquipamentoFromServer = ?,UltimoIDOrcamentoFromServer = ?";
                    db.Execute(Sql, 0, 0, 0);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN SincronizouProdutos BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN SincronizouEquipamentos BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN SincronizouOrcamentos BOOLEAN";
                    db.Execute(Sql);

                    Sql = @"ALTER TABLE tbAmbiente ADD COLUMN SincronizouCustosAdicionaisProdutos BOOLEAN";
                    db.Execute(Sql);

                    // All four sync-completed flags start as false for existing environments.
                    Sql = @"UPDATE tbAmbiente SET SincronizouProdutos = ?,SincronizouEquipamentos = ?,SincronizouCustosAdicionaisProdutos = ?,SincronizouOrcamentos = ?";
                    db.Execute(Sql, false, false, false, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }

    public class Versao20_Comp55
    {
        public static void Converta()
        {
            try
            {
                // The using declaration disposes the connection when the try block is left,
                // including when an exception is thrown.
                using var db = new AppDb();

                db.Execute(@"ALTER TABLE tbEquipamento ADD COLUMN CodigoCriador LONG");

                db.Execute(@"ALTER TABLE tbTipoTarefa ADD Column Ativo BOOLEAN");

                // Every existing task type is marked active (true).
                db.Execute(@"UPDATE tbTipoTarefa SET Ativo = ?", true);

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }
    }

    public class Versao20_Comp56
    {
        public static void Converta()
        {
            try
            {
                using var db = new AppDb();

                // Existing email records get CodigoTarefaApp 0 and Sync true, through two separate
                // UPDATEs.
                db.Execute(@"ALTER TABLE tbRegistroEmailTarefa ADD COLUMN CodigoTarefaApp INTEGER");
                db.Execute(@"ALTER TABLE tbRegistroEmailTarefa ADD COLUMN Sync BOOLEAN");
                db.Execute(@"UPDATE tbRegistroEmailTarefa SET Sync = ?", true);
                db.Execute(@"UPDATE tbRegistroEmailTarefa SET CodigoTarefaApp = ?", 0);

                // The four answer columns get no backfill, so existing answers keep NULL in them.
                db.Execute(@"ALTER TABLE tbResposta ADD COLUMN Observacao STRING");
                db.Execute(@"ALTER TABLE tbResposta ADD COLUMN PathFoto STRING");
                db.Execute(@"ALTER TABLE tbResposta ADD COLUMN PathFotoThumb STRING");
                db.Execute(@"ALTER TABLE tbResposta ADD COLUMN SequencialFoto INTEGER");

                db.Execute(@"ALTER TABLE tbUsuario ADD COLUMN VelneviaBasicAtivo BOOLEAN");

                // The new basic-service flag starts as false for every user.
                db.Execute(@"UPDATE tbUsuario SET VelneviaBasicAtivo = ?", false);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }
    }

    public class Versao20_Comp57
    {
        public static void Converta()
        {
            try
            {
                using var db = new AppDb();

                // SQLite accepts a column with no declared type. These values are stored with
                // whatever type they are given, here empty strings from the UPDATE below.
                db.Execute(@"ALTER TABLE tbAnexoTarefa ADD COLUMN NomeAssinatura");

                db.Execute(@"ALTER TABLE tbAnexoTarefa ADD COLUMN DocumentoAssinatura");

                db.Execute(@"UPDATE tbAnexoTarefa SET NomeAssinatura = ?, DocumentoAssinatura = ?", "", "");

                // This column also has no declared type. It is set to 0 for existing products.
                db.Execute(@"ALTER TABLE tbProduto ADD COLUMN QuantideComigo");

                db.Execute(@"UPDATE tbProduto SET QuantideComigo = ?", 0);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }
    }

    public class Versao20_Comp58
    {
        /// <summary>
        /// The order is required. CrieColunas adds ehRecoveryDiaD, which ProcesseApagao writes. The
        /// two resets run before the blocking synchronization so that it sees the cleared flags. If
        /// an exception comes from Wait, it arrives as an AggregateException and is handled by the
        /// catch below.
        /// </summary>
        public static void Converta()
        {
            try
            {
                CrieColunas();

                ProcesseApagao();

                ProcesseErroDeSync();

                // Wait() blocks this thread until the synchronization task finishes.
                WebServiceTarefa.SincronizeAsync(false, false).Wait(); 

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }

        /// <summary>
        /// Adds the full-sync flags and the task-pause columns. Exceptions here are caught and
        /// ignored, so a column that already exists does not stop Converta from going on to the
        /// reset and synchronization steps.
        /// </summary>
        private static void CrieColunas()
        {
            try
            {
                using var db = new AppDb();

                db.Execute(@"ALTER TABLE tbAmbiente ADD COLUMN SyncFullAmbiente");
                // The three full-sync flags are set to true for existing environments.
                db.Execute(@"UPDATE tbAmbiente SET SyncFullAmbiente = ?", true);

                db.Execute(@"ALTER TABLE tbAmbiente ADD COLUMN SyncFullUser");
                db.Execute(@"UPDATE tbAmbiente SET SyncFullUser = ?", true);

                db.Execute(@"ALTER TABLE tbAmbiente ADD COLUMN SyncFullTasks");
                db.Execute(@"UPDATE tbAmbiente SET SyncFullTasks = ?", true);

                db.Execute(@"alter table tbtarefa add column ehRecoveryDiaD boolean");
                // New recovery flag starts as false. ProcesseApagao later sets it to true for the
                // tasks it resets.
                db.Execute(@"update tbtarefa set ehRecoveryDiaD = ?", false);

                db.Execute(@"ALTER TABLE tbTarefa ADD COLUMN EmPausa BOOLEAN");
                db.Execute(@"UPDATE tbTarefa SET EmPausa = ?", false);

                db.Execute(@"ALTER TABLE tbTarefa ADD COLUMN DataOriginal DATETIME");
                // DataOriginal and TempoDuracao are filled with DateTime.MinValue as their
                // default.
                db.Execute(@"UPDATE tbTarefa SET DataOriginal = ?", DateTime.MinValue);

                db.Execute(@"ALTER TABLE tbTarefa ADD COLUMN TempoDuracao DATETIME");
                db.Execute(@"UPDATE tbTarefa SET TempoDuracao = ?", DateTime.MinValue);

                db.Execute(@"ALTER TABLE tbUsuario ADD COLUMN PodePausarTarefa BOOLEAN");
                // Both new user permissions start as false.
                db.Execute(@"UPDATE tbUsuario SET PodePausarTarefa = ?", false);

                db.Execute(@"ALTER TABLE tbUsuario ADD COLUMN PodeCriarClienteSemEndereco BOOLEAN");
                db.Execute(@"UPDATE tbUsuario SET PodeCriarClienteSemEndereco = ?", false);

                db.Execute(@"ALTER TABLE tbAmbiente ADD COLUMN SincronizouMotivosPausaTarefa BOOLEAN");
                // Pause reasons are marked as not yet synchronized.
                db.Execute(@"UPDATE tbAmbiente SET SincronizouMotivosPausaTarefa = ?", false);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Selects expenses dated between the UtilData bounds of two fixed dates. For each match,
        /// it clears the server id and sync state of the expense and of its attachments.
        /// </summary>
        private static void ProcesseDespesas()
        {
            var Sql = @"SELECT * FROM tbDespesa WHERE Data >= ? and Data <= ?";
            var Inicio = UtilData.ObtenhaDataInicio(new DateTime(2019, 04, 17));
            var Fim = UtilData.ObtenhaDataFim(new DateTime(2019, 06, 17));

            using var db = new AppDb();

            var pontos = db.Query<Despesa>(Sql, Inicio, Fim);
            foreach (var ponto in pontos)
            {
                // Rows are matched on the local key _Codigo using Codigointerno. Setting Codigo to
                // 0 and Sync to false removes the server link for the expense.
                db.Execute(@"update tbDespesa SET Codigo = ?, Sync = ? where _Codigo = ?", 0, false, ponto.Codigointerno);
                // Attachments are found by CodigoInternoDespesa. Their server expense id and Url
                // are cleared and Sync is set to false.
                db.Execute(@"Update tbAnexoDespesa SET CodigoAbsDespesa = ?, Url = ?, Sync = ? WHERE CodigoInternoDespesa = ?", 0, "", false, ponto.Codigointerno);
            }

            return;
           
          
        }

        /// <summary>
        /// The window starts at the UtilData start of one fixed day and ends at a fixed 13:00 on a
        /// later day. For every task in that window, its signature attachments are marked as
        /// unsynced.
        /// </summary>
        private static void ProcesseErroDeSync()
        {
            var DataFrom = UtilData.ObtenhaDataInicio(new DateTime(2019, 06, 17));
            var DataTo = new DateTime(2019, 06, 19, 13, 00, 00);

            var Sql = @"select * from tbtarefa where DataDaTarefa >= ? and DataDaTarefa <= ?";

            using var db = new AppDb();

            var tasks = db.Query<Tarefa>(Sql, DataFrom, DataTo);
            foreach (var task in tasks)
            {
                // Only attachments whose TipoAnexo equals the integer value of
                // Enumeradores.TipoAnexo.Assinatura are changed. Other attachment types keep their
                // current Sync value.
                db.Execute(@"update tbAnexoTarefa set Sync = ? WHERE CodigoInternoTarefa = ? And TipoAnexo = ?", false, task.CodigoInterno, (int)Enumeradores.TipoAnexo.Assinatura);
            }
        }

        /// <summary>
        /// Selects tasks dated between the UtilData bounds of two fixed dates. For each one, it
        /// removes the server task link from the task and from every related table keyed on the
        /// task's local id.
        /// </summary>
        private static void ProcesseApagao()
        {
            var DataFrom = UtilData.ObtenhaDataInicio(new DateTime(2019, 04, 17));
            var DataTo = UtilData.ObtenhaDataFim(new DateTime(2019, 06, 16));

            var Sql = @"select * from tbtarefa where DataDaTarefa >= ? and DataDaTarefa <= ?";

            using var db = new AppDb();

            var tasks = db.Query<Tarefa>(Sql, DataFrom, DataTo);
            foreach (var task in tasks)
            {
                Sql = @"UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                // Clears the server task code and the mileage sync flag, keyed on the local
                // _Codigo.
                db.Execute(Sql, 0, false, task.CodigoInterno);


                Sql = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                // Sets the recovery flag on the task. This requires that the column was already
                // added by CrieColunas.
                db.Execute(Sql, true, task.CodigoInterno);


                Sql = @"UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                // The viewed-sync flag is set to true, unlike the other sync flags here, which are
                // set to false.
                db.Execute(Sql, true, task.CodigoInterno);


                Sql = @"UPDATE tbAnexoTarefa SET CodigoTarefa = ?, Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                // The task's attachments lose their server task code, server id and Url, and are
                // marked as unsynced.
                db.Execute(Sql, 0, false, 0, "", task.CodigoInterno);


                Sql = @"UPDATE tbResposta SET CodigoTarefaAbs = ?, Enviando = ?, Sync = ? WHERE CodigoTarefaInterno = ?";
                // Answers are matched on CodigoTarefaInterno, a different column name for the same
                // local task id. They are marked as not sending and not synced.
                db.Execute(Sql, 0, false, false, task.CodigoInterno);


                Sql = @"UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ?, Sync = ? WHERE CodigoInternoTarefa = ?";
                // Tag associations lose the server task code and are marked as unsynced.
                db.Execute(Sql, 0, false, task.CodigoInterno);


                Sql = @"UPDATE tbProdutoOrcamento SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                // Budget products, equipment links, equipment movements and email records match on
                // CodigoTarefaApp. Only their server task code is zeroed, and no sync flag is
                // changed in these tables.
                db.Execute(Sql, 0, task.CodigoInterno);


                Sql = @"UPDATE tbEquipamentoTarefa SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                db.Execute(Sql, 0, task.CodigoInterno);


                Sql = @"UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                db.Execute(Sql, 0, task.CodigoInterno);


                Sql = @"UPDATE tbRegistroEmailTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                db.Execute(Sql, 0, task.CodigoInterno);
            }
             

          
        }
    }
}
