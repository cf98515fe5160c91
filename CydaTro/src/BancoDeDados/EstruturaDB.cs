/*
 * Keeps the app's local SQLite schema in step with the running build. CrieBanco asks
 * ServicoDeAmbiente whether the current build number (UtilAmbiente.NumeroCompilacao) has already
 * been marked as converted. If it has not, CrieBanco runs Converta, which picks the Android or iOS
 * chain and replays every version script bound to a build number after the stored
 * Ambiente.NumeroVersaoBD. It then ensures every entity table through CreateTable, runs one more
 * script and finally marks the build as converted, so any exception earlier leaves the build
 * unmarked for the next call. LimpeBanco is a separate teardown path that drops the entity tables,
 * and all callers share the one instance exposed by Instancia.
 */
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using SQLite;
using CydaTro.ScriptsBD.Android;
using CydaTro.ScriptsBD.IOS;
using FenraVex.BancoDeDados.ScriptsBD;
using CydaTro.BancoDeDados.ScriptsBD;

namespace CydaTro.BancoDeDados
{
    public class EstruturaDB
    {
        /// <summary>
        /// Backing field for the shared instance; it stays null until Instancia is read for the
        /// first time.
        /// </summary>
        private static EstruturaDB _Intancia;

        /// <summary>
        /// Lazily creates one EstruturaDB on first access and returns that same object on every
        /// later read. The class holds no other fields, so the instance carries no schema state of
        /// its own; everything it needs comes from UtilAmbiente and ServicoDeAmbiente at call time.
        /// </summary>
        public static EstruturaDB Instancia
        {
            get
            {
                if (_Intancia == null)
                {
                    _Intancia = new EstruturaDB();
                }
                return _Intancia;
            }
        }

        /// <summary>
        /// Entry point for preparing the database after install or update, and it does real work
        /// once per build number. When ConverteuBD reports the build done, the method returns
        /// without opening a connection. Otherwise it runs a fixed order: version scripts, tables,
        /// one extra script, then the mark.
        /// </summary>
        public void CrieBanco()
        {
            // ConverteuBD receives only the build number, so two builds that share a version name
            // are still checked and converted separately.
            bool jaConverteuBanco = ServicoDeAmbiente.ObtenhaServico().ConverteuBD(UtilAmbiente.NumeroCompilacao);
            // A true result ends the method here, so repeated start-ups of an already converted
            // build skip every step below.
            if (jaConverteuBanco == false)
            {
                // Runs before any CreateTable call, so each version script works on the tables and
                // columns left by the earlier build. If no Ambiente record is returned, or the
                // platform is neither Android nor iOS, this step does nothing and only the table
                // pass follows.
                Converta(UtilAmbiente.NumeroCompilacao);
                // One connection serves every CreateTable call in both groups and the trailing
                // script call, and the using block disposes it before the build is marked.
                using (AppDb conn = new AppDb())
                {
                    #region Tabelas de cadastros básicos
                    // sqlite-net's CreateTable<T> creates the table mapped from T when it is
                    // missing and adds columns that T declares but the existing table lacks. That
                    // is why this list runs on every conversion: it is how new model fields reach
                    // older databases. A type taken out of the list keeps its existing table; it
                    // is simply no longer ensured.
                    conn.CreateTable<Ambiente>();
                    conn.CreateTable<Usuario>();
                    conn.CreateTable<MenuVelnevia>();
                    conn.CreateTable<Tarefa>();
                    conn.CreateTable<FiltroTarefas>();
                    conn.CreateTable<AnexoTarefa>();
                    conn.CreateTable<Checklist>();
                    conn.CreateTable<PerguntaDoChecklist>();
                    conn.CreateTable<Pergunta>();
                    conn.CreateTable<Resposta>();
                    conn.CreateTable<Gps>();
                    conn.CreateTable<Cliente>();
                    conn.CreateTable<ContatoCliente>();
                    conn.CreateTable<TipoDespesa>();
                    conn.CreateTable<Despesa>();
                    conn.CreateTable<AnexoDespesa>();
                    conn.CreateTable<Grupo>();
                    conn.CreateTable<UsuarioGrupo>();
                    conn.CreateTable<CargaHoraria>();
                    conn.CreateTable<Excessao>();
                    conn.CreateTable<ConfiguracaoGeral>();
                    conn.CreateTable<MensagemPrivada>();
                    conn.CreateTable<MensagemGrupo>();
                    conn.CreateTable<StatusMsgGrp>();
                    conn.CreateTable<AnotacaoCliente>();
                    conn.CreateTable<TipoTarefa>();
                    conn.CreateTable<ItemResposta>();
                    conn.CreateTable<GrupoDeCliente>();
                    conn.CreateTable<ObgTipoTarefa>();
                    conn.CreateTable<RegistroEmailTarefa>();
                    conn.CreateTable<AnexoCliente>();
                    conn.CreateTable<Tag>();
                    conn.CreateTable<AssociacaoTagTarefa>();
                    conn.CreateTable<Segmento>();
                    conn.CreateTable<AuditoriaApp>();
                    conn.CreateTable<AuditoriaRastreio>();
                    // The Objetos. prefix resolves against the enclosing CydaTro namespace and
                    // pins OperacaoEmLote here, and NotificacaoMobile and Lembrete below, to
                    // CydaTro.Objetos.
                    conn.CreateTable<Objetos.OperacaoEmLote>();
                    conn.CreateTable<AlteracaoPendente>();
                    conn.CreateTable<ExplicacaoApp>();
                    conn.CreateTable<HistoricoTarefa>();
                    conn.CreateTable<Objetos.NotificacaoMobile>();
                    conn.CreateTable<Objetos.Lembrete>();
                    #endregion

                    #region Novo módulo de produtos V2
                    // The second group covers the Produto, Equipamento, Servicos and Fatura
                    // related types. It shares the connection above, and a type added to it also
                    // needs a matching DropTable in LimpeBanco for that method to remove it.
                    conn.CreateTable<Produto>();
                    conn.CreateTable<ProdutoEspecificacao>();
                    conn.CreateTable<ProdutoAnexo>();
                    conn.CreateTable<ProdutoCategoria>();
                    conn.CreateTable<ProdutoTemplate>();
                    conn.CreateTable<ProdutoItemTemplate>();
                    conn.CreateTable<ProdutoCustoAdicional>();
                    conn.CreateTable<ProdutoEtapaOrcamento>();
                    conn.CreateTable<ProdutoAssociadoOrcamento>();
                    conn.CreateTable<ProdutoAssociadoCA>();
                    conn.CreateTable<ProdutoOrcamentoContato>();
                    conn.CreateTable<ProdutoOrcamentoAlteracao>();
                    conn.CreateTable<ProdutoOrcamento>();
                    conn.CreateTable<Equipamento>();
                    conn.CreateTable<EquipamentoAnexo>();
                    conn.CreateTable<EquipamentoCategoria>();
                    conn.CreateTable<EquipamentoEspecificacao>();
                    conn.CreateTable<EquipamentoTarefa>();
                    conn.CreateTable<EquipamentoMovimentacao>();
                    conn.CreateTable<MotivoPausaTarefa>();
                    conn.CreateTable<PauseTarefa>();
                    conn.CreateTable<EquipamentoRollBackMov>();
                    conn.CreateTable<ResumoTarefasAppGestor>();
                    conn.CreateTable<ContextoFoto>();
                    // Full qualification is needed because, inside CydaTro.BancoDeDados, a bare
                    // Servicos would name the CydaTro.Servicos namespace rather than the entity
                    // class.
                    conn.CreateTable<CydaTro.Objetos.Servicos>();
                    conn.CreateTable<ServicoAssociadoOrcamento>();
                    conn.CreateTable<ProdutoAssociadoTarefa>();
                    conn.CreateTable<ServicoAssociadoTarefa>();
                    conn.CreateTable<CustoAdicionalAssociadoTarefa>();
                    conn.CreateTable<CustoAdicionalAssociadoFatura>();
                    conn.CreateTable<ProdutoAssociadoFatura>();
                    conn.CreateTable<ServicoAssociadoFatura>();
                    conn.CreateTable<FaturaObjeto>();
                    conn.CreateTable<FormaPagamento>();
                    conn.CreateTable<Pagamento>();
                    conn.CreateTable<FormaPagamentoAssociadoFatura>();
                    conn.CreateTable<AnexoFatura>();
                    conn.CreateTable<MotivoAusencia>();
                    conn.CreateTable<AusenciaTarefa>();
                    conn.CreateTable<AnexoAusenciaTarefa>();
                    conn.CreateTable<CategoriaFinanceiraTarefa>();
                    // Runs only after every table in both groups exists, on every conversion,
                    // whatever the platform or stored version. On Android, an upgrade that passes
                    // build 595 has already run this same script once inside
                    // ConvertaAmbienteAndroid, before the tables were ensured.
                    FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_40.Converta();
                    #endregion
                }
                // Reached only when Converta, every CreateTable call and the script above finished
                // without throwing. From then on, CrieBanco pairs this mark with the ConverteuBD
                // check on the same build number and returns early.
                MarqueVersaoComoConvertida();
            }
        }

        /// <summary>
        /// Drops the entity tables through one connection, following the same group order as
        /// CrieBanco. It calls no version script and no ServicoDeAmbiente method, so it writes
        /// nothing about the build or its conversion mark.
        /// </summary>
        public void LimpeBanco()
        {
            using (AppDb conn = new AppDb())
            {
                #region Tabelas de cadastros básicos
                conn.DropTable<Ambiente>();
                conn.DropTable<Usuario>();
                conn.DropTable<MenuVelnevia>();
                conn.DropTable<Tarefa>();
                conn.DropTable<FiltroTarefas>();
                conn.DropTable<AnexoTarefa>();
                conn.DropTable<Checklist>();
                conn.DropTable<PerguntaDoChecklist>();
                conn.DropTable<Pergunta>();
                conn.DropTable<Resposta>();
                conn.DropTable<Gps>();
                conn.DropTable<Cliente>();
                conn.DropTable<ContatoCliente>();
                conn.DropTable<TipoDespesa>();
                conn.DropTable<Despesa>();
                conn.DropTable<AnexoDespesa>();
                conn.DropTable<Grupo>();
                conn.DropTable<UsuarioGrupo>();
                conn.DropTable<CargaHoraria>();
                conn.DropTable<Excessao>();
                conn.DropTable<ConfiguracaoGeral>();
                conn.DropTable<MensagemPrivada>();
                conn.DropTable<MensagemGrupo>();
                conn.DropTable<StatusMsgGrp>();
                conn.DropTable<AnotacaoCliente>();
                conn.DropTable<TipoTarefa>();
                conn.DropTable<ItemResposta>();
                conn.DropTable<GrupoDeCliente>();
                conn.DropTable<ObgTipoTarefa>();
                conn.DropTable<RegistroEmailTarefa>();
                conn.DropTable<AnexoCliente>();
                conn.DropTable<Tag>();
                conn.DropTable<AssociacaoTagTarefa>();
                conn.DropTable<Segmento>();
                conn.DropTable<AuditoriaApp>();
                conn.DropTable<AuditoriaRastreio>();
                conn.DropTable<Objetos.OperacaoEmLote>();
                conn.DropTable<AlteracaoPendente>();
                conn.DropTable<ExplicacaoApp>();
                conn.DropTable<HistoricoTarefa>();
                conn.DropTable<Objetos.NotificacaoMobile>();
                conn.DropTable<Objetos.Lembrete>();
                #endregion

                #region Novo módulo de produtos V2
                // Same product-module types as CrieBanco's second group, in the same order, with
                // one extra entry at the end.
                conn.DropTable<Produto>();
                conn.DropTable<ProdutoEspecificacao>();
                conn.DropTable<ProdutoAnexo>();
                conn.DropTable<ProdutoCategoria>();
                conn.DropTable<ProdutoTemplate>();
                conn.DropTable<ProdutoItemTemplate>();
                conn.DropTable<ProdutoCustoAdicional>();
                conn.DropTable<ProdutoEtapaOrcamento>();
                conn.DropTable<ProdutoAssociadoOrcamento>();
                conn.DropTable<ProdutoAssociadoCA>();
                conn.DropTable<ProdutoOrcamentoContato>();
                conn.DropTable<ProdutoOrcamentoAlteracao>();
                conn.DropTable<ProdutoOrcamento>();
                conn.DropTable<Equipamento>();
                conn.DropTable<EquipamentoAnexo>();
                conn.DropTable<EquipamentoCategoria>();
                conn.DropTable<EquipamentoEspecificacao>();
                conn.DropTable<EquipamentoTarefa>();
                conn.DropTable<EquipamentoMovimentacao>();
                conn.DropTable<MotivoPausaTarefa>();
                conn.DropTable<PauseTarefa>();
                conn.DropTable<EquipamentoRollBackMov>();
                conn.DropTable<ResumoTarefasAppGestor>();
                conn.DropTable<ContextoFoto>();
                conn.DropTable<CydaTro.Objetos.Servicos>();
                conn.DropTable<ServicoAssociadoOrcamento>();
                conn.DropTable<ProdutoAssociadoTarefa>();
                conn.DropTable<ServicoAssociadoTarefa>();
                conn.DropTable<CustoAdicionalAssociadoTarefa>();
                conn.DropTable<CustoAdicionalAssociadoFatura>();
                conn.DropTable<ProdutoAssociadoFatura>();
                conn.DropTable<ServicoAssociadoFatura>();
                conn.DropTable<FaturaObjeto>();
                conn.DropTable<FormaPagamento>();
                conn.DropTable<Pagamento>();
                conn.DropTable<FormaPagamentoAssociadoFatura>();
                conn.DropTable<AnexoFatura>();
                conn.DropTable<MotivoAusencia>();
                conn.DropTable<AusenciaTarefa>();
                conn.DropTable<AnexoAusenciaTarefa>();
                conn.DropTable<CategoriaFinanceiraTarefa>();
                // RespostaRegistro is dropped here although CrieBanco's lists do not include it,
                // so this method's list is the larger of the two.
                conn.DropTable<RespostaRegistro>();
                #endregion
            }
        }

        /// <summary>
        /// Records the current build number together with UtilAmbiente.NomeVersao and the moment
        /// given by UtilData.Now(). CrieBanco calls it only as its final step, after the scripts
        /// and the table pass.
        /// </summary>
        private void MarqueVersaoComoConvertida()
        {
            ServicoDeAmbiente.ObtenhaServico().MarqueVersaoComoConvertida(UtilAmbiente.NumeroCompilacao, UtilAmbiente.NomeVersao, UtilData.Now());
        }

        /// <summary>
        /// Being public, it can also be called on its own to replay the upgrade scripts without the
        /// table pass. NumeroVersaoAtual is the inclusive upper bound of the build numbers
        /// replayed. A SistemaOperacional value other than Android or iOS leaves the database
        /// untouched.
        /// </summary>
        public void Converta(int NumeroVersaoAtual)
        {
            // Each platform keeps its own mapping from build number to script because the same
            // script is bound to different numbers. For example, ScriptsBD.Versao_9_16 runs at
            // build 134 on iOS and at 358 on Android.
            if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
            {
                ConvertaAmbienteAndroid(NumeroVersaoAtual);
            }
            else if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS)
            {
                ConvertaAmbienteIOS(NumeroVersaoAtual);
            }
        }
        /// <summary>
        /// Replays the iOS upgrade scripts for every build number after the stored one up to
        /// NumeroVersaoAtual, oldest first. It reads the starting point once from the Ambiente
        /// record and does not write any version back itself.
        /// </summary>
        private void ConvertaAmbienteIOS(int NumeroVersaoAtual)
        {
            // A null result means there is no Ambiente record, and the whole chain is skipped.
            // Otherwise NumeroVersaoBD plus one is the first build replayed.
            Ambiente amb = ServicoDeAmbiente.ObtenhaServico().ObtenhaAmbiente();
            if (amb != null)
            {
                // The counter starts one past the stored version, includes NumeroVersaoAtual and
                // steps by 1. Example: stored 584 and current 600 visit 585 to 600; only 588, 596
                // and 600 match, running Versao_11_00_29, _30 and _31 in that order. Equal values
                // skip the loop entirely. Because the counter grows by whole steps, the equality
                // tests below match only when the starting value is itself whole.
                for (double i = amb.NumeroVersaoBD + 1; i <= NumeroVersaoAtual; i++)
                {
                    // In this else-if chain, each build number selects at most one branch, and a
                    // build with no branch passes with no work. A branch may run several scripts,
                    // and it runs them in the written order.
                    if (i == 25)
                    {
                        Versao20_Comp25.Converta();
                    }
                    else if (i == 28)
                    {
                        Versao20_Comp28.Converta();
                    }
                    else if (i == 29)
                    {
                        Versao20_Comp29.Converta();
                    }
                    else if (i == 31)
                    {
                        Versao20_Comp31.Converta();
                    }
                    else if (i == 31)
                    {
                        Versao20_Comp31.Converta();
                    }
                    else if (i == 38)
                    {
                        Versao20_Comp38.Converta();
                    }
                    else if (i == 39)
                    {
                        Versao20_Comp39.Converta();
                    }
                    else if (i == 40)
                    {
                        Versao20_Comp40.Converta();
                    }
                    else if (i == 42)
                    {
                        Versao20_Comp42.Converta();
                    }
                    else if (i == 51)
                    {
                        Versao20_Comp51.Converta();
                    }
                    else if (i == 55)
                    {
                        Versao20_Comp55.Converta();
                    }
                    else if (i == 56)
                    {
                        Versao20_Comp56.Converta();
                    }
                    else if (i == 57)
                    {
                        Versao20_Comp57.Converta();
                    }
                    else if (i == 58)
                    {
                        Versao20_Comp58.Converta();
                    }
                    else if (i == 59)
                    {
                        Versao20_Comp59.Converta();
                    }
                    else if (i == 60)
                    {
                        Versao20_Comp60.Converta();
                    }
                    else if (i == 61)
                    {
                        Versao20_Comp61.Converta();
                    }
                    else if (i == 62)
                    {
                        Versao20_Comp62.Converta();
                    }
                    else if (i == 63)
                    {
                        Versao20_Comp63.Converta();
                    }
                    else if (i == 67)
                    {
                        Versao20_Comp67.Converta();
                    }
                    else if (i == 69)
                    {
                        Versao20_Comp69.Converta();
                    }
                    else if (i == 91)
                    {
                        // Versao98 exists in both the IOS and Android script namespaces, so the
                        // name is qualified; this chain uses the IOS one, at build 91.
                        CydaTro.ScriptsBD.IOS.Versao98.Converta();
                    }
                    else if (i == 97)
                    {
                        // Inside namespace CydaTro.BancoDeDados, the ScriptsBD prefix binds to the
                        // nested CydaTro.BancoDeDados.ScriptsBD namespace. The classes named this
                        // way are the same ones the Android chain calls, at different build
                        // numbers.
                        ScriptsBD.Versao911.Converta();
                    }
                    else if (i == 99)
                    {
                        ScriptsBD.Versao9910.Converta();
                    }
                    else if (i == 101)
                    {
                        Versao910.Converta();
                    }
                    else if (i == 105)
                    {
                        ScriptsBD.Versao9122.Converta();
                    }
                    else if (i == 106)
                    {
                        Versao_9_12_3.Converta();
                    }
                    else if (i == 107)
                    {
                        // Here the iOS chain names the Android namespace's Versao_9_12_4
                        // explicitly; the Android chain calls the same class at build 315.
                        CydaTro.ScriptsBD.Android.Versao_9_12_4.Converta();
                    }
                    else if (i == 108)
                    {
                        ScriptsBD.Versao_9_12_5.Converta();
                    }
                    else if (i == 109)
                    {
                        ScriptsBD.Versao_9_12_6.Converta();
                    }
                    else if (i == 111)
                    {
                        ScriptsBD.Versao_9_12_9.Converta();
                    }
                    else if (i == 112)
                    {
                        ScriptsBD.Versao_9_14.Converta();
                    }
                    else if (i == 114)
                    {
                        ScriptsBD.Versao_9_14_2.Converta();
                    }
                    else if (i == 116)
                    {
                        ScriptsBD.Versao_9_14_4.Converta();
                    }
                    else if (i == 134)
                    {
                        ScriptsBD.Versao_9_16.Converta();
                    }
                    else if (i == 144)
                    {
                        ScriptsBD.Versao_9_16_2.Converta();
                    }
                    else if (i == 146)
                    {
                        ScriptsBD.Versao_9_17_0.Converta();
                    }
                    else if (i == 149)
                    {
                        ScriptsBD.Versao_9_17_11.Converta();
                    }
                    else if (i == 150)
                    {
                        ScriptsBD.Versao_9_17_14.Converta();
                    }
                    else if (i == 153)
                    {
                        // Build 153 runs three scripts in sequence. The Android chain spreads the
                        // same three over builds 398, 400 and 401, so both platforms apply them in
                        // the same relative order.
                        ScriptsBD.Versao_9_20_04.Converta();
                        ScriptsBD.Versao_9_20_06.Converta();
                        ScriptsBD.Versao_9_20_07.Converta();
                    }
                    else if (i == 155)
                    {
                        ScriptsBD.Versao_9_21_02.Converta();
                    }
                    else if (i == 156)
                    {
                        ScriptsBD.Versao_9_20_08_ValoresNaTarefa.Converta();
                    }
                    else if (i == 158)
                    {
                        ScriptsBD.Versao_9_21_04.Converta();
                    }
                    else if (i == 161)
                    {
                        ScriptsBD.Versao_9_22_07.Converta();
                    }
                    else if (i == 164)
                    {
                        ScriptsBD.Versao_9_22_16.Converta();
                    }
                    else if (i == 162)
                    {
                        ScriptsBD.Versao_9_22_10.Converta();
                    }
                    else if (i == 435)
                    {
                        ScriptsBD.Versao_9_22_17.Converta();
                    }
                    else if (i == 450)
                    {
                        ScriptsBD.Versao_10_02_03.Converta();
                    }
                    else if (i == 471)
                    {
                        ScriptsBD.Versao_10_02_30.Converta();
                    }
                    else if (i == 476)
                    {
                        ScriptsBD.Versao_10_02_37.Converta();
                    }
                    else if (i == 477)
                    {
                        ScriptsBD.Versao_10_02_38.Converta();
                    }
                    else if (i == 486)
                    {
                        ScriptsBD.Versao_10_03_47.Converta();
                    }
                    else if (i == 488)
                    {
                        ScriptsBD.Versao_10_03_49.Converta();
                    }
                    else if (i == 502)
                    {
                        ScriptsBD.Versao_10_03_54.Converta();
                    }
                    else if (i == 526)
                    {
                        // Both scripts run at build 526 here, whereas Android runs Versao_10_03_74
                        // at 521 and Versao_10_03_80 at 523.
                        ScriptsBD.Versao_10_03_74.Converta();
                        ScriptsBD.Versao_10_03_80.Converta();
                    }
                    else if (i == 528)
                    {
                        ScriptsBD.Versao_10_03_83.Converta();
                    }
                    else if (i == 558)
                    {
                        ScriptsBD.Versao_11_00_18.Converta();
                    }
                    else if (i == 569)
                    {
                        // Build 569 runs Versao_11_00_19 and then Versao_11_00_20; the Android
                        // chain ties the same pair to build 557.
                        ScriptsBD.Versao_11_00_19.Converta();
                        ScriptsBD.Versao_11_00_20.Converta();
                    }
                    else if (i == 584)
                    {
                        // Versao_11_00_25 and Versao_11_00_26 both run at build 584, in that
                        // order; Android binds the same pair to 568.
                        ScriptsBD.Versao_11_00_25.Converta();
                        ScriptsBD.Versao_11_00_26.Converta();
                    }
                    else if (i == 584)
                    {
                        ScriptsBD.Versao_11_00_26.Converta();
                    }
                    else if (i == 588)
                    {
                        // Scripts from here on come from the shared FenraVex script namespace and
                        // not from CydaTro.ScriptsBD.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_29.Converta();
                    }
                    else if (i == 596)
                    {
                        // Builds 596, 600, 603, 605 and 606 each map to one FenraVex script, and
                        // the builds between them, such as 597 to 599, run nothing on iOS.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_30.Converta();
                    }
                    else if (i == 600)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_31.Converta();
                    }
                    else if (i == 603)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_33.Converta();
                    }
                    else if (i == 605)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_35.Converta();
                    }
                    else if (i == 606)
                    {
                        // Build 606 is the last entry on this chain. For a higher
                        // NumeroVersaoAtual the remaining counter values run nothing, and only
                        // CrieBanco's table pass and its Versao_11_00_40 call follow.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_37.Converta();
                    }
                }
            }
        }
        /// <summary>
        /// Android counterpart of ConvertaAmbienteIOS, with its own build-number mapping. The null
        /// check, the loop bounds and the one-branch-per-build rule are the same, and this method
        /// also writes no version back.
        /// </summary>
        private void ConvertaAmbienteAndroid(int NumeroVersaoAtual)
        {
            // As on iOS, when no Ambiente record is returned, no scripts run.
            Ambiente amb = ServicoDeAmbiente.ObtenhaServico().ObtenhaAmbiente();
            if (amb != null)
            {
                // Example: stored 570 and current 592 visit 571 to 592. They run, in order,
                // Versao_11_00_29 at 574, _30 at 576, _31 at 582, _33 at 584, _35 at 588, _36 at
                // 591 and _37 at 592.
                for (double i = amb.NumeroVersaoBD + 1; i <= NumeroVersaoAtual; i++)
                {
                    // The earliest Android entries call the unqualified VersaoNN classes brought
                    // in by the using directives. A database stored below build 96 replays them
                    // all from here.
                    if (i == 97)
                    {
                        Versao80.Converta();
                    }
                    else if (i == 98)
                    {
                        Versao801.Converta();
                    }
                    else if (i == 102)
                    {
                        Versao81.Converta();
                    }
                    else if (i == 111)
                    {
                        Versao819.Converta();
                    }
                    else if (i == 115)
                    {
                        Versao82.Converta();
                    }
                    else if (i == 119)
                    {
                        Versao824.Converta();
                    }
                    else if (i == 122)
                    {
                        Versao827.Converta();
                    }
                    else if (i == 123)
                    {
                        Versao828.Converta();
                    }
                    else if (i == 134)
                    {
                        Versao83.Converta();
                    }
                    else if (i == 149)
                    {
                        Versao85.Converta();
                    }
                    else if (i == 153)
                    {
                        Versao854.Converta();
                    }
                    else if (i == 157)
                    {
                        Versao86.Converta();
                    }
                    else if (i == 167)
                    {
                        Versao869.Converta();
                    }
                    else if (i == 186)
                    {
                        Versao87.Converta();
                    }
                    else if (i == 191)
                    {
                        Versao88.Converta();
                    }
                    else if (i == 193)
                    {
                        Versao89.Converta();
                    }
                    else if (i == 199)
                    {
                        Versao892.Converta();
                    }
                    else if (i == 202)
                    {
                        Versao895.Converta();
                    }
                    else if (i == 203)
                    {
                        Versao896.Converta();
                    }
                    else if (i == 204)
                    {
                        Versao897.Converta();
                    }
                    else if (i == 205)
                    {
                        Versao898.Converta();
                    }
                    else if (i == 206)
                    {
                        Versao899.Converta();
                    }
                    else if (i == 210)
                    {
                        Versao8914.Converta();
                    }
                    else if (i == 211)
                    {
                        Versao8915.Converta();
                    }
                    else if (i == 213)
                    {
                        Versao810.Converta();
                    }
                    else if (i == 215)
                    {
                        Versao90.Converta();
                    }
                    else if (i == 217)
                    {
                        Versao902.Converta();
                    }
                    else if (i == 220)
                    {
                        Versao91.Converta();
                    }
                    else if (i == 222)
                    {
                        Versao92.Converta();
                    }
                    else if (i == 222)
                    {
                        Versao92.Converta();
                    }
                    else if (i == 232)
                    {
                        Versao93.Converta();
                    }
                    else if (i == 236)
                    {
                        Versao934.Converta();
                    }
                    else if (i == 243)
                    {
                        Versao946.Converta();
                    }
                    else if (i == 272)
                    {
                        // Qualified for the same reason as on iOS: Versao98 exists in both script
                        // namespaces, and this chain uses the Android one at build 272.
                        CydaTro.ScriptsBD.Android.Versao98.Converta();
                    }
                    else if (i == 284)
                    {
                        ScriptsBD.Versao911.Converta();
                    }
                    else if (i == 289)
                    {
                        ScriptsBD.Versao9910.Converta();
                    }
                    else if (i == 295)
                    {
                        Versao910.Converta();
                    }
                    else if (i == 310)
                    {
                        ScriptsBD.Versao9122.Converta();
                    }
                    else if (i == 313)
                    {
                        Versao_9_12_3.Converta();
                    }
                    else if (i == 315)
                    {
                        CydaTro.ScriptsBD.Android.Versao_9_12_4.Converta();
                    }
                    else if (i == 321)
                    {
                        ScriptsBD.Versao_9_12_5.Converta();
                    }
                    else if (i == 323)
                    {
                        ScriptsBD.Versao_9_12_6.Converta();
                    }
                    else if (i == 329)
                    {
                        ScriptsBD.Versao_9_12_9.Converta();
                    }
                    else if (i == 331)
                    {
                        ScriptsBD.Versao_9_14.Converta();
                    }
                    else if (i == 333)
                    {
                        ScriptsBD.Versao_9_14_2.Converta();
                    }
                    else if (i == 335)
                    {
                        ScriptsBD.Versao_9_14_4.Converta();
                    }
                    else if (i == 358)
                    {
                        ScriptsBD.Versao_9_16.Converta();
                    }
                    else if (i == 372)
                    {
                        ScriptsBD.Versao_9_16_2.Converta();
                    }
                    else if (i == 373)
                    {
                        ScriptsBD.Versao_9_17_0.Converta();
                    }
                    else if (i == 385)
                    {
                        ScriptsBD.Versao_9_17_11.Converta();
                    }
                    else if (i == 386)
                    {
                        ScriptsBD.Versao_9_17_14.Converta();
                    }
                    else if (i == 398)
                    {
                        // Here the three Versao_9_20 scripts each have their own build number,
                        // unlike iOS, where build 153 runs all three together.
                        ScriptsBD.Versao_9_20_04.Converta();
                    }
                    else if (i == 400)
                    {
                        ScriptsBD.Versao_9_20_06.Converta();
                    }
                    else if (i == 401)
                    {
                        ScriptsBD.Versao_9_20_07.Converta();
                    }
                    else if (i == 404)
                    {
                        ScriptsBD.Versao_9_21_02.Converta();
                    }
                    else if (i == 405)
                    {
                        ScriptsBD.Versao_9_20_08_ValoresNaTarefa.Converta();
                    }
                    else if (i == 409)
                    {
                        ScriptsBD.Versao_9_21_04.Converta();
                    }
                    else if (i == 415)
                    {
                        ScriptsBD.Versao_9_22_07.Converta();
                    }
                    else if (i == 426)
                    {
                        ScriptsBD.Versao_9_22_16.Converta();
                    }
                    else if (i == 420)
                    {
                        ScriptsBD.Versao_9_22_10.Converta();
                    }
                    else if (i == 435)
                    {
                        ScriptsBD.Versao_9_22_17.Converta();
                    }
                    else if (i == 450)
                    {
                        ScriptsBD.Versao_10_02_03.Converta();
                    }
                    else if (i == 471)
                    {
                        ScriptsBD.Versao_10_02_30.Converta();
                    }
                    else if (i == 476)
                    {
                        ScriptsBD.Versao_10_02_37.Converta();
                    }
                    else if (i == 477)
                    {
                        ScriptsBD.Versao_10_02_38.Converta();
                    }
                    else if (i == 486)
                    {
                        ScriptsBD.Versao_10_03_47.Converta();
                    }
                    else if (i == 488)
                    {
                        ScriptsBD.Versao_10_03_49.Converta();
                    }
                    else if (i == 504)
                    {
                        ScriptsBD.Versao_10_03_54.Converta();
                    }
                    else if (i == 521)
                    {
                        // Versao_10_03_74 and Versao_10_03_80 are split over builds 521 and 523
                        // here; iOS runs both at 526.
                        ScriptsBD.Versao_10_03_74.Converta();
                    }
                    else if (i == 523)
                    {
                        ScriptsBD.Versao_10_03_80.Converta();
                    }
                    else if (i == 527)
                    {
                        ScriptsBD.Versao_10_03_83.Converta();
                    }
                    else if (i == 554)
                    {
                        ScriptsBD.Versao_11_00_18.Converta();
                    }
                    else if (i == 557)
                    {
                        ScriptsBD.Versao_11_00_19.Converta();
                        ScriptsBD.Versao_11_00_20.Converta();
                    }
                    else if (i == 568)
                    {
                        ScriptsBD.Versao_11_00_25.Converta();
                        ScriptsBD.Versao_11_00_26.Converta();
                    }
                    else if (i == 568)
                    {
                        ScriptsBD.Versao_11_00_26.Converta();
                    }
                    else if (i == 574)
                    {
                        // From build 574, the scripts come from the FenraVex namespace; these are
                        // the same classes the iOS chain reaches from build 588.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_29.Converta();
                    }
                    else if (i == 576)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_30.Converta();
                    }
                    else if (i == 582)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_31.Converta();
                    }
                    else if (i == 584)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_33.Converta();
                    }
                    else if (i == 584)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_33.Converta();
                    }
                    else if (i == 588)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_35.Converta();
                    }
                    else if (i == 591)
                    {
                        // Versao_11_00_36 is bound only in this chain; no iOS build number runs
                        // it.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_36.Converta();
                    }
                    else if (i == 592)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_37.Converta();
                    }
                    else if (i == 595)
                    {
                        // The last Android entry. It runs inside Converta, before CrieBanco's
                        // CreateTable pass, so it sees the schema as the earlier build left it.
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_40.Converta();
                    }
                    else if (i == 595)
                    {
                        FenraVex.BancoDeDados.ScriptsBD.Versao_11_00_40.Converta();
                    }
                }
            }
        }
    }
}
