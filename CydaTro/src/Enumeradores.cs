/// <summary>
/// Groups the program's numeric code sets as enums nested in one class, so each is reached as
/// Enumeradores.Name, and adds one extension method in the static class below that turns a
/// TipoResposta into its int code. Most enums give their first member an explicit value and let the
/// compiler number the rest by adding one, while some jump ahead with further explicit values and
/// leave codes with no name. Two enums take their values from another enum here: CampoTarefa from
/// ColunasTbTarefa and TipoCampoRelatorio from TipoResposta, so their codes move whenever those
/// sources are renumbered. A member without an explicit value counts on from the one before it, so
/// inserting a member in the middle shifts every later code, while appending at the end keeps
/// existing codes.
/// </summary>
public class Enumeradores
{
    /// <summary>
    /// The constructor sets nothing and the class has no fields, so an instance carries no state;
    /// the nested enums are reached through the class name with or without an instance.
    /// </summary>
    public Enumeradores()
    {
    }

    /// <summary>
    /// Numbering starts at 1, so CarregandoViaUsb is 2, CarregandoViaCaboForca 3,
    /// CarregandoViaWireless 4 and Outros 5; default(CarregadorApp) is 0, which matches no member,
    /// so an unset field of this type holds an unnamed value.
    /// </summary>
    public enum CarregadorApp { NaoEstaCarregando = 1, CarregandoViaUsb, CarregandoViaCaboForca, CarregandoViaWireless, Outros };
    public enum StatusUpDownload { Fazendo = 0, Feito, Erro };
    public enum FotoBy { None = 0, Tarefa, RespostaQuestionario };
    public enum StartServicoVelnevia { InicioServico = 1, NovaTarefa, SolPosicao, AltCargaHoraria, SolStatusGeral, AlteracaoConfig, AltTipoCheckin, LogOff };
    public enum ItemConfigGeral { UtilizaProviderGps = 1, NotificaMsgGrupo };
    public enum SO { Android = 1, IOS };
    public enum IndicadorCellView { Nenhum = 0, Go, Online, Info, Inconsistencia, Check, Download, Upload, Close, Sucesso, Erro, Normal };
    public enum Reload { Tarefa = 1, Questionario, Orcamento, Equipamento, AgendaGestor };
    public enum MenuSobreTarefa { Nenhum = 0, Sobre, Execucao, PalavrasChave, Sincronia };
    public enum AcaoAjudaTaskCheckinOut { ExplicaTarefaFinalizada = 0, ExplicaTarefaForaData, ValidaCheckInAuto, ValidaCheckinManual, ValidaCheckoutAuto, ValidaCheckoutManual };
    /// <summary>
    /// Menu has no explicit value, so Perfil is 0, and therefore the default, and Sobre is 8.
    /// </summary>
    public enum Menu { Perfil, Contatos, Grupos, Clientes, Tarefas, Despesas, Notificacoes, Gps, Sobre };
    /// <summary>
    /// SubMenu runs without gaps from AbrirTarefaLocal = 1 to AnexoCliente = 25, so a member
    /// appended at the end takes 26.
    /// </summary>
    public enum SubMenu { AbrirTarefaLocal = 1, DetalhesTarefa, DetalhesTarefaChk, AssinaturaTarefa, FotoTarefa, EscolhaCliente, EscolhaCheckList, TelaFinalizacao, EscolhaTipoDespesa, CadastroDespesa, EdicaoDeDespesa, TelaDeChatPrivado, TelaDeChatGrupo, DetalhesCliente, EstatisticasCliente, AnotacaoCliente, NovaTarefaCliente, EdicaoCliente, NovaAnotacaoCliente, EdicaoAnotacaoCliente, DetalhesTarefaDetalhesChk, DetalhesTarefaKm, DetalhesTarefaPendencias, DetalhesTarefaAnexos, AnexoCliente };
    public enum ProvedorInternetApp { Wifi = 1, DadosMoveis, Nenhum, Desconhecido };
    /// <summary>
    /// Values climb by one from None = 0 to ReloadQuestionarios = 42 and then jump.
    /// ServicoOrcamento is 48 (through PermiteCpfCnpjDuplicado = 52), TarefaFoto is 56 (through
    /// PausaTarefa = 58), and ConfiguracaoGeralTarefa is 63, which makes CategoriaFinanceira 64.
    /// Codes 43 to 47, 53 to 55 and 59 to 62 have no name, so casting one of them gives a value for
    /// which Enum.IsDefined returns false and ToString returns the digits.
    /// </summary>
    public enum Alteracao { None = 0, Usuarios = 1, Grupos, UsuariosGrupo, Tarefas, CargaHoraria, PerguntaCheckList, Cliente, CheckList, CheckListTarefa, TipoDespesa, ReloadListaDeClientes, AnotacaoCliente, TipoTarefa, Equipe, VisibilidadeChat, NovaVersaoApp, GrupoDeCliente, Pergunta, Tag, Segmento, TarefaForaCargaHoraria, SolicitacaoGps, ObrigacaoTipoDeTarefa, InterseccaoHorarioTarefa, SolicitacaoDB3App, Painel, RelatorioCustomizado, Produto, Equipamento, Orcamento, CustoAdicionalProduto, TemplateProduto, CategoriaProduto, CustomNotificacaoVelnevia, TemplateEquipamento, CategoriaEquipamento, EtapaDeFluxo, RegistroWebhook, StatusDaTarefa, MotivoPausaTarefa, ScriptSqlBdApp, ReloadQuestionarios, ServicoOrcamento = 48, TarefaCustos, Faturas, FormaPagamento, PermiteCpfCnpjDuplicado, TarefaFoto = 56, StatusTarefa, PausaTarefa, ConfiguracaoGeralTarefa = 63, CategoriaFinanceira};
    /// <summary>
    /// Implicit numbering takes Nome to 1 and PodeEnviarOSPeloApp to 50. PodeCompartilharOrcamento
    /// is then fixed at 56 and PodeFazerCheckInManualForaDoDiaAgendado at 58, so 51 to 55 and 57
    /// carry no name.
    /// </summary>
    public enum ColunasTbUsuario { Nenhuma = 0, Nome, Cargo, Foto, TipoCheckInCheckOut, TipoUsuario, PrecisaGps, TempoGps, AbrirTarefaLocal, PegarFotosGaleria, Logout, PontoBase, RaioCheckin, RaioCheckout, EditarTarefaCheckOut, UtilizaDeslocamento, IndisponivelParaExecutarTarefas, PodeAlterarPontoBase, PodeReagendarTarefa, PodeCriarCliente, VelneviaServiceAtivo, Contato, Email, Login, CodigoExterno, VelneviaBasic, ReloadSNS, PodePausarTarefa, PodeCriarClienteSemEndereco, PodeFazerCheckinComCheckoutManualPendente, PodeFazerCheckoutManualComPendencias, VisualizaContatoCliente, TiposDeTarefa, PodeEditarTarefa, PodeExcluirTarefa, PodeVisualizaValoresProdutosServicos, PodePreencherRelatorioSemCheckin, PodeCriarFatura, PodeEditarFatura, PodeVisualizarFatura, PodeExcluirFatura, PodeReceberPagamentoFatura, PodeCriarNotasFiscais, PodeEditarNotasFiscais, PodeVisualizarNotasFiscais, PodeExcluirNotasFiscais, PodeTransmitirNotasFiscais, PodeCancelarNotasFiscais, PodeEditarEnderecoCliente, PodeMovimentarEstoqueDaEmpresa, PodeEnviarOSPeloApp, PodeCompartilharOrcamento = 56, PodeFazerCheckInManualForaDoDiaAgendado = 58};
    /// <summary>
    /// ViaTarefa is 0 and so the default, while the member called None is 3; a zeroed value reads
    /// as ViaTarefa, not None.
    /// </summary>
    public enum ContextoNovoOrcamento { ViaTarefa = 0, ViaCliente, Avulso, None };
    public enum ContextoStartAmbienteAndroid { ViaApp = 1, ViaServico, ViaBoot, ApenasExecucao };
    public enum Fonte { AwesomeRegular = 1, AwesomeBold, ExoBold, ExoRegular };
    /// <summary>
    /// The members run contiguously from CodigoTarefa = 0 to CheckOutManual = 18, nineteen codes
    /// with no holes, so the highest code is one less than the member count.
    /// </summary>
    public enum DadosVetTarefa { CodigoTarefa = 0, CodigoDe, Latitude, Longitude, Endereco, Orientacao, Prioridade, Data, DataCheckIn, DataCheckOut, Relato, Visualizada, DataRecebimento, CodigoTarefaPai, CodigoCheckList, CodigoCliente, TipoTarefa, CheckInManual, CheckOutManual };
    public enum DadosVetUsuario { Codigo = 0, CodigoAdmin, Nome, Login, Senha, Cargo, ehAdmin };
    public enum DadosShowCliente { Contato = 1, Email, CNPJ, FalarCom, Segmento, Observacao };
    public enum DadosVetItemResposta { CodigoItem = 0, CodigoPergunta, Descricao, Ordem };
    public enum DadosVetCliente { Codigo = 0, Nome, Endereco, Latitude, Longitude, Telefone, Email, MeuCliente, CPFouCNPJ, CodigoSegmento, FalarCom, CargoFalarCom, Observacao };
    public enum DadosVetanexoTarefa { CodigoAnexo = 0, CodigoDono, CodigoTarefa, NomeAnexo, Extensao, Descricao, Data, Tipo, Rotacao, Url };
    public enum DadosVetMsgGrupo { CodMsgBanco = 0, CodigoInterno, CodigoDe, CodigoGrupo, Data, Msg, ehOff, UsersEnvio };
    public enum DadosVetGrupo { CodigoAlteracao = 0, CodigoGrupo, NomeGrupo, FotoGrupo, NovoUsuario };
    public enum DadosVetMsgPvtTxt { CodMsgBanco = 0, CodigoInternoOrigem, CodigoDe, DataMsg, Msg, CodigoPara, NomeDe, ehOff };
    public enum DadosVetQuestaoCheckList { CodigoCheckList = 0, CodigoPergunta, DescricaoPergunta, TipoReposta, Ordem, Obrigatorio, SubDescricaoPergunta, Periodicidade };
    public enum DadosVetCheckList { Codigo = 0, Descricao, Cabecalho, Rodape, VinculadoEquipamento, EquipamentoObrigatorio, EhPmoc };
    public enum DadosVetRespostaQuestionario { CodigoTarefa = 0, CodigoPergunta, CodigoChecklist, ItemId, DataResposta, Resposta, Observacao };
    public enum DadosToSync { Tarefas = 0, Despesas, Clientes, Orcamentos, Equipamentos, GPS, Produtos, Servicos };
    public enum AlarmesAndroid { Rastreio = 1, Auditoria, CargaHoraria, Sync, SessaoSignalR, SignalROff, NotificacoesPendentes }
    public enum DangerousPermissionAndroid { FineLocation = 1, CoarseLocation, Camera, ReadExternal, WriteExternal, PhoneState };
    public enum DadosVetObgTarefa { Codigo = 0, TipoTarefa, Valor, Observacao };
    public enum DadosVetCargaHoraria { Codigo = 0, Dia, Inicio, Fim, IniIntervalo, FimIntervalo };
    /// <summary>
    /// Each answer type has a fixed code, from Texto = 1 to Foto = 12. TipoCampoRelatorio and the
    /// Codigo extension below both read these codes, so renumbering here changes what they give.
    /// </summary>
    public enum TipoResposta { Texto = 1, Numero, Booleano, Monetario, Data, Itens, CpfouCnpj, Hora, ItensME, AreaDeTexto, Assinatura, Foto};
    /// <summary>
    /// This CargaHoraria enum shares its name with a member of Alteracao, but the two are separate
    /// types with unrelated codes: Inicio is 1 here, while Alteracao.CargaHoraria is 5.
    /// </summary>
    public enum CargaHoraria { Inicio = 1, InicioIntervalo, FimIntervalo, Fim, MeiaNoite };
    /// <summary>
    /// Conectado is 0, so an unset StatusInternet reads as Conectado; the last member, Regular, is
    /// 6.
    /// </summary>
    public enum StatusInternet { Conectado = 0, ApenasLocal, AguardandoLogin, SemInternet, Desconhecido, Ruim, Regular };
    public enum StatusApp { Desconhecido = 0, Aberto = 1, Pause, Fechado };
    public enum TipoApp { Desconhecido = 0, Movel, Web, Desktop };
    public enum SinalGSM { Desconhecido = 0, SemSinal, Pessimo, Ruim, Medio, Bom};
    public enum MenuDetalheTarefa { Info = 0, Pendencias, Anexos, Assinatura, Foto, Checklist, Km, Retorno };
    public enum MenuDireita { Novo = 0, Menu };
    public enum ResultadoUpdateHistorico { Ok = 1, TarefaExcluida, ErroConexao };
    /// <summary>
    /// The members run without gaps across the wrapped lines, from None = 0 to GedNovoPedidoPecas =
    /// 44; for example, LogoutByAdmin is 29 and ChatMensagemPrivada is 34.
    /// </summary>
    public enum NotificacaoMobile { None = 0, CheckinTarefa = 1, CheckoutTarefa, NovaTarefa, ExclusaoTarefa, Atraso,
                                        CheckoutManualPendente, CheckinManualPendente, Pendencias, TarefaOrientacaoAlterada, TarefaDataAlterada, TarefaPrioridadeAlterada,
                                        TarefaFinalizacaoAlterada, TarefaTipoDeTarefaAlterado, TarefaTipoDeCheckinAlterado, TarefaAnexoAlterado,
                                        TarefaTagAlterada, TarefaFotoAlterada, TarefaRelatoAlterado, TarefaAvisoHoraProxima, NovoTipoDeDespesa, FimDownloadListaDeClientes,
                                        FimDownloadTiposDeDespesa, FimDownloadTiposDeTarefa, FimDownloadQuestionarios, FimDownloadTarefas, FimDownloadDespesas, FimDownloadTags,
                                        LogoutUserExcluido, LogoutByAdmin, FimDownloadProdutos, FimDownloadEquipamentos, FimDownloadOrcamentos, CustomNotificacaoVelnevia, ChatMensagemPrivada,
                                        ChatMensagemGrupo, MudancaEtapaOrcamento, AlteracaoGeralOrcamento, ExclusaoOrcamento, NovoOrcamento, EquipamentoAtribuido, EquipamentoTarefa, TarefaEnviadaPorEmail
                                        , DespesaApagada, GedNovoPedidoPecas
    };
    /// <summary>
    /// TipoNotificacao numbers from NovaTarefa = 1 to TipoDeTarefaNaTarefa = 33. It is a different
    /// type from NotificacaoMobile, where NovaTarefa is 3.
    /// </summary>
    public enum TipoNotificacao { NovaTarefa = 1, ExclusaoTarefa, Checkin, Checkout, InicioCargaHoraria, InicioIntervaloCargaHoraria, FimIntervaloCargaHoraria, FimCargaHoraria,
                                        AlteracaoOrientacaoTarefa, AlteracaoDataTarefa, TarefaFinalizadaManual, PrioridadeAlterada, AlteracaoChecklist, NovoUsuarioAdd, NovoTipoDespesa,
                                        TipoDeDespesaAlterada, TipoDeDepesaExcluida, GrupoExcluido, GrupoAlterado, NovoUsuarioGrupo, UsuarioRemovidoGrupo, NovoGrupo, AprovacaoKmRodado,
                                        AlteracaoValorKmRodado, NovoAnexo, AnexoExcluido, TipoCheckin, TagTarefa, AlteracaoChecklistTarefa, AnotacaoCliente, RelatoTarefa,
                                        AlteracaoTipoCheckinTarefa, TipoDeTarefaNaTarefa
    };
    public enum ResultadoTask { Ok = 1, Cancelou };
    /// <summary>
    /// FiltroTarefasApp starts at Todas = 1 and ends at EmPausa = 6. FiltroShowTarefa on the next
    /// line starts at 0 and uses a different order, so Pendentes is 5 in the first and 0 in the
    /// second; converting between them has to go by name, not by cast.
    /// </summary>
    public enum FiltroTarefasApp { Todas = 1, EmExecucao, Finalizadas, NaoFinalizadas, Pendentes, EmPausa }
    public enum FiltroShowTarefa { Pendentes = 0, EmPausa, EmAberto, EmExecucao, Finalizadas };
    public enum DetalheCliente { Sobre = 0, Estatisticas, Anotacoes, NovaTarefa, Anexo };
    public enum AnexoPara { Tarefa = 1, Despesa, Cliente, VelneviaCS, Usuario, Produto, Equipamento, Desk, DeskTicket, DeskPaginaSol, RelatorioDesk, Temp, BdApp, LogIntegracao, AusenciaTarefa };
    public enum ContextoValidacaoPosicaoSafe { Rastreio = 1, SolicitacaoDePosicao };
    public enum AcaoValidacaoPosicao { SemAcao = 0, ProcessaGeral, ProcessaApenasTarefas };
    public enum RetornoValidacaoPosicao { VelocidadeEstranha = 1, ProximoDemais, Ok, SemPosicao, ExcessaoProcessamento };
    public enum Lembretes { NovaVersaoApp = 1, GpsInativo, CheckoutManualPendente, TarefaComPendencia, TarefaEmPausa };
    /// <summary>
    /// Numbered 0 to 40 with no gaps, from Nenhuma to CategoriaFinanceira. CampoTarefa copies many
    /// of these codes by cast; for example, Data is 2 and appears there as TarefaReagendada.
    /// Inserting a member here therefore renumbers CampoTarefa too. CampoTarefa's last member,
    /// JustificativaPausaTarefa, follows its CategoriaFinanceira = 40 and is 41, a code that this
    /// enum does not name.
    /// </summary>
    public enum ColunasTbTarefa { Nenhuma = 0, Orientacao, Data, Prioridade, Finalizacao, TipoTarefa, KmInformado, TipoCheckIn, AprovacaoKm, KmAdotado, Anexo, Tags, Coordenadas, Foto, Relato, RespostaQuestionario, RespostaQuestionarioExcluida, Cliente, Equipamento, CodigoExterno, CodigoCheckList, EnviarPesqSatisfacao, EmailCliente, TipoCheckOut, CodigoUsuarioDe, CodigoUsuarioPara, Endereco, TempoDeDuracaoDaTarefa, RespostaQuestionarioComFoto, Pausa, Orcamentos, ClassificacaoPeriodicidade, ProdutosDaTarefa, ServicosDaTarefa, CustosAdicionaisDaTarefa, Desconto, Deslocamento, CheckIn, CheckOut, PausaFim, CategoriaFinanceira};
    public enum ModoEconomiaGpsIos { AccuracyThreeKilometers = 1, AccuracyNearestTenMeters, AccuracyKilometer, AccuracyHundredMeters };
    /// <summary>
    /// StatusTarefa starts at Desconhecido = 1, which makes CheckIn 2 and CheckOut 3.
    /// TipoStatusTarefa further down gives CheckIn 1 and CheckOut 2, so equal names in the two
    /// enums do not mean equal codes.
    /// </summary>
    public enum StatusTarefa { Desconhecido = 1, CheckIn, CheckOut, Chegada, Saida, EmDeslocamento, DeslocamentoCancelado, FinalizadaManualmente  };
    public enum PrioridadeTarefa { Desconhecida = 0, Baixa, Media, Alta };
    public enum EdicaoTarefa { Ok = 1, NaoPodeByFinalizacao, NaoPodeByHistorico, VaiFinalizarSemPermissaoEdicao };
    public enum OpcaoNovaTarefa { None = 0, TarefaLocal, TarefaClienteEspecifico };
    public enum ValidacaoAberturaTarefa { Ok = 1, TarefaNaMesmaHora, TarefaMesmoIntervalo, IndisponivelParaExecutarTarefas };
    public enum RetornoConexaoSignalR { Conectou = 1, Falhou, JaEstaConectando, JaEstaConectado, EstaReconectando };
    public enum SignalRState { Connecting = 0, Connected, Reconnecting, Disconnected };
    public enum SyncTarefa { CadastroTarefa = 0, CheckIn, CheckOut, Visualizacao, Recebimento, Chegada, Saida };
    public enum EscolhaItem { PalavraChave = 1, GrupoDeCliente, TipoDeTarefa, Questionario, SegmentoCliente, TipoDespesa };
    /// <summary>
    /// SemAcao is 0, and counting on from RegistrarChegada = 1 gives RegistrarSaida 2,
    /// RegistrarCheckin 3 and RegistrarCheckout 4.
    /// </summary>
    public enum AcaoByPosicaoGps { SemAcao = 0, RegistrarChegada = 1, RegistrarSaida, RegistrarCheckin, RegistrarCheckout };
    public enum TipoAlteracao { Inclusao = 1, Alteracao, Exclusao, NaoInformado, ExclusaoValores };
    public enum ObrigacaoTipoDeTarefa { Checklist = 1, Relato, Assinatura, Fotos, KmRodado, Email };
    /// <summary>
    /// All three codes are spelled out, 0, 1 and 2, and NaoFinalizada is the default.
    /// </summary>
    public enum FinalizacaoTarefa { NaoFinalizada = 0, FinalizadaAuto = 1, FinalizadaManual = 2 };
    /// <summary>
    /// DiasDaSemana runs from Domingo = 1 to Sabado = 7, one above System.DayOfWeek, where Sunday
    /// is 0. Going from a DayOfWeek takes +1; for example, Saturday (6) becomes Sabado (7).
    /// </summary>
    public enum DiasDaSemana { Domingo = 1, Segunda, Terca, Quarta, Quinta, Sexta, Sabado };
    public enum OperacaoGps { Desconhecido = 0, Inativo = 1, AltaPrecisao = 2, BaixaPrecisao = 3 };
    public enum ProviderGps { Network = 1, GPS = 2 };
    /// <summary>
    /// ExplicacaoApp counts from 0, so NaoEncontrouCategoriaFinanceira, the eighteenth member, is
    /// 17.
    /// </summary>
    public enum ExplicacaoApp { TipoDepesaNaoEncontrado = 0, TipoTarefaNaoEncontrado, QuestionarioNaoEncontrado, SegmentoNaoEncontrado, GrupoDeClienteNaoEncontrado, PosicaoNaoDeterminada, NaoPodeEditarTarefa, ClienteNaoEncontrado, LogoutNegado, TagNaoEncontrda, ItemQuestionarioNaoEncontrado, CategoriaEquipamentoNaoEncontrado, MotivosPausaNaoEncontrado, UserNaoEncontrado, EquipamentoNaoEncontrado, TipoAusenciaNaoEncontrado, CategoriaProdutoNaoEncontrado, NaoEncontrouCategoriaFinanceira };
    public enum RazaoSolicitacaoPosicao { ViaWeb = 1, Alteracoes, Outros, InicioApp, BotaoGpsRapido, Proximo, ResetCargaHorariaPorAlarme };
    public enum StatusMsg { Enviando = 1, EntregueNoServidor, EntregueNoDestino, Visualizada };
    public enum SituacaoHub { Reconnected = 1, Reconnecting, ConnectionSlow, Closed, Error };
    public enum TipoMsg { Texto = 0, Audio, Arquivo };
    public enum DadosVetTag { Codigo = 0, CodigoUsuario, Data, Descricao };
    public enum DadosVetAnexoCliente { Codigo = 0, CodigoCliente, Data, Url, Nome, CodigoDono, Extensao };
    public enum MovimentacaoEquipamento { Nenhuma = 0, MostrarDetalhesDoEquipamento, AdicionarAoCliente, RemoverDoCliente, Substituir, DevolverBase, AdicionarTarefa, RemoverTarefa, VerQuestionarios };
    public enum ContextoTelaEquipamento { Home = 0, Cliente, Tarefa, Questionario };
    public enum VinculoEquipamento { Base = 0, Colaborador, Cliente, OutroColaborador, Tarefa, Todos, vazio };
    public enum DadosVetAnotacaoCliente { Codigo = 0, CodigoCliente, CodigoUsuario, Data, Anotacao };
    /// <summary>
    /// TipoDeUsuario has four members, Usuario = 1 to AdministradorPrincipal = 4. TipoUsuario
    /// further down has three, Colaborador = 1 to Administrador = 3, so code 4 has no counterpart
    /// there.
    /// </summary>
    public enum TipoDeUsuario { Usuario = 1, GestorEquipes, Administrador, AdministradorPrincipal };
    /// <summary>
    /// Ok is 4, not 1: UserOuSenhaInvalido holds 1 and ContaOnPremise holds 6.
    /// </summary>
    public enum RetornoLogin { UserOuSenhaInvalido = 1, ErroConexaoServer, ContaBloqueada, Ok, EstaLogadoEmOutroAparelho, ContaOnPremise };
    public enum RetRelatorioTarefaEmail { Ok = 1, TarefaNaoExiste, ExcessaoProcessamento, ErroEnvioEmail };
    public enum StatusTentativaConexaoInternet { Sucesso = 1, Falha };
    public enum DadosVetTipoTarefa { Codigo = 0, Descricao, TempoPadrao, ChecklistPadrao, Ativo };
    public enum FiltroArquivoTarefa { Nenhum = 1, Todos, EnviadoPorMim };
    public enum DiretorioTemp { Arquivos = 0, Imagens, Downloads };
    public enum FiltroAnexoCliente { Nenhum = 0, Todos, EnviadosPorMim };
    public enum FiltroTipoAnotacao { ApenasMinhas = 1, Todas };
    public enum TipoAnexo { Assinatura = 1, Foto, Arquivo, QuestionarioRealizado };
    public enum OrigemImagem { Camera = 1, Galeria };
    public enum TipoUsuario { Colaborador = 1, GestorDeEquipes, Administrador };
    /// <summary>
    /// Counts from ItemPermissoes = 0 to RecarregarDbDoSns = 12 without gaps.
    /// </summary>
    public enum ConfigItensPerfil { ItemPermissoes = 0, ItemGPS, ItemTermoDeUso, ItemVersoesApp, ItemReportarErros, ItemSincronizarDados, ItemEviarDadosSuporte, ItemStatusInternet, ItemEncerrarApp, ItensXiaomi, ItemPolPrivacidade, ItensPerformance, RecarregarDbDoSns };
    public enum AcoesCelulaGenerica { ContatosCliente = 0, OrcamentoCliente, EquipamentosCliente, AnotacaoCliente, Historico, AnexoCliente, Observacao };
    public enum ProdutoDetalhe { Especificacoes = 0, Anexos };
    /// <summary>
    /// Nenhum sits at 5 rather than 0, so the default is ByCliente; ChecklistPreenchido is 6 and
    /// TarefaFinalizada is 7.
    /// </summary>
    public enum ContextoCriacaoTarefa { ByCliente = 0, ByTarefaNoLocal, ByRetorno, ByNovaTarefaGestor, ByEdicaoGestor, Nenhum, ChecklistPreenchido, TarefaFinalizada };
    public enum PosicaoNotificacao { MensagemPrivada = 1, MensagemGrupo, NovaTarefa, Checkin, Checkout, TarefaExcluida, NovaMsgPrivada, SolicitacaoLogOff, Ultima };
    public enum MotivoLogOff { UsuarioExcluido = 1, SolicitadoAdm, ViaApp };
    public enum AcaoPausaTarefa { Pause = 0, Continue }
    public enum ValidacaoEndereco { ByTarefaNoLocal = 0, InsercaoDadosTarefaNaoIniciada, DetalhesDoCliente }
    public enum RetornoDownload { Ok = 1, ErroConexao, Negado }
    /// <summary>
    /// Padrao is 0, then Mensal 1, Bimestral 2, Trimestral 3, Quadrimestral 4, Semestral 5 and
    /// Anual 6.
    /// </summary>
    public enum ClassificacaoPeriodicidade { Padrao = 0, Mensal, Bimestral, Trimestral, Quadrimestral, Semestral, Anual }
    /// <summary>
    /// Numbered implicitly from Etapa = 0 to NotaInterna = 23, one member per line, so each
    /// member's code is its zero-based position in the list.
    /// </summary>
    public enum ColunaAlteracaoOrcamento
    {
        Etapa = 0,
        Desconto,
        CustoAdicional,
        QuantidadeProduto,
        Produto,
        EstoqueProduto,
        Tarefa,
        Cliente,
        UsuarioSolicitante,
        DataSolicitacao,
        Contato,
        Observacao,
        ValorUnitarioProduto,
        NomeLead,
        Anexo,
        ContatoCliente,
        DescontoProduto,
        Servico,
        QuantidadeServico,
        ValorUnitarioServico,
        DescontoServico,
        QuantidadeCustoAdicional,
        ValorUnitarioCustoAdicional,
        NotaInterna
    }

    /// <summary>
    /// With no explicit values, Mensal is 0, Trimestral 1, Semestral 2, Anual 3, Bimestral 4 and
    /// Quadrimestral 5. ClassificacaoPeriodicidade uses other codes for the same names, so casting
    /// ClassificacaoPeriodicidade.Mensal (1) gives EnumPeriodicidade.Trimestral; conversion has to
    /// go by name.
    /// </summary>
    public enum EnumPeriodicidade
    {
        Mensal,
        Trimestral,
        Semestral,
        Anual,
        Bimestral,
        Quadrimestral
    }

    /// <summary>
    /// Starts at Rascunho = 1, so AguardandoPagamento is 2, Enviada 3 and Paga 4; zero names no
    /// status.
    /// </summary>
    public enum EnumStatusFatura
    {
        Rascunho = 1,
        AguardandoPagamento,
        Enviada,
        Paga
    }

    /// <summary>
    /// Field of a task named by a remote change (NotificacaoApp.Coluna); same codes as ColunasTbTarefa.
    /// </summary>
    public enum CampoTarefa { Orientacao = (int)ColunasTbTarefa.Orientacao, TarefaReagendada = (int)ColunasTbTarefa.Data, Prioridade = (int)ColunasTbTarefa.Prioridade, Finalizacao = (int)ColunasTbTarefa.Finalizacao, TipoTarefaNaTarefa = (int)ColunasTbTarefa.TipoTarefa, KmInformado = (int)ColunasTbTarefa.KmInformado, TipoCheckin = (int)ColunasTbTarefa.TipoCheckIn, AprovacaoReprovacaoKmRodado = (int)ColunasTbTarefa.AprovacaoKm, Anexo = (int)ColunasTbTarefa.Anexo, Tag = (int)ColunasTbTarefa.Tags, AnexoEmFoto = (int)ColunasTbTarefa.Foto, Relato = (int)ColunasTbTarefa.Relato, QuestionarioRespondido = (int)ColunasTbTarefa.RespostaQuestionario, ItemResposta = (int)ColunasTbTarefa.RespostaQuestionarioExcluida, Equipamento = (int)ColunasTbTarefa.Equipamento, CodigoExterno = (int)ColunasTbTarefa.CodigoExterno, TempoDuracao = (int)ColunasTbTarefa.TempoDeDuracaoDaTarefa, QuestionarioComFotoRespondido = (int)ColunasTbTarefa.RespostaQuestionarioComFoto, Pausa = (int)ColunasTbTarefa.Pausa, Orcamento = (int)ColunasTbTarefa.Orcamentos, ClassificacaoPeriodicidade = (int)ColunasTbTarefa.ClassificacaoPeriodicidade, ProdutosDaTarefa = (int)ColunasTbTarefa.ProdutosDaTarefa, ServicosDaTarefa = (int)ColunasTbTarefa.ServicosDaTarefa, CustosAdicionaisDaTarefa = (int)ColunasTbTarefa.CustosAdicionaisDaTarefa, DescontoNaTarefa = (int)ColunasTbTarefa.Desconto, Deslocamento = (int)ColunasTbTarefa.Deslocamento, CheckIn = (int)ColunasTbTarefa.CheckIn, CheckOut = (int)ColunasTbTarefa.CheckOut, CategoriaFinanceira = (int)ColunasTbTarefa.CategoriaFinanceira, JustificativaPausaTarefa };
    /// <summary>
    /// Numbers from Tarefa = 1 with no gaps to PermissaoDaCategoriaFinanceira = 45.
    /// CategoriaFinanceira here is 44, unlike Alteracao.CategoriaFinanceira (64) and
    /// ColunasTbTarefa.CategoriaFinanceira (40).
    /// </summary>
    public enum TipoNotificacaoRemota { Tarefa = 1, Tracking, Usuario, ListaDeClientes, ConfigHorariosColisaoTarefa, ConfigObrigaFoto, VisibilidadeChat, NovaVersao, ConfiguracoesGerais, ConfigTracking, CargaHoraria, Cliente, CamposAdicionais, TipoDeTarefa, TipoDeDespesa, Questionario, Pergunta, Anotacao, GrupoDeClientes, Segmento, EstruturaOrganizacional, Solicitacao, SolicitacaoAlteracao, ScriptDB3, ConfiguracoesOffLine, Produto, Equipamento, Orcamento, CustoAdicional, TemplateDeProduto, CategoriaDeProduto, CategoriaDeEquipamento, FluxoDeOrcamento, CustomNotificacaoMobileVelnevia, MotivoPausaTarefa, StatusDaTarefa, PausasDaTarefa, RespostaComFoto, ServicoOrcamento, TarefaRecorrente, Fatura, FormaPagamento, CpfOuCnpjDuplicado, CategoriaFinanceira, PermissaoDaCategoriaFinanceira };
    public enum CampoOuColuna { CAMPO_VISIBILIDADE_CHAT = 1 };
    public enum TipoStatusTarefa { CheckIn = 1, CheckOut, InicioPausa, FimPausa };
    public enum TipoCheckOut { Visita = 1 };
    public enum TipoOperacaoEmLote { Altercao = 1, Exclusao };
    public enum OperacaoEmLoteColuna { Finalizar = 1 };
    /// <summary>
    /// ImagensComDescricao takes TipoResposta.Foto's code, 12, through a cast, so it changes if
    /// TipoResposta is renumbered. A TipoCampoRelatorio and a TipoResposta can be compared only
    /// after both are cast to int.
    /// </summary>
    public enum TipoCampoRelatorio { ImagensComDescricao = (int)TipoResposta.Foto };
}

/// <summary>
/// Holds extension methods for the nested enums; the this modifier lets callers write
/// value.Codigo().
/// </summary>
public static class EnumeradoresExtensoes
{
    /// <summary>
    /// Casts the answer type to its underlying int: TipoResposta.Foto.Codigo() returns 12 and Texto
    /// returns 1. A number cast into TipoResposta with no member comes back as that same number.
    /// </summary>
    public static int Codigo(this Enumeradores.TipoResposta Tipo)
    {
        return (int)Tipo;
    }
}
