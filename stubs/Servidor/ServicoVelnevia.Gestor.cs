// Stand-in for the web service's manager, new-task, chat, token, file and invoice operations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using CydaTro.Velnevia_WebService;
using Newtonsoft.Json.Linq;
using FaturaJson = CydaTro.ObjetosJSON.Fatura.FaturaApp;

namespace Servidor
{
    public partial class ServicoVelnevia
    {
        private UsuarioApp UsuarioDe( long codigo )
        {
            var c = banco.ObtenhaConta( codigo );
            return c == null ? null : banco.Leia<UsuarioApp>( c.Json );
        }

        private long NovoCodigoTarefa() => banco.Liste<TarefaApp>().Select( t => t.Codigo ).DefaultIfEmpty( 0 ).Max() + 1;

        #region novas tarefas

        // A task opened on site (checked in, maybe out) for a client; a client not yet on the server is created.
        public RetCadTarefa SalveTarefaAbertaNoLocal( string IDApp, long CodigoUsuario, long CodigoCliente, long CodigoChecklist, string NomeCliente, string Contato, string Endereco, string Orientacao, string Relato, int Prioridade, double Latitude, double Longitude, string DataTarefa, string DataCheckin, string DataCheckout, string DataVisualizacao, bool ehRetorno, int TipoDeVisita, int OperacaoGpsCheckin, bool CheckinManual, int OperacaoGpsCheckout, bool CheckoutManual, int DistanciaCheckOut, long CodigoGrupoCliente, long CodigoSegmento, string UtcDataCriacao, string Complemento, bool ehRecoveryDiaD, string CpfCNpjCliente, string Email, string GrupoCliente, int DistanciaLocalCheckIn, Guid CategoriaFinanceira )
        {
            Valide( IDApp );
            var clienteExiste = CodigoCliente > 0 && banco.Obtenha<ClienteApp>( CodigoCliente ) != null;
            if( !clienteExiste )
            {
                CodigoCliente = SalveNovoClienteViaApp( IDApp, CodigoUsuario, NomeCliente, Contato, Email, Endereco, Latitude, Longitude, CodigoSegmento, CodigoGrupoCliente, Complemento, CpfCNpjCliente, GrupoCliente );
            }
            var t = new TarefaApp
            {
                Codigo = NovoCodigoTarefa(), CodigoDe = CodigoUsuario, CodigoPara = CodigoUsuario, NomePara = UsuarioDe( CodigoUsuario )?.Nome, CodigoCliente = CodigoCliente, NomeCliente = NomeCliente,
                CodigoChecklist = CodigoChecklist, Endereco = Endereco, Orientacao = Orientacao, Relato = Relato, Prioridade = Prioridade, Latitude = Latitude, Longitude = Longitude,
                DataDatarefa = Data( DataTarefa ), DataCheckIn = Data( DataCheckin ), DataCheckOut = Data( DataCheckout ), DataVisualizacao = Data( DataVisualizacao ), Visualizada = true,
                TipoTarefa = TipoDeVisita, CheckInManual = CheckinManual, CheckOutManual = CheckoutManual, CategoriaFinanceira = CategoriaFinanceira,
                Guid = Guid.NewGuid().ToString(), ChaveAcesso = Guid.NewGuid().ToString( "N" ).Substring( 0, 12 )
            };
            banco.Salve( t );
            return new RetCadTarefa { CodigoTarefa = t.Codigo, CodigoCliente = CodigoCliente, Endereco = Endereco, Guid = t.Guid, ChaveAcesso = t.ChaveAcesso, ClienteExiste = clienteExiste, CheckListExiste = CodigoChecklist == 0 || banco.Obtenha<CheckListApp>( CodigoChecklist ) != null };
        }

        private static string[] ErrosDaTarefa( long codigoPara, UsuarioApp para, long codigoCliente, ClienteApp cliente )
        {
            var erros = new List<string>();
            if( para == null )
            {
                erros.Add( "Colaborador " + codigoPara + " não existe" );
            }
            if( codigoCliente > 0 && cliente == null )
            {
                erros.Add( "Cliente " + codigoCliente + " não existe" );
            }
            return erros.ToArray();
        }

        // The manager's new task for a user; the answer lists what stopped it (empty when saved).
        public string[] SalveTarefaGestor( string IDApp, long CodigoUserPara, string Data, int Prioridade, long CodigoColaborador, long CodigoCliente, string Equipamentos, long CodigoTipoTarefa, string TempoDuracao, long Questionario, string Descricao, string UtcCriacao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto )
        {
            var c = Valide( IDApp );
            var para = UsuarioDe( CodigoColaborador > 0 ? CodigoColaborador : CodigoUserPara );
            var cliente = banco.Obtenha<ClienteApp>( CodigoCliente );
            var erros = ErrosDaTarefa( CodigoColaborador > 0 ? CodigoColaborador : CodigoUserPara, para, CodigoCliente, cliente );
            if( erros.Length > 0 )
            {
                return erros;
            }
            var codigosEquipamento = (Equipamentos ?? "").Split( new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries ).Select( long.Parse ).ToList();
            var nova = new TarefaApp
            {
                Codigo = NovoCodigoTarefa(), CodigoDe = c.Codigo, CodigoPara = para.Codigo, NomePara = para.Nome, DataDatarefa = ServicoVelnevia.Data( Data ), Prioridade = Prioridade,
                CodigoCliente = CodigoCliente, NomeCliente = cliente?.Nome, Endereco = cliente?.Endereco, Latitude = cliente?.Latitude ?? 0, Longitude = cliente?.Longitude ?? 0, TelefoneCliente = cliente?.Contato,
                TipoTarefa = CodigoTipoTarefa, CodigoChecklist = Questionario, Orientacao = Descricao, TempoDuracao = DateTime.Today.Add( TimeSpan.TryParse( TempoDuracao, out var d ) ? d : TimeSpan.Zero ),
                Equipamentos = banco.Liste<EquipamentoApp>().Where( e => codigosEquipamento.Contains( (long)e.Codigo ) ).ToArray(),
                TarefaProdutos = listaProdutos, TarefaServicos = listaServicos, TarefaCustosAdicionais = listaCustosAdicionais, Desconto = desconto, TipoDesconto = tipoDesconto,
                Guid = Guid.NewGuid().ToString(), ChaveAcesso = Guid.NewGuid().ToString( "N" ).Substring( 0, 12 )
            };
            banco.Salve( nova );
            AviseTarefa( nova, nova.CodigoPara, Enumeradores.TipoAlteracao.Inclusao, 0 );
            return new string[0];
        }

        // The manager's change to a task goes to its collaborator's phone as a task change (Alteracao, fetched by
        // AlteracaoToJson): a new or removed task, or one changed field (Coluna) with the task as it is now (its lists
        // empty, not null, when it has none).
        private void AviseTarefa( TarefaApp t, long usuario, Enumeradores.TipoAlteracao tipo, Enumeradores.CampoTarefa campo )
        {
            var objeto = JObject.FromObject( t );
            foreach( var p in typeof( TarefaApp ).GetProperties().Where( p => p.PropertyType.IsArray && p.GetValue( t ) == null ) )
            {
                objeto[p.Name] = new JArray();
            }
            var codigo = banco.Salve( new Alteracao { CodigoUsuario = usuario }, 0 );
            var notificacao = new CydaTro.ObjetosJSON.NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Tarefa, codigo, (int)tipo, t.Codigo, 0, (int)campo, "", objeto );
            banco.Salve( new Alteracao { Codigo = codigo, CodigoUsuario = usuario, Json = Newtonsoft.Json.JsonConvert.SerializeObject( notificacao ) } );
        }

        public string[] EditeTarefaAppGestor( string IdApp, long CodigoUserLogado, long CodigoNovoUser, long CodigoTarefa, string Data, int Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, TarefaProdutosApp[] listaProdutos, TarefaServicosApp[] listaServicos, TarefaCustosAdicionaisApp[] listaCustosAdicionais, decimal desconto, int tipoDesconto, bool possuiCustos, Guid categoriaFinanceira )
        {
            Valide( IdApp );
            var t = banco.Obtenha<TarefaApp>( CodigoTarefa );
            var para = UsuarioDe( CodigoNovoUser > 0 ? CodigoNovoUser : t?.CodigoPara ?? 0 );
            if( t == null || para == null )
            {
                return new[] { t == null ? "Tarefa " + CodigoTarefa + " não existe" : "Colaborador " + CodigoNovoUser + " não existe" };
            }
            var antes = banco.Obtenha<TarefaApp>( CodigoTarefa );
            t.CodigoPara = para.Codigo; t.NomePara = para.Nome; t.Prioridade = Prioridade; t.TipoTarefa = NovoTipoTarefa; t.CodigoChecklist = NovoQuestionario; t.Orientacao = NovaDescricao; t.CategoriaFinanceira = categoriaFinanceira;
            if( !string.IsNullOrEmpty( Data ) )
            {
                t.DataDatarefa = ServicoVelnevia.Data( Data );
            }
            if( possuiCustos )
            {
                t.TarefaProdutos = listaProdutos; t.TarefaServicos = listaServicos; t.TarefaCustosAdicionais = listaCustosAdicionais; t.Desconto = desconto; t.TipoDesconto = tipoDesconto;
            }
            banco.Salve( t );
            if( antes.CodigoPara != t.CodigoPara )
            {
                AviseTarefa( t, antes.CodigoPara, Enumeradores.TipoAlteracao.Exclusao, 0 );
                AviseTarefa( t, t.CodigoPara, Enumeradores.TipoAlteracao.Inclusao, 0 );
            }
            else
            {
                foreach( var campo in new[] { (antes.Orientacao != t.Orientacao, Enumeradores.CampoTarefa.Orientacao), (antes.DataDatarefa != t.DataDatarefa, Enumeradores.CampoTarefa.TarefaReagendada),
                    (antes.Prioridade != t.Prioridade, Enumeradores.CampoTarefa.Prioridade), (antes.TipoTarefa != t.TipoTarefa, Enumeradores.CampoTarefa.TipoTarefaNaTarefa) }.Where( c => c.Item1 ) )
                {
                    AviseTarefa( t, t.CodigoPara, Enumeradores.TipoAlteracao.Alteracao, campo.Item2 );
                }
            }
            return new string[0];
        }

        public void ExcluaTarefaAppGestor( string IdApp, long CodigoUser, long CodigoTarefa )
        {
            Valide( IdApp );
            var t = banco.Obtenha<TarefaApp>( CodigoTarefa );
            banco.Exclua<TarefaApp>( CodigoTarefa );
            if( t != null )
            {
                AviseTarefa( t, t.CodigoPara, Enumeradores.TipoAlteracao.Exclusao, 0 );
            }
        }

        #endregion

        #region gestor

        // Tasks of the company's users by the manager's filter (FiltroTarefaApp JSON): dates, user, client, type, priority.
        private IEnumerable<TarefaApp> TarefasDoFiltro( Conta c, string Filtro, bool outrasAgendas )
        {
            var f = string.IsNullOrEmpty( Filtro ) ? new JObject() : JObject.Parse( Filtro );
            DateTime inicio = (DateTime?)f["DataInicio"] ?? DateTime.Today, fim = (DateTime?)f["DataFim"] ?? inicio;
            long para = (long?)f["CodigoUserPara"] ?? 0, cliente = (long?)f["CodigoCliente"] ?? 0, tipo = (long?)f["CodigoTipoTarefa"] ?? 0, prioridade = (long?)f["Prioridade"] ?? 0;
            var admin = banco.Leia<UsuarioApp>( c.Json ).CodigoAdmin;
            var usuarios = banco.Contas().Select( x => banco.Leia<UsuarioApp>( x.Json ) ).Where( u => u.CodigoAdmin == admin ).Select( u => u.Codigo ).ToList();
            return banco.Liste<TarefaApp>().Where( t => usuarios.Contains( t.CodigoPara ) )
                .Where( t => inicio.Year < 2000 || (t.DataDatarefa.Date >= inicio.Date && t.DataDatarefa.Date <= fim.Date) )
                .Where( t => (para == 0 || t.CodigoPara == para) && (cliente == 0 || t.CodigoCliente == cliente) && (tipo == 0 || t.TipoTarefa == tipo) && (prioridade == 0 || t.Prioridade == prioridade) );
        }

        public TarefaApp[] GetTarefasAppGestor( string IdApp, long CodigoUser, string Filtro )
        {
            return TarefasDoFiltro( Valide( IdApp ), Filtro, true ).ToArray();
        }

        public TarefaApp[] GetTarefasAppGestorPaginacao( string IDApp, long CodigoUser, string Filtro, bool OutrasAgendas, string UserToken )
        {
            var pagina = string.IsNullOrEmpty( Filtro ) ? 0 : (int?)JObject.Parse( Filtro )["Paginacao"] ?? 0;
            return TarefasDoFiltro( Valide( IDApp ), Filtro, OutrasAgendas ).Skip( pagina * TamanhoDoLote ).Take( TamanhoDoLote ).ToArray();
        }

        private static bool Finalizada( TarefaApp t ) => t.DataCheckOut.Year > 2000;

        private static T Resumo<T>( List<TarefaApp> ts, T r ) where T : class
        {
            dynamic d = r;
            d.QuantidadeTarefas = ts.Count;
            d.QuantidadeCheckins = ts.Count( t => t.DataCheckIn.Year > 2000 && !Finalizada( t ) );
            d.QuantidadeEmAberto = ts.Count( t => t.DataCheckIn.Year < 2000 );
            d.QuantidadePausa = ts.Count( t => t.emPause );
            d.QuantideFimSemPendencia = ts.Count( t => Finalizada( t ) && t.QuantidadePendencias == 0 );
            d.QuantideFimComPendencia = ts.Count( t => Finalizada( t ) && t.QuantidadePendencias > 0 );
            d.QuantidadeEmDeslocamento = ts.Count( t => t.EmDeslocamento );
            d.DataInfo = DateTime.Now;
            return r;
        }

        public ResumoTarefaAppGestor[] GetResumoTarefasAppGestor( string IdApp, long CodigoUser, string Filtro )
        {
            var ts = TarefasDoFiltro( Valide( IdApp ), Filtro, true ).ToList();
            return ts.GroupBy( t => t.CodigoPara ).Select( g => Resumo( g.ToList(), new ResumoTarefaAppGestor { CodigoUser = g.Key } ) ).ToArray();
        }

        // Last position of each user of the company (GPS API or MQTT gpsdados), with today's counters.
        public ResumoGpsAppGestor[] GetResumoGpsGestor( string IDApp, long CodigoUser )
        {
            var c = Valide( IDApp );
            var admin = banco.Leia<UsuarioApp>( c.Json ).CodigoAdmin;
            var hoje = banco.Liste<TarefaApp>().Where( t => t.DataDatarefa.Date == DateTime.Today ).ToList();
            return banco.Contas().Select( x => new { Conta = x, U = banco.Leia<UsuarioApp>( x.Json ) } ).Where( x => x.U.CodigoAdmin == admin ).Select( x =>
            {
                var gps = banco.Liste( "GpsSoap", x.U.Codigo ).Where( g => (long?)g["CodigoUsuario"] == x.U.Codigo )
                    .Concat( banco.Liste( "gpsdados", x.U.Codigo ).Where( g => (string)g["codusuario"] == x.U.Codigo.ToString() ).Select( g => { g["DataPosicao"] = g["Data"]; return g; } ) )
                    .OrderBy( g => (DateTime?)g["DataPosicao"] ?? DateTime.MinValue ).LastOrDefault();
                var r = new ResumoGpsAppGestor { CodigoUser = x.U.Codigo, NomeUser = x.U.Nome, Online = !string.IsNullOrEmpty( x.Conta.Token ) };
                if( gps != null )
                {
                    r.Latitude = (double)gps["Latitude"];
                    r.Longitude = (double)gps["Longitude"];
                    r.Bateria = (int?)gps["NivelBateria"] ?? 0;
                    r.Precisao = (int?)gps["Precisao"] ?? 0;
                    r.Endereco = (string)gps["Endereco"];
                }
                Resumo( hoje.Where( t => t.CodigoPara == x.U.Codigo ).ToList(), r );
                r.DataInfo = gps != null ? (DateTime?)gps["DataPosicao"] ?? DateTime.Now : DateTime.Now;
                return r;
            } ).ToArray();
        }

        public EquipeApp[] GetEquipesDoUsuario( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<EquipeApp>().Where( e => (e.Membros ?? new int[0]).Contains( (int)CodigoUser ) ).ToArray();
        }

        public bool SalvePosicao( string IDApp, long CodigoUsuario, double Latitude, double Longitude, string DataPosicao, int Precisao, int Bateria, int Provider, bool ProvedorGpsAtivo, string Operadora, double Altitude, double Velocidade )
        {
            Valide( IDApp );
            banco.Salve( "GpsSoap", JObject.FromObject( new { CodigoUsuario, Latitude, Longitude, DataPosicao = Data( DataPosicao ), Precisao, NivelBateria = Bateria, Operadora, Altitude } ), 0 );
            return true;
        }

        public void SalveStatusGps( string IDApp, long CodigoUsuario, int Status, string Data )
        {
            Valide( IDApp );
            banco.Salve( new Ocorrencia { CodigoUsuario = CodigoUsuario, Data = Data, Texto = "status gps " + Status }, 0 );
        }

        #endregion

        #region conversa

        public GrupoApp[] ObtenhaGruposDoUsuario( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return banco.Liste<GrupoApp>().Where( g => (g.Membros ?? new int[0]).Contains( (int)CodigoUsuario ) ).ToArray();
        }

        public MsgPvtApp[] SincronizeMensagensPrivadas( string IDApp, long CodigoDe, long CodigoPara, long CodigoAbsMaiorQue )
        {
            Valide( IDApp );
            return banco.Liste<MsgPvtApp>().Where( m => m.CodigoMsg > CodigoAbsMaiorQue && ((m.CodigoDe == CodigoDe && m.CodigoPara == CodigoPara) || (m.CodigoDe == CodigoPara && m.CodigoPara == CodigoDe)) ).ToArray();
        }

        public MsgGrpApp[] SincronizeMensagensGrupo( string IDApp, long CodigoUserSolicitacao, long CodigoGrupo, long CodigoAbsMaiorQue )
        {
            Valide( IDApp );
            return banco.Liste<MsgGrpApp>().Where( m => m.CodigoGrupo == CodigoGrupo && m.Codigo > CodigoAbsMaiorQue ).ToArray();
        }

        #endregion

        #region faturas

        // Invoices are kept by Id (and on their task, which hands them out with it).
        private void SalveFatura( FaturaApp f )
        {
            banco.Salve( f, banco.CodigoPorId<FaturaApp>( f.Id ) );
            var t = f.CodigoTarefa.HasValue ? banco.Obtenha<TarefaApp>( f.CodigoTarefa.Value ) : null;
            if( t != null )
            {
                t.Faturas = Mais( (t.Faturas ?? new FaturaApp[0]).Where( x => x.Id != f.Id ).ToArray(), f );
                banco.Salve( t );
            }
        }

        private FaturaApp Fatura( Guid id )
        {
            var codigo = banco.CodigoPorId<FaturaApp>( id );
            return codigo == 0 ? null : banco.Obtenha<FaturaApp>( codigo );
        }

        // The invoice saved goes back to the phones as an invoice change (Alteracao, fetched by AlteracaoToJson), with
        // the ids given here; installments point at their invoice's payment method.
        private void AviseFatura( Conta c, FaturaApp f )
        {
            var objeto = new FaturaJson
            {
                Id = f.Id, CodigoPublico = f.CodigoPublico, ColaboradorId = f.ColaboradorId, ColaboradorCodigo = f.ColaboradorCodigo, ClienteId = f.ClienteId, IdTarefa = f.IdTarefa ?? Guid.Empty,
                CodigoTarefa = f.CodigoTarefa ?? 0, Assunto = f.Assunto, Observacao = f.Observacao, NotaInterna = f.NotaInterna, Rodape = f.Rodape, Enviada = f.Enviada, DataEmissao = f.DataEmissao,
                DataCadastro = f.DataCadastro, Desconto = f.Desconto, TipoDesconto = f.TipoDesconto, CodigoCliente = f.CodigoCliente,
                Produtos = (f.Produtos ?? new FaturaProdutoApp[0]).Select( p => new FaturaJson.FaturaProdutoApp { Id = p.Id, CodigoProduto = p.Codigo, NomeProduto = p.NomeProduto, ValorUnitario = p.ValorUnitario.ToString( System.Globalization.CultureInfo.InvariantCulture ), Quantidade = p.Quantidade, TipoDesconto = p.DescontoTipo, ValorDesconto = p.DescontoValor } ).ToList(),
                Servicos = (f.Servicos ?? new FaturaServicoApp[0]).Select( s => new FaturaJson.FaturaServicoApp { Id = s.Id, IdServico = s.ServicoId, Titulo = s.Descricao, Preco = s.ValorUnitario, Quantidade = (int)s.Quantidade, TipoDesconto = s.DescontoTipo, ValorDesconto = s.DescontoValor } ).ToList(),
                Custos = (f.Custos ?? new FaturaCustoAdicionalApp[0]).Select( x => new FaturaJson.FaturaCustoAdicionalApp { Id = x.Id, CodigoCusto = x.Codigo, Valor = x.ValorUnitario.ToString( System.Globalization.CultureInfo.InvariantCulture ), Quantidade = 1 } ).ToList(),
                FormasDePagamento = (f.FormaPagamentoFatura ?? new FaturaFormaPagamentoApp[0]).Select( fp => new FaturaJson.FaturaFormaDePagamentoApp
                {
                    Id = fp.Id, FormaDePagamentoId = fp.FormaPagamentoId, Descricao = fp.Descricao, Condicoes = fp.Condicoes,
                    Recebimentos = (fp.ListaRecebimentos ?? new FaturaRecebimentosApp[0]).Select( r => new FaturaJson.RecebimentosApp { Id = r.Id, FaturaFormaDePagamentoId = fp.Id, Numero = r.NumeroParcela, Valor = r.ValorPagamento,
                        DataVencimento = r.DataVencimento, DataRecebimento = r.DataRecebimento, ValorRecebido = r.ValorPagamentoRecebido, Recebida = r.Recebido, Observacao = r.ObservacaoPagamento, Status = r.StatusPagamento, Desconto = r.Desconto, Acrescimo = r.Acrescimo } ).ToList()
                } ).ToList(),
                Anexos = (f.Anexos ?? new FaturaAnexoApp[0]).Select( a => new FaturaJson.FaturaAnexoApp { Id = a.Id, DataCadastro = a.DataCadastro, Nome = a.Nome, Url = a.Url, AnexadoPor = a.AnexadoPor } ).ToList()
            };
            var codigo = banco.Salve( new Alteracao { CodigoUsuario = c.Codigo }, 0 );
            var notificacao = new CydaTro.ObjetosJSON.NotificacaoApp( (int)Enumeradores.TipoNotificacaoRemota.Fatura, codigo, (int)Enumeradores.TipoAlteracao.Alteracao, f.CodigoPublico, 0, 0, "", objeto, f.Id );
            banco.Salve( new Alteracao { Codigo = codigo, CodigoUsuario = c.Codigo, Json = Newtonsoft.Json.JsonConvert.SerializeObject( notificacao ) } );
        }

        public RetornoSalvaFatura SalveEditeFatura( string IDApp, FaturaApp fatura, string UserToken )
        {
            var c = Valide( IDApp );
            if( fatura == null || (fatura.CodigoCliente > 0 && banco.Obtenha<ClienteApp>( fatura.CodigoCliente ) == null) )
            {
                return new RetornoSalvaFatura { Erros = new[] { "Cliente não encontrado" } };
            }
            var existente = Fatura( fatura.Id );
            if( existente == null )
            {
                fatura.Id = fatura.Id == Guid.Empty ? Guid.NewGuid() : fatura.Id;
                fatura.CodigoPublico = banco.Liste<FaturaApp>().Select( f => f.CodigoPublico ).DefaultIfEmpty( 0 ).Max() + 1;
                fatura.DataCadastro = DateTime.Now;
            }
            else
            {
                fatura.CodigoPublico = existente.CodigoPublico;
            }
            var recebimentos = new List<FaturaRecebimentosApp>();
            foreach( var fp in fatura.FormaPagamentoFatura ?? new FaturaFormaPagamentoApp[0] )
            {
                fp.Id = fp.Id == Guid.Empty ? Guid.NewGuid() : fp.Id;
                fp.FaturaId = fatura.Id;
                foreach( var r in fp.ListaRecebimentos ?? new FaturaRecebimentosApp[0] )
                {
                    r.Id = r.Id == Guid.Empty ? Guid.NewGuid() : r.Id;
                    r.FaturaId = fatura.Id;
                    recebimentos.Add( r );
                }
            }
            SalveFatura( fatura );
            AviseFatura( c, fatura );
            return new RetornoSalvaFatura { Id = fatura.Id, CodigoPublico = fatura.CodigoPublico, IdFormaPagamento = fatura.FormaPagamentoFatura?.FirstOrDefault()?.Id ?? Guid.Empty, Recebimentos = recebimentos.ToArray(), Erros = new string[0] };
        }

        public RetornoSalvaFatura EditeRecebimentoFatura( string IdApp, FaturaRecebimentosApp recebimento, string UserToken )
        {
            Valide( IdApp );
            var f = Fatura( recebimento.FaturaId );
            var fp = f?.FormaPagamentoFatura?.FirstOrDefault( x => (x.ListaRecebimentos ?? new FaturaRecebimentosApp[0]).Any( r => r.Id == recebimento.Id ) );
            if( fp == null )
            {
                return new RetornoSalvaFatura { Erros = new[] { "Recebimento não encontrado" } };
            }
            fp.ListaRecebimentos = fp.ListaRecebimentos.Select( r => r.Id == recebimento.Id ? recebimento : r ).ToArray();
            SalveFatura( f );
            return new RetornoSalvaFatura { Id = f.Id, CodigoPublico = f.CodigoPublico, IdFormaPagamento = fp.Id, Recebimentos = fp.ListaRecebimentos, Erros = new string[0] };
        }

        public RetornoEnvieFatura EnvieFatura( string IdApp, Guid idFatura, string[] listaEmails, int statusEnvio, string UserToken )
        {
            var c = Valide( IdApp );
            var f = Fatura( idFatura );
            if( f == null )
            {
                return new RetornoEnvieFatura { IdFatura = idFatura, Erros = new[] { "Fatura não encontrada" } };
            }
            f.Enviada = true;
            f.Status = statusEnvio;
            SalveFatura( f );
            banco.Salve( new Ocorrencia { CodigoUsuario = c.Codigo, Data = DateTime.Now.ToString( "s" ), Texto = "fatura " + f.CodigoPublico + " enviada para " + string.Join( ", ", listaEmails ?? new string[0] ) }, 0 );
            return new RetornoEnvieFatura { IdFatura = f.Id, StatusFatura = f.Status, Erros = new string[0] };
        }

        #endregion

        #region tokens, arquivos, alteracoes

        // A fresh access token for one day, for the login and password of the account in force: a JWT with the claim the
        // app reads (AdesaoId, as ObtenhaAdesaoId gives it); its signature part is random, nothing checks it here.
        public TokenApp ObtenhaNovoTokenAutenticacao( string IDApp, string login, string senha )
        {
            var c = Valide( IDApp );
            if( !string.Equals( c.Login, login, StringComparison.OrdinalIgnoreCase ) || c.Senha != senha )
            {
                return null;
            }
            string Parte( object o ) => Microsoft.AspNetCore.WebUtilities.WebEncoders.Base64UrlEncode( System.Text.Encoding.UTF8.GetBytes( Newtonsoft.Json.JsonConvert.SerializeObject( o ) ) );
            c.TokenAcesso = Parte( new { alg = "HS256", typ = "JWT" } ) + "." + Parte( new { AdesaoId = ObtenhaAdesaoId( IDApp, UsuarioDe( c.Codigo ).CodigoAdmin ).Token } ) + "." + Guid.NewGuid().ToString( "N" );
            c.ExpiracaoTokenAcesso = DateTime.Now.AddDays( 1 );
            banco.Atualize( c );
            return new TokenApp { Token = c.TokenAcesso, DataExpiracao = c.ExpiracaoTokenAcesso };
        }

        // The company's membership id, used in shared links.
        public TokenApp ObtenhaAdesaoId( string IDApp, long codigoAdmin )
        {
            Valide( IDApp );
            return new TokenApp { Token = new Guid( (int)codigoAdmin, 0, 0, new byte[8] ).ToString() };
        }

        // The upload goes to /arquivos/<key> of this server; the key names what the file is for.
        public PreSignedUrl GetPreSignedUrl( string IDApp, int AnexoPara, string Extensao, long CodigoAdmin )
        {
            Valide( IDApp );
            var key = CodigoAdmin + "/" + ((Enumeradores.AnexoPara)AnexoPara).ToString().ToLowerInvariant() + "/" + Guid.NewGuid().ToString( "N" ) + (Extensao ?? "");
            return new PreSignedUrl { LinkToUp = urlBase + "/arquivos/" + key, key = key };
        }

        public string AlteracaoToJson( string IDApp, long CodigoAlteracao )
        {
            Valide( IDApp );
            return banco.Obtenha<Alteracao>( CodigoAlteracao )?.Json ?? "";
        }

        public OnPremiseApp ObtenhaDadosOnPremise( string IDApp, string Login )
        {
            return null;
        }

        #endregion
    }
}
