using System;
using System.Collections.Generic;
using System.Text;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Every public method here opens its own AppDb and disposes it before returning. Failures are
    /// passed to UtilExcessao.TrateExcessao and then rethrown with a bare throw, which keeps the
    /// original stack trace. Callers therefore still see every failure. An UPDATE or DELETE whose
    /// Codigo matches no row changes nothing and raises no error.
    /// </summary>
    public class MapeadorDeUsuario
    {
        /// <summary>
        /// método para inserir a lista de usuario obtida da API de carga dos usuários
        /// </summary>
        /// <param name="ListaDeContatos"></param>
        /// <returns>bool, se a execução foi realizada com sucesso</returns>
        public bool SalveListaDeContatos(List<Objetos.Usuario> ListaDeContatos)
        {
            using (AppDb db = new AppDb())
            {
                try
                {
                    // Users whose Codigo is already stored are skipped, not refreshed, so changed
                    // data for an existing contact is not written here. If the same Codigo appears
                    // twice in the list, the first copy is inserted and the second is then found
                    // by UsuarioExiste and skipped.
                    foreach (Objetos.Usuario U in ListaDeContatos)
                    {
                        // UsuarioExiste opens a separate connection for each item, so a list of N
                        // users runs N lookups on top of the inserts.
                        if (!UsuarioExiste(U.Codigo))
                        {
                            db.Insert(U);
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// método para excluir a lista de contatos. Esse método é chamado quando usuário logado realiza a troca de usuario
        /// </summary>
        public void ResetListaDeContatos()
        {
            using (AppDb db = new AppDb())
            {
                try
                {
                    // Only rows with ehUserLogado = false are deleted, so the signed-in user's own
                    // row and settings survive a contact reset.
                    string sql = @"DELETE FROM tbUsuario WHERE ehUserLogado = ?";
                    db.Execute(sql, new object[] { false });

                    // Clearing SincronizouContatos for every tbAmbiente row marks the contact list
                    // as not yet synced, so it can be loaded again for the next user. It runs
                    // after the delete, so the flag is only cleared once the old contacts are
                    // gone.
                    sql = @"UPDATE tbAmbiente SET SincronizouContatos = ?";
                    db.Execute(sql, new object[] { false });
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// método para obter o usuário que está logado
        /// </summary>
        /// <returns></returns>
        public Objetos.Usuario ObtenhaUserLogado()
        {
            try
            {
                // Filters on ehUserLogado = true, so only the row flagged as the signed-in user is
                // read. Contact rows are stored with the flag false.
                string sql = @"SELECT * FROM tbUsuario WHERE ehUserLogado = ?";
                using (AppDb db = new AppDb())
                {
                    return db.QuerySingle<Objetos.Usuario>(sql, new object[] { true });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Método para salvar o usuário caso ele ainda não exista
        /// </summary>
        /// <param name="U"></param>
        public void SalveUsuario(Objetos.Usuario U)
        {
            try
            {
                // An existing user is left untouched. Use AtualizeConfigUsuario to replace a
                // stored user's data.
                if (!UsuarioExiste(U.Codigo))
                {
                    using (AppDb db = new AppDb())
                    {
                        db.Insert(U);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Método para atualizar as configurações do usuario logado após o login
        /// </summary>
        /// <param name="usuario"></param>
        public void AtualizeConfigUsuario(Objetos.Usuario usuario)
        {
            try
            {
                if (UsuarioExiste(usuario.Codigo))
                {
                    // The old row is deleted before the insert, so the new row does not sit beside
                    // the old one with the same Codigo. The delete runs on its own connection,
                    // separate from the insert below.
                    ExcluaUsuario(usuario.Codigo);

                    using (AppDb db = new AppDb())
                    {
                        // The password kept on the in-memory signed-in user overwrites whatever
                        // Senha the incoming object carries. UtilAmbiente.UserLogado must
                        // therefore already be set when this runs.
                        usuario.Senha = UtilAmbiente.UserLogado.Senha;

                        db.Insert(usuario);
                        // The in-memory user is swapped only after the insert succeeds. If the
                        // insert throws, memory keeps the previous object.
                        UtilAmbiente.UserLogado = usuario;//atualiza o objeto do usuario na memoria
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// método para verificar o usuário existe na tabela
        /// </summary>
        /// <param name="Codigo"></param>
        /// <returns></returns>
        private bool UsuarioExiste(long Codigo)
        {
            string sql = @"SELECT * FROM tbUsuario WHERE Codigo = ?";
            using (AppDb db = new AppDb())
            {
                // Loads the full matching rows only to count them. The result is true for one or
                // more rows with this Codigo.
                return db.Query<Objetos.Usuario>(sql, new object[] { Codigo }).Count > 0;
            }
        }
        /// <summary>
        /// Método para salvar toda a carga horária do usuário
        /// </summary>
        /// <param name="Carga"></param>
        public void SalveCargaHoraria(List<Objetos.CargaHoraria> Carga)
        {
            using(AppDb db = new AppDb())
            {
                try
                {
                    string sql = @"DELETE FROM tbCargaHoraria";
                    db.Execute(sql);

                    // A null list throws here, after the delete has already run, so the table is
                    // left empty.
                    foreach (CargaHoraria C in Carga)
                    {
                        db.Insert(C);
                    }
                }
                catch(Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// método para colocar todos os usuários offiline
        /// </summary>
        public void ColocaTodosUsuariosOff()
        {
            try
            {
                // Sets every stored user offline, including the signed-in one. SQLite column names
                // are case-insensitive, so OnLine here and Online in AltereStatusConexaoUser refer
                // to the same column.
                string sql = @"UPDATE tbUsuario SET OnLine = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { false });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para obter a carga horária do usuário
        /// </summary>
        /// <returns></returns>
        public List<Objetos.CargaHoraria> ObtenhaCargaHoraria()
        {
            try
            {
                // Ordered by DiaDaSemana so callers get the days in ascending order.
                string sql = @"SELECT * FROM tbCargaHoraria ORDER BY DiaDaSemana ASC";
                using (AppDb db = new AppDb())
                {
                    return db.Query<Objetos.CargaHoraria>(sql);
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para obter a carga horaria do usuario em um dia especifico
        /// </summary>
        /// <param name="Dia"></param>
        /// <returns></returns>
        public Objetos.CargaHoraria ObtenhaCargaHoraria(int Dia)
        {
            try
            {
                string sql = @"SELECT * FROM tbCargaHoraria WHERE DiaDaSemana = ?";
                using (AppDb db = new AppDb())
                {
                    foreach (Objetos.CargaHoraria carga in db.Query<Objetos.CargaHoraria>(sql, new object[] { Dia }))
                    {
                        return carga;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar a ultima conexão do usuario
        /// </summary>
        public void AtualizeDataUltimaConexao()
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET DataUltimaConexao = ? WHERE ehUserLogado = ?";
                using (AppDb db = new AppDb())
                {
                    // Only the row flagged as the signed-in user is stamped, using the time from
                    // UtilData.Now().
                    db.Execute(sql, new object[] { UtilData.Now(), true });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para obter um usuário pelo codigo
        /// </summary>
        /// <param name="Codigo"></param>
        /// <returns></returns>
        public Objetos.Usuario ObtenhaUsuario(long Codigo)
        {
            try
            {
                string sql = @"SELECT * FROM tbUsuario WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    foreach (Objetos.Usuario user in db.Query<Objetos.Usuario>(sql, new object[] { Codigo }))
                    {
                        return user;
                    }
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            return null;
        }

        /// <summary>
        /// atualiza se o usuário pode editar a tarefa no check-out
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="PodeEditar"></param>
        public void AtualizeEditarTarefaCheckout(long CodigoUsuario, bool PodeEditar)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET EditaTarefaCheckout = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { PodeEditar, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// atualiza a data de expiração do token do usuário
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="dataExpiracaoToken"></param>
        public void NG_AtualizeDataExpToken(long CodigoUsuario, DateTime dataExpiracaoToken)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET DataExpiracaoToken = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { dataExpiracaoToken, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar a informação de deslocamento
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="EnviaInfoDeslocamento"></param>
        public void AtualizeEnviarInfoDeslocamento(long CodigoUsuario, bool EnviaInfoDeslocamento)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET UtilizaDeslocamento = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { EnviaInfoDeslocamento, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o raio de check-in
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="RaioCheckin"></param>
        public void AtualizeRaioCheckIn(long CodigoUsuario, int RaioCheckin)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario SET RaioCheckin = ? WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { RaioCheckin, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o raio do check-out
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="RaioCheckout"></param>
        public void AtualizeRaioCheckOut(long CodigoUsuario, int RaioCheckout)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario SET RaioCheckout = ? WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { RaioCheckout, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o ponto base do usuario
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="Latitude"></param>
        /// <param name="Longitude"></param>
        public void AlterePontoBaseUsuario(long CodigoUsuario, double Latitude, double Longitude)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario SET LatitudeBase = ?,");
                txt.AppendLine(@"LongitudeBase = ?,");
                txt.AppendLine(@"SyncBase = ?");
                txt.AppendLine(@"WHERE Codigo = ?");

                using (AppDb db = new AppDb())
                {
                    // Values follow the order of the placeholders: latitude, longitude, the
                    // SyncBase flag, then the user code.
                    db.Execute(txt.ToString(), new object[] { Latitude, Longitude, false, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário pode abrir a tarefa no local
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="PodeAbrirTarefaLocal"></param>
        public void AltereAutorizacaoAbrirTarefaLocal(long CodigoUsuario, bool PodeAbrirTarefaLocal)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario");
                txt.AppendLine(@"SET PodeAbrirTarefaNoLocal = ?");
                txt.AppendLine(@"WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { PodeAbrirTarefaLocal, CodigoUsuario });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Método para alterar a precisão do gps
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Precisao"></param>
        public void AlterePrecisaoGps(long CodigoUser, int Precisao)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario");
                txt.AppendLine(@"SET MaximaPrecisaoGpsAceita = ?");
                txt.AppendLine(@"WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { Precisao, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuario pode editar o endereco do cliente
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeEditarEnderecoCliente(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeEditarEnderecoCliente = ? WHERE Codigo = ?", new object[] { usuario.PodeEditarEnderecoCliente, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuario pode ce compartilhar OS por ele mesmo
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeEnviarOSPeloApp(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeCompartilharOsDigital = ? WHERE Codigo = ?", new object[] { usuario.PodeCompartilharOsDigital, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuario pode ce compartilhar orçamento por ele mesmo
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeCompartilharOrcamento(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeCompartilharOrcamento = ? WHERE Codigo = ?", new object[] { usuario.PodeCompartilharOrcamento, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário pode utilizar a foto da galeria
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="PodePegarFotoGaleria"></param>
        public void AltereAutorizacaoPegarFotoGaleria(long CodigoUsuario, bool PodePegarFotoGaleria)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario");
                txt.AppendLine(@"SET PodePegarFotoGaleria = ?");
                txt.AppendLine(@"WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { PodePegarFotoGaleria, CodigoUsuario });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alteração da atualização do GPS
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="TempoAtualizacao"></param>
        public void AltereAtualizacaoGps(long CodigoUser, int TempoAtualizacao)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario");
                txt.AppendLine(@"SET FrequenciaAtualizacaoGpsMilli = ?");
                txt.AppendLine(@"WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { TempoAtualizacao, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Método para tratar a alteração de FazerCheckinForaDoDia
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeFazerCheckinForaDoDia(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeFazerCheckinForaDoDia = ? WHERE Codigo = ?", new object[] { usuario.PodeFazerCheckinForaDoDia, usuario.Codigo });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o tipo de check-in e check-out
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        /// <param name="CheckInManual"></param>
        /// <param name="CheckOutManual"></param>
        public void AtualizeTipoCheckInCheckOut(long CodigoUsuario, bool CheckInManual, bool CheckOutManual)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET CheckInManual = ?, CheckOutManual = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { CheckInManual, CheckOutManual, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar a data da ultima mensagem do usuisario
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="DataUltimaMsg"></param>
        public void AtualizeDataUltimaMsg(long CodigoUser, DateTime DataUltimaMsg)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET DataUltimaMsg = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { DataUltimaMsg, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para excluir config do usuario
        /// </summary>
        /// <param name="Codigo"></param>
        public void ExcluaUsuario(long Codigo)
        {
            try
            {
                string sql = @"DELETE FROM tbUsuario WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Codigo });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o campo de cargo do usuario
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Cargo"></param>
        public void AltereCargoUsuario(long CodigoUser, string Cargo)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET Cargo = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Cargo, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar o nome do usuario
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Nome"></param>
        public void AltereNomeDoUsuario(long CodigoUser, string Nome)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET Nome = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Nome, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para excluir carga horária
        /// </summary>
        public void ExcluaCargaHoraria()
        {   
            try
            {
                string sql = @"DELETE FROM tbCargaHoraria";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql);
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuario está online/offline
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="OnLine"></param>
        public void AltereStatusConexaoUser(long CodigoUser, bool OnLine)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET Online = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { OnLine, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar que o ponto base foi enviado 
        /// </summary>
        /// <param name="CodigoUsuario"></param>
        public void AtualizePontoBaseSync(long CodigoUsuario)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario SET SyncBase = ? WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    db.Execute(txt.ToString(), new object[] { true, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para obter a lista de contatos para o gestor poder selecionar o tecnico na agenda para o app de gestor
        /// </summary>
        /// <param name="Filtro"></param>
        /// <returns></returns>
        public List<Objetos.Usuario> ObtenhaListaDeContatosAgendaGestor(string Filtro = "")
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                List<object> lParms = new List<object>();

                // LEFT JOIN keeps users that have no tbResumoTarefasAppGestor row. Their
                // QuantidadeTarefas is NULL, and SQLite sorts NULL as the smallest value, so in
                // descending order those users come last.
                txt.AppendLine(@"SELECT * FROM tbUsuario a LEFT JOIN tbResumoTarefasAppGestor b on b.CodigoUser = a.codigo");
                txt.AppendLine(@"WHERE ehUserLogado = ?");
                // Each value goes into lParms in the same order its placeholder is appended to the
                // SQL text. Positional parameters depend on that order.
                lParms.Add(false);

                txt.AppendLine(@"AND PodeAbrirTarefaAppGestor = ?");
                lParms.Add(true);

                if (!string.IsNullOrEmpty(Filtro))
                {
                    // The name filter is embedded as SQL text built by UtilString.FiltroLike, not
                    // as a bound parameter, so it adds nothing to lParms.
                    txt.AppendLine(string.Format(@"AND {0}", UtilString.FiltroLike("Nome", Filtro)));
                }

                txt.AppendLine(@" ORDER BY QuantidadeTarefas DESC LIMIT 25");
                using (AppDb db = new AppDb())
                {
                    return db.Query<Objetos.Usuario>(txt.ToString(), lParms.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// um método para montar a lista de usuários para a interface principal
        /// </summary>
        /// <param name="indexInicio"></param>
        /// <param name="count"></param>
        /// <param name="Filtro"></param>
        /// <param name="ParaAberturaDeTarefas"></param>
        /// <returns></returns>
        public List<Objetos.Usuario> ObtenhaListaDeContatos(int indexInicio, int count, string Filtro = "", bool ParaAberturaDeTarefas = false)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                List<object> lParms = new List<object>();

                txt.AppendLine(@"SELECT * FROM tbUsuario");
                txt.AppendLine(@"WHERE ehUserLogado = ?");
                lParms.Add(false);

                // When ParaAberturaDeTarefas is true, the list keeps only users allowed to open
                // tasks in the manager app.
                if (ParaAberturaDeTarefas)
                {
                    txt.AppendLine(@"AND PodeAbrirTarefaAppGestor = ?");
                    lParms.Add(true);
                }

                if (!string.IsNullOrEmpty(Filtro))
                {
                    txt.AppendLine(string.Format(@"AND {0}", UtilString.FiltroLike("Nome", Filtro)));
                }

                // count and indexInicio are ints, so only numbers go into the SQL text. For
                // example, indexInicio 50 and count 25 return rows 51 to 75 of the ordered list. A
                // negative LIMIT means no limit in SQLite.
                txt.AppendLine(string.Format(@" ORDER BY DataUltimaMsg DESC LIMIT {0} OFFSET {1}", count, indexInicio));
                using (AppDb db = new AppDb())
                {
                    return db.Query<Objetos.Usuario>(txt.ToString(), lParms.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }

        /// <summary>
        /// um método para montar a lista de usuários para a interface principal
        /// </summary>
        /// <param name="indexInicio"></param>
        /// <param name="count"></param>
        /// <param name="filtro"></param>
        /// <param name="ParaAberturaDeTarefas"></param>
        /// <param name="CodigoUserIn"></param>
        /// <param name="AddUserlogado"></param>
        /// <returns></returns>
        public List<Objetos.Usuario> ObtenhaListaDeContatos(int indexInicio, int count, string filtro = "", bool ParaAberturaDeTarefas = false, string CodigoUserIn = "", bool AddUserlogado = false)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                List<object> lParms = new List<object>();

                // "WHERE 1=1" lets every optional condition below start with AND, whichever of
                // them are added.
                txt.AppendLine(@"SELECT * FROM tbUsuario WHERE 1=1");

                // The signed-in user is included only when AddUserlogado is true.
                if(!AddUserlogado)
                {
                    txt.AppendLine(@"AND ehUserLogado = ?");
                    lParms.Add(false);
                }

                if (ParaAberturaDeTarefas)
                {
                    txt.AppendLine(@"AND PodeAbrirTarefaAppGestor = ?");
                    lParms.Add(true);
                }

                // CodigoUserIn is a comma-separated list of codes. Each entry is trimmed and bound
                // as its own parameter.
                if(!string.IsNullOrEmpty(CodigoUserIn))
                {
                    List<string> marcadores = new List<string>();
                    foreach (string parte in CodigoUserIn.Split(','))
                    {
                        long codigo;
                        // Entries that do not parse as long are dropped. For example, "3, 7,x"
                        // yields "Codigo in(?,?)" with the parameters 3 and 7.
                        if (long.TryParse(parte.Trim(), out codigo))
                        {
                            marcadores.Add("?");
                            lParms.Add(codigo);
                        }
                    }
                    // If no entry parses, the text becomes "Codigo in()". SQLite accepts that
                    // empty list, and it matches no row, so the result is empty.
                    txt.AppendLine("AND Codigo in(" + string.Join(",", marcadores) + ")");
                }

                if (!string.IsNullOrEmpty(filtro))
                {
                    txt.AppendLine(string.Format(@"AND {0}", UtilString.FiltroLike("Nome", filtro)));
                }

                // Paging works as in the overload above: LIMIT count rows, starting after
                // indexInicio rows.
                txt.AppendLine(string.Format(@" ORDER BY DataUltimaMsg DESC LIMIT {0} OFFSET {1}", count, indexInicio));

                using (AppDb db = new AppDb())
                {
                    return db.Query<Objetos.Usuario>(txt.ToString(), lParms.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// atualiza se o tecnico está disponivel para abertura de tarefas
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Indisponivel"></param>
        public void AtualizeIndisponivelParaAbrirTarfas(long CodigoUser, bool Indisponivel)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET IndisponivelParaExecutarTarefas = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Indisponivel, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Método para atualizar se o técnico pode alterar seu ponto base
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="PodeAlterar"></param>
        public void AtualizePodeAlterarPontoBase(long CodigoUser, bool PodeAlterar)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET PodeAlterarPontoBase = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { PodeAlterar, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o Caminho da foto que corresponde a este URL
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="UrlFoto"></param>
        public void AtualizaFotoUsuario(long CodigoUser, string UrlFoto)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET UrlFoto = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { UrlFoto, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// atualiza que foto foi enviado para o Server
        /// </summary>
        public void AtualizeFotoPerfilSync()
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET SyncFoto = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { true, UtilAmbiente.UserLogado.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o caminho da foto do perfil
        /// </summary>
        /// <param name="Path"></param>
        public void AtualizeFotoPerfil(string Path)
        {
            try
            {
                StringBuilder txt = new StringBuilder();
                txt.AppendLine(@"UPDATE tbUsuario");
                txt.AppendLine(@"SET UrlFoto = ?,");
                txt.AppendLine(@"PathThumbFoto = ?,");
                txt.AppendLine(@"SyncFoto = ?");
                txt.AppendLine(@"WHERE Codigo = ?");
                using (AppDb db = new AppDb())
                {
                    // Values follow the placeholder order: UrlFoto, PathThumbFoto, SyncFoto, then
                    // Codigo.
                    db.Execute(txt.ToString(), new object[] { "", Path, false, UtilAmbiente.UserLogado.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o path do download da foto do perfil do usuario logado
        /// </summary>
        /// <param name="Path"></param>
        public void AtualizePathDownloadFotoPerfil(string Path)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET PathThumbFoto = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Path, UtilAmbiente.UserLogado.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o path do download da foto do perfil de um usuario
        /// </summary>
        /// <param name="path"></param>
        /// <param name="codigoUsuario"></param>
        public void AtualizePathDownloadFotoPerfil(string path, long codigoUsuario)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET PathThumbFoto = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { path, codigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário pode reagendar a tarefa
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="PodeReagendar"></param>
        public void UpdatePodeReagendarTarefa(long CodigoUser, bool PodeReagendar)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET PodeReagendarTarefa = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { PodeReagendar, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuario pode abrir a tela de criação de cliente
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="PodeCriarCliente"></param>
        public void UpdatePodeCriarCliente(long CodigoUser, bool PodeCriarCliente)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET PodeCadastrarCliente = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { PodeCriarCliente, CodigoUser });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário comprou o modulo OS
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Ativo"></param>
        public void TrateAlteracaoVelneviaService(long CodigoUser, bool Ativo)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET VelneviaServiceAtivo = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { Ativo, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário comprou o modulo Velnevia Basic
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Ativo"></param>
        public void TrateAlteracaoVelneviaBasic(long CodigoUser, bool Ativo)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET VelneviaBasicAtivo = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { Ativo, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar se o usuário pode utilizar UtilizaPausaTarefa 
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Pausa"></param>
        public void TrateAlteracaoUtilizaPausaTarefa(long CodigoUser, bool Pausa)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET PodePausarTarefa = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { Pausa, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// método para atualizar se o usuário pode editar a tarefa
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="PodeEditarTarefa"></param>
        public void TrateAlteracaoPodeEditarTarefa(long CodigoUser, bool PodeEditarTarefa)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET PodeEditarTarefa = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { PodeEditarTarefa, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// método para atualizar se o usuário pode excluir a tarefa
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="PodeExcluirTarefa"></param>
        public void TrateAlteracaoPodeExcluirTarefa(long CodigoUser, bool PodeExcluirTarefa)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET PodeExcluirTarefa = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { PodeExcluirTarefa, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuario pode criar cliente sem endereço
        /// </summary>
        /// <param name="CodigoUser"></param>
        /// <param name="Pode"></param>
        public void TrateAlteracaoPodeCriarClienteSemEndereco(long CodigoUser, bool Pode)
        {
            try
            {
                using (AppDb db = new AppDb())
                {
                    string sql = @"UPDATE tbUsuario SET PodeCriarClienteSemEndereco = ? WHERE Codigo = ?";
                    db.Execute(sql, new object[] { Pode, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o token do usuario
        /// </summary>
        /// <param name="Auth"></param>
        public void UpdateAuth(string Auth)
        {
            try
            {
                string sql = @"update tbUsuario set TokenAutenticacao = ? where Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Auth, UtilAmbiente.UserLogado.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar a PermissaoFazCheckInManualComCheckoutPendente da casa do usuario
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoFazCheckInComCheckoutManualPendente(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET FazCheckInManualComCheckoutPendente = ? WHERE Codigo = ?", new object[] { usuario.FazCheckInManualComCheckoutPendente, usuario.Codigo });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuário pode fazer o check-out manual com atividades pendentes
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeFazerCheckoutManualComPendencias(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET FazCheckoutManualComPendencias = ? WHERE Codigo = ?", new object[] { usuario.FazCheckoutManualComPendencias, usuario.Codigo });
                }
            }
            catch(Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuário pode visualizar os contatos do cliente
        ///  </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeVisualizarCliente(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeVerContatosDoCliente = ? WHERE Codigo = ?", new object[] { usuario.PodeVerContatosDoCliente, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuário pode visualizar os valores do tipo de orçamento
        ///  </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeVisualizarValoresOrcamento(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeVisualizarPrecosProdutosServicos = ? WHERE Codigo = ?", new object[] { usuario.PodeVisualizarPrecosProdutosServicos, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuário pode preencher o relatorio no app sem fazer o checkin
        ///  </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodePreencherRelatorioSemCheckin(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodePreencherRelatorioSemCheckin = ? WHERE Codigo = ?", new object[] { usuario.PodePreencherRelatorioSemCheckin, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuário pode movimentar estoque da empresa
        ///  </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPodeMovimentarEstoqueEmpresa(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    appDb.Execute("UPDATE tbUsuario SET PodeMovimentarEstoqueEmpresa = ? WHERE Codigo = ?", new object[] { usuario.PodeMovimentarEstoqueEmpresa, usuario.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para alterar se o usuario pode mexer com Fatura
        /// </summary>
        /// <param name="usuario"></param>
        public void TrateAlteracaoPermissoesFatura(Usuario usuario)
        {
            try
            {
                using (AppDb appDb = new AppDb())
                {
                    // Parameter order must match the column order in the SET list, with
                    // usuario.Codigo last for the WHERE clause.
                    appDb.Execute("UPDATE tbUsuario SET PodeCriarFatura = ?, PodeEditarFatura = ?, PodeVisualizarFatura = ?, PodeExcluirFatura = ?, PodeReceberPagamentoFatura = ? WHERE Codigo = ?", new object[] { usuario.PodeCriarFatura, usuario.PodeEditarFatura, usuario.PodeVisualizarFatura, usuario.PodeExcluirFatura, usuario.PodeReceberPagamentoFatura, usuario.Codigo });
                }

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// método para atualizar o tipo do usuario
        /// </summary>                                                                                                                                                  
        /// <param name="CodigoUser"></param>
        /// <param name="Tipo"></param>
        public void AtualizeTipoUser(long CodigoUser, int Tipo)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET TipoUsuario = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { Tipo, CodigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void AtualizePrimeiroAcessoUsuario(long codigoUser, bool ehPrimeiroAcesso)
        {
            try
            {
                string sql = @"UPDATE tbUsuario SET EhPrimeiroAcesso = ? WHERE Codigo = ?";
                using (AppDb db = new AppDb())
                {
                    db.Execute(sql, new object[] { ehPrimeiroAcesso, codigoUser });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
    }
}
