// Stand-in for the web service's registers: clients, questionnaires, products, services, quotes, equipment, expenses.
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Velnevia_WebService;

namespace Servidor
{
    public partial class ServicoVelnevia
    {
        #region clientes

        // Clients with their contacts.
        private List<ClienteApp> Clientes()
        {
            var contatos = banco.Liste<ContatoClienteApp>();
            return banco.Liste<ClienteApp>().Select( c => { c.ContatosCliente = contatos.Where( x => x.CodigoCliente == c.Codigo ).ToArray(); return c; } ).ToList();
        }

        public ClienteApp[] ObtenhaListaDeClientes( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return Clientes().ToArray();
        }

        public ClienteApp[] ObtenhaListaDeClientesAppLote( string IDApp, long CodigoUser, long UltimoIDCliente, string UserToken )
        {
            Valide( IDApp );
            return Clientes().Where( c => c.Codigo > UltimoIDCliente ).Take( TamanhoDoLote ).ToArray();
        }

        public long ObtenhaQtdeClientesDownload( string IDApp, long CodigoUser, long UltimoID )
        {
            Valide( IDApp );
            return banco.Liste<ClienteApp>().Count( c => c.Codigo > UltimoID );
        }

        public ContatoClienteApp[] ObtenhaListaDeContatosClientesAppLote( string IDApp, long CodigoUser, long UltimoIDCliente )
        {
            Valide( IDApp );
            return banco.Liste<ContatoClienteApp>().Where( c => c.CodigoCliente > UltimoIDCliente ).ToArray();
        }

        public ClienteApp ObtenhaCliente( string IDApp, long CodigoSolicitante, long CodigoCliente, string userToken )
        {
            Valide( IDApp );
            return Clientes().FirstOrDefault( c => c.Codigo == CodigoCliente );
        }

        public bool CarteiraDeClientesAtiva( string IDApp, long CodigoUser )
        {
            return banco.Leia<UsuarioApp>( Valide( IDApp ).Json ).AtivaCarteiraDeCliente;
        }

        public long SalveNovoClienteViaApp( string IDApp, long CodigoUser, string Nome, string Contato, string Email, string Endereco, double Latitude, double Longitude, long Segmento, long Grupo, string Complemento, string CpfCNPJ, string GrupoCliente )
        {
            Valide( IDApp );
            return banco.Salve( new ClienteApp { Nome = Nome, Contato = Contato, Email = Email, Endereco = Endereco, Latitude = Latitude, Longitude = Longitude, CodigoSegmento = Segmento, Complemento = Complemento, CPFouCNPJ = CpfCNPJ, GrupoCliente = GrupoCliente, MeuCliente = true }, 0 );
        }

        public long EditeCliente( string IDApp, long CodigoUserEdicao, long CodigoCliente, string Nome, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CPFouCnpj )
        {
            Valide( IDApp );
            var c = banco.Obtenha<ClienteApp>( CodigoCliente );
            if( c == null )
            {
                return 0;
            }
            c.Nome = Nome; c.Endereco = Endereco; c.Contato = Contato; c.Email = Email; c.Latitude = Latitude; c.Longitude = Longitude;
            c.Complemento = Complemento; c.CodigoSegmento = Segmento; c.GrupoCliente = GrupoCliente; c.CPFouCNPJ = CPFouCnpj;
            return banco.Salve( c );
        }

        // Contacts are kept by CodigoAbsoluto.
        private long SalveContato( ContatoClienteApp c )
        {
            var lista = banco.Liste<ContatoClienteApp>();
            if( c.CodigoAbsoluto == 0 )
            {
                c.CodigoAbsoluto = lista.Select( x => x.CodigoAbsoluto ).DefaultIfEmpty( 0 ).Max() + 1;
                c.Id = Guid.NewGuid();
            }
            banco.Salve( c, c.CodigoAbsoluto );
            return c.CodigoAbsoluto;
        }

        public long SalveNovoContatoClienteViaApp( string IDApp, long CodigoUsuario, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo )
        {
            var conta = Valide( IDApp );
            return SalveContato( new ContatoClienteApp { CodigoCliente = CodigoCliente, CodigoAdmin = banco.Leia<UsuarioApp>( conta.Json ).CodigoAdmin, Nome = Nome, Email = Email, Telefone = Telefone, Cargo = Cargo } );
        }

        public long EditeContatoCliente( string IDApp, long CodigoUserEdicao, long CodigoContatoCliente, int CodigoCliente, string Nome, string Email, string Telefone, string Cargo )
        {
            Valide( IDApp );
            var c = banco.Obtenha<ContatoClienteApp>( CodigoContatoCliente );
            if( c == null )
            {
                return 0;
            }
            c.Nome = Nome; c.Email = Email; c.Telefone = Telefone; c.Cargo = Cargo;
            return SalveContato( c );
        }

        public RetCadAnotCliente SalveAnotacaoCliente( string IDApp, long CodigoUsuario, long CodigoCliente, string Anotacao, string DataAnotacao )
        {
            Valide( IDApp );
            var codigo = banco.Salve( new AnotacaoClienteApp { CodigoCliente = CodigoCliente, CodigoUsuario = CodigoUsuario, Anotacao = Anotacao, Data = Data( DataAnotacao ) }, 0 );
            return new RetCadAnotCliente { CodigoAnotacao = codigo };
        }

        public long EditeAnotacaoCliente( string IDApp, long CodigoAnotacao, long CodigoUsuario, string Anotacao )
        {
            Valide( IDApp );
            var a = banco.Obtenha<AnotacaoClienteApp>( CodigoAnotacao );
            if( a == null || a.CodigoUsuario != CodigoUsuario )
            {
                return 0;
            }
            a.Anotacao = Anotacao;
            return banco.Salve( a );
        }

        public long ExcluaAnotacao( string IDApp, long CodigoAnotacao, long CodigoUsuario )
        {
            Valide( IDApp );
            var a = banco.Obtenha<AnotacaoClienteApp>( CodigoAnotacao );
            if( a == null || a.CodigoUsuario != CodigoUsuario )
            {
                return 0;
            }
            banco.Exclua<AnotacaoClienteApp>( CodigoAnotacao );
            return CodigoAnotacao;
        }

        public AnotacaoClienteApp[] ObtenhaAnotacoesCliente( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<AnotacaoClienteApp>().ToArray();
        }

        public long SalveAnexoCliente( string IDApp, long CodigoUser, long CodigoCliente, string Descricao, string Nome, string Url, string Data )
        {
            Valide( IDApp );
            var c = banco.Obtenha<ClienteApp>( CodigoCliente );
            if( c == null )
            {
                return 0;
            }
            var a = new AnexoClienteApp { Codigo = banco.Liste<ClienteApp>().SelectMany( x => x.Anexos ?? new AnexoClienteApp[0] ).Select( x => x.Codigo ).DefaultIfEmpty( 0 ).Max() + 1, CodigoCliente = CodigoCliente, Descricao = Descricao, CodigoDono = CodigoUser, Nome = Nome, Url = Url, Extensao = System.IO.Path.GetExtension( Url ?? "" ), Data = ServicoVelnevia.Data( Data ) };
            c.Anexos = Mais( c.Anexos, a );
            banco.Salve( c );
            return a.Codigo;
        }

        public void DeleteAnexoCliente( string IDApp, long CodigoCliente, long CodigoAnexo, long CodigoUser )
        {
            Valide( IDApp );
            var c = banco.Obtenha<ClienteApp>( CodigoCliente );
            if( c != null )
            {
                c.Anexos = (c.Anexos ?? new AnexoClienteApp[0]).Where( a => a.Codigo != CodigoAnexo ).ToArray();
                banco.Salve( c );
            }
        }

        public SegmentoApp[] ObtenhaTodoSegmentosAdmin( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<SegmentoApp>().ToArray();
        }

        public GrupoDeClientesApp[] ObtenhaListaDeGruposDeCliente( string IDApp, long CodigoUsersolicitante )
        {
            Valide( IDApp );
            return banco.Liste<GrupoDeClientesApp>().ToArray();
        }

        #endregion

        #region questionarios

        // Every questionnaire with its questions and the answer items of its list questions.
        public CheckListApp1 ObtenhaTodosCheckLists( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            var todos = banco.Liste<CheckListApp>();
            return new CheckListApp1
            {
                TodosCheckLists = todos.Select( c => new InfoCheckListApp
                {
                    Codigo = c.Codigo, Descricao = c.Descricao, Cabecalho = c.Cabecalho, Rodape = c.Rodape, VinculadoEquipamento = c.VinculadoEquipamento, EquipamentoObrigatorio = c.EquipamentoObrigatorio, EhPmoc = c.EhPmoc,
                    Perguntas = (c.Perguntas ?? new PerguntaApp1[0]).Select( p => new PerguntaChecklist { CodigoChecklist = c.Codigo, CodigoPergunta = p.Codigo, Ordem = p.Ordem, Obrigatoria = p.Obrigatoria, Periodicidade = p.Periodicidade } ).ToArray()
                } ).ToArray(),
                TodasPerguntas = todos.SelectMany( c => c.Perguntas ?? new PerguntaApp1[0] ).GroupBy( p => p.Codigo ).Select( g => g.First() ).ToArray(),
                ItensResposta = todos.SelectMany( c => c.ItensResposta ?? new ItemRespostaApp[0] ).ToArray()
            };
        }

        public CheckListApp[] GetChecklistsLote( string IdApp, long CodigoUser, long UltimoID )
        {
            Valide( IdApp );
            return banco.Liste<CheckListApp>().Where( c => c.Codigo > UltimoID ).Take( TamanhoDoLote ).ToArray();
        }

        public CheckListApp[] GetChecklist( string IdApp, long CodigoUser, long CodigoChk )
        {
            Valide( IdApp );
            return banco.Liste<CheckListApp>().Where( c => c.Codigo == CodigoChk ).ToArray();
        }

        public ItemRespostaApp[] GetItensPerguntaQuestionario( string IdApp, long CodigoUser, long CodigoPergunta )
        {
            Valide( IdApp );
            return banco.Liste<CheckListApp>().SelectMany( c => c.ItensResposta ?? new ItemRespostaApp[0] ).Where( i => i.CodigoPergunta == CodigoPergunta ).ToArray();
        }

        #endregion

        #region produtos, servicos, orcamentos

        public ProdutoApp[] GetListaDeProdutos( string IDApp, long CodigoUser, long UltimoID )
        {
            Valide( IDApp );
            return banco.Liste<ProdutoApp>().Where( p => p.Codigo > UltimoID ).Take( TamanhoDoLote ).ToArray();
        }

        public ProdutoCategoriaApp[] GetCategoriasDeProduto( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<ProdutoCategoriaApp>().ToArray();
        }

        public TemplateProdutoApp[] GetTemplatesDeProduto( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<TemplateProdutoApp>().ToArray();
        }

        public ProdutoCustoAdicionalApp[] GetCustosAdicionaisProduto( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<ProdutoCustoAdicionalApp>().ToArray();
        }

        public decimal ObtenhaQuantidadeEmEstoque( string IDApp, long CodigoUser, long CodigoProduto )
        {
            Valide( IDApp );
            return banco.Obtenha<ProdutoApp>( CodigoProduto )?.QtdeEstoque ?? 0;
        }

        public RetornoSalvaProduto SalveEditeProduto( string IDApp, ProdutoApp produto, long codigoUsuario, string token )
        {
            Valide( IDApp );
            if( string.IsNullOrWhiteSpace( produto?.Nome ) )
            {
                return new RetornoSalvaProduto { Erros = new[] { "Informe o nome do produto" } };
            }
            if( produto.Id == Guid.Empty )
            {
                produto.Id = Guid.NewGuid();
            }
            produto.Codigo = banco.Salve( produto );
            return new RetornoSalvaProduto { Codigo = produto.Codigo, Id = produto.Id, Erros = new string[0] };
        }

        public void ExcluaProduto( string IDApp, long CodigoProduto, long CodigoUsuario )
        {
            Valide( IDApp );
            banco.Exclua<ProdutoApp>( CodigoProduto );
        }

        public ServicoOrcamentoApp[] ObtenhaServicoOrcamentoApp( string IDApp, long CodigoUser, string UserToken )
        {
            Valide( IDApp );
            return banco.Liste<ServicoOrcamentoApp>().Where( s => !s.Excluido ).ToArray();
        }

        public RetornoSalvaServico SalveEditeServico( string IDApp, ServicoOrcamentoApp servicoApp, long codigoUsuario, string token )
        {
            Valide( IDApp );
            if( string.IsNullOrWhiteSpace( servicoApp?.Titulo ) )
            {
                return new RetornoSalvaServico { Erros = new[] { "Informe o título do serviço" } };
            }
            var codigo = servicoApp.Id == Guid.Empty ? 0 : banco.CodigoPorId<ServicoOrcamentoApp>( servicoApp.Id );
            if( servicoApp.Id == Guid.Empty )
            {
                servicoApp.Id = Guid.NewGuid();
            }
            banco.Salve( servicoApp, codigo );
            return new RetornoSalvaServico { Id = servicoApp.Id, Erros = new string[0] };
        }

        public void ExcluaServico( string IDApp, Guid IdServico, long CodigoUsuario, string UserToken )
        {
            Valide( IDApp );
            var codigo = banco.CodigoPorId<ServicoOrcamentoApp>( IdServico );
            var s = banco.Obtenha<ServicoOrcamentoApp>( codigo );
            if( s != null )
            {
                s.Excluido = true;
                s.Ativo = false;
                banco.Salve( s, codigo );
            }
        }

        public OrcamentoApp[] GetOrcamentos( string IDApp, long CodigoUser, string Token, int VersaoApp )
        {
            Valide( IDApp );
            return banco.Liste<OrcamentoApp>().ToArray();
        }

        public EtapaDeFluxoOrcamentoApp[] ObtenhaEtapasDeOrcamento( string IDApp, long CodigoUser, string UserToken )
        {
            Valide( IDApp );
            return banco.Liste<EtapaDeFluxoOrcamentoApp>().ToArray();
        }

        public RetornoSalvaOrcamento SalveEditeOrcamento( string IDApp, OrcamentoApp O, string UserToken )
        {
            Valide( IDApp );
            var existente = banco.Liste<OrcamentoApp>().FirstOrDefault( o => o.Id == O.Id && O.Id != Guid.Empty );
            if( existente == null )
            {
                O.Id = O.Id == Guid.Empty ? Guid.NewGuid() : O.Id;
                O.CodigoOrcamento = banco.Liste<OrcamentoApp>().Select( o => o.CodigoOrcamento ).DefaultIfEmpty( 0 ).Max() + 1;
                O.CodigoPublico = O.CodigoOrcamento;
            }
            else
            {
                O.CodigoOrcamento = existente.CodigoOrcamento;
                O.CodigoPublico = existente.CodigoPublico;
            }
            foreach( var c in O.Contatos ?? new ContatoNoOrcamentoApp[0] )
            {
                c.Id = c.Id == Guid.Empty ? Guid.NewGuid() : c.Id;
            }
            banco.Salve( O, O.CodigoOrcamento );
            return new RetornoSalvaOrcamento { Codigo = O.CodigoOrcamento, CodigoPublico = O.CodigoPublico, Id = O.Id, Contatos = O.Contatos ?? new ContatoNoOrcamentoApp[0] };
        }

        public void ExcluaOrcamento( string IDApp, long CodigoUser, long CodigoOrcamento, Guid IdOrcamento, string UserToken )
        {
            Valide( IDApp );
            banco.Exclua<OrcamentoApp>( CodigoOrcamento );
        }

        public void EnvieOrcamentoPorEmail( string IDApp, long CodigUser, long CodigoOrcamento, string Destinatarios )
        {
            Valide( IDApp );
            banco.Salve( new Ocorrencia { CodigoUsuario = CodigUser, Data = DateTime.Now.ToString( "s" ), Texto = "orçamento " + CodigoOrcamento + " enviado para " + Destinatarios }, 0 );
        }

        #endregion

        #region equipamentos

        public EquipamentoCategoriaApp[] GetCategoriasDoEquipamento( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            return banco.Liste<EquipamentoCategoriaApp>().ToArray();
        }

        public EquipamentoApp[] GetListaDeEquipamentos( string IDApp, long CodigoUser, long UltimoID )
        {
            Valide( IDApp );
            return banco.Liste<EquipamentoApp>().Where( e => e.Codigo > UltimoID ).Take( TamanhoDoLote ).ToArray();
        }

        // A new identifier is made when none is given; one already used by another equipment is refused (null).
        public RetornoSalvaEquipamentoApp SalveEquipamento( string IDApp, long CodigoUser, long CodigoEquipamento, string Nome, string IDentificador, string UrlFoto, long CodigoUserAss, long CodigoClienteAss, string Descricao, long CodigoCategoria, string dataInicioGarantia, string dataFimGarantia )
        {
            Valide( IDApp );
            var todos = banco.Liste<EquipamentoApp>();
            if( !string.IsNullOrEmpty( IDentificador ) && todos.Any( e => e.Identificador == IDentificador && e.Codigo != CodigoEquipamento ) )
            {
                return null;
            }
            var eq = todos.FirstOrDefault( e => e.Codigo == CodigoEquipamento && CodigoEquipamento > 0 ) ?? new EquipamentoApp { Ativo = true };
            eq.Nome = Nome; eq.Descricao = Descricao; eq.UrlImagem = UrlFoto; eq.Categoria = (int)CodigoCategoria;
            eq.CodigoColaboradorAssociado = (int)CodigoUserAss; eq.CodigoClienteAssociado = (int)CodigoClienteAss; eq.DataValidade = dataFimGarantia;
            eq.DataInicioGarantia = string.IsNullOrEmpty( dataInicioGarantia ) ? null : Data( dataInicioGarantia );
            eq.DataFimGarantia = string.IsNullOrEmpty( dataFimGarantia ) ? null : Data( dataFimGarantia );
            if( eq.Codigo == 0 )
            {
                eq.Codigo = (int)(todos.Select( e => (long)e.Codigo ).DefaultIfEmpty( 0 ).Max() + 1);
            }
            eq.Identificador = string.IsNullOrEmpty( IDentificador ) ? "EQ" + eq.Codigo.ToString( "D5" ) : IDentificador;
            banco.Salve( eq );
            return new RetornoSalvaEquipamentoApp { Codigo = eq.Codigo, Identificador = eq.Identificador };
        }

        // Moves the equipment to the client (or the user) and onto the task.
        public void SalveMovimentacaoDeEquipamento( string IDApp, long CodigoUserLogado, long codigoEquipamento, long codigoCliente, long codigoUsuarioMovimentacao, long codigoTarefa, string data )
        {
            Valide( IDApp );
            var eq = banco.Obtenha<EquipamentoApp>( codigoEquipamento );
            if( eq == null )
            {
                return;
            }
            eq.CodigoClienteAssociado = (int)codigoCliente;
            eq.CodigoColaboradorAssociado = (int)codigoUsuarioMovimentacao;
            banco.Salve( eq );
            var t = codigoTarefa > 0 ? banco.Obtenha<TarefaApp>( codigoTarefa ) : null;
            if( t != null )
            {
                t.Equipamentos = Mais( (t.Equipamentos ?? new EquipamentoApp[0]).Where( e => e.Codigo != eq.Codigo ).ToArray(), eq );
                banco.Salve( t );
            }
        }

        // Takes the equipment off the task and, unless only the task is asked, off the client.
        public void GereRollBackMovimentacaoCancelamento( string IdApp, long CodigoUser, long CodigoEquipamento, long CodigoTarefa, bool ApenasTarefa )
        {
            Valide( IdApp );
            var t = banco.Obtenha<TarefaApp>( CodigoTarefa );
            if( t != null )
            {
                t.Equipamentos = (t.Equipamentos ?? new EquipamentoApp[0]).Where( e => e.Codigo != CodigoEquipamento ).ToArray();
                banco.Salve( t );
            }
            var eq = banco.Obtenha<EquipamentoApp>( CodigoEquipamento );
            if( eq != null && !ApenasTarefa )
            {
                eq.CodigoClienteAssociado = 0;
                banco.Salve( eq );
            }
        }

        #endregion

        #region despesas

        public TipoDespesaApp[] ObtenhaTiposDeDespesa( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return banco.Liste<TipoDespesaApp>().ToArray();
        }

        public DespesaApp[] ObtenhaDespesas( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return banco.Liste<DespesaApp>( CodigoUsuario, false ).ToArray();
        }

        public RetCadDespesa SalveDespesa( string IDApp, long CodigoDespesa, long CodigoUsuario, long TipoDespesa, string Data, double Valor, string Descricao, string Url, int Rotacao, string DescricaoTipo, string DataCriacao )
        {
            Valide( IDApp );
            var d = new DespesaApp { Codigo = CodigoDespesa, Tipo = TipoDespesa, Data = ServicoVelnevia.Data( Data ), Valor = Valor, Descricao = Descricao, UrlAnexo = Url, RotacaoAnexo = Rotacao };
            return new RetCadDespesa { CodigoDespesa = banco.Salve( d, CodigoDespesa > 0 && banco.Obtenha<DespesaApp>( CodigoDespesa ) != null ? CodigoDespesa : 0, CodigoUsuario ) };
        }

        public void ExclusaDespesa( string IDApp, long CodigoDespesa )
        {
            Valide( IDApp );
            banco.Exclua<DespesaApp>( CodigoDespesa );
        }

        public void EditeAnexoDespesa( string IDApp, long CodigoDespesa, int Rotacao, string Url )
        {
            Valide( IDApp );
            var d = banco.Obtenha<DespesaApp>( CodigoDespesa );
            if( d != null )
            {
                d.RotacaoAnexo = Rotacao;
                d.UrlAnexo = Url;
                banco.Salve( d, CodigoDespesa );
            }
        }

        #endregion
    }
}
