using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Clientes;
using QuaroTro.Telas.Views.Cliente;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Clients through ServicoDeCliente and the SOAP WebServiceCliente against stubs/Servidor,
    // as the client screens call them (their view models are not in the build yet).
    public class ClienteTests : TesteComLogin
    {
        private static ServicoDeCliente Servico => ServicoDeCliente.ObtenhaServico();

        // The list is downloaded again (ClienteViewModel.ForcaNovaSync) and searched by name and by CNPJ.
        [Fact]
        public async Task ListaBaixadaDeNovoEPesquisadaPeloNome()
        {
            Servico.ResetListaDeClientes();
            Assert.Empty( Servico.ObtenhaClientesApresentacao( "" ) );

            Assert.True( await Servico.DownloadListaDeClientesFromServerAsync() );

            Assert.Equal( 3, Servico.ObtenhaClientesApresentacao( "" ).Count );
            Assert.Equal( "Padaria Central", Assert.Single( Servico.ObtenhaClientesApresentacao( "padaria" ) ).Nome );
            Assert.Equal( "Clínica Bem Estar", Assert.Single( Servico.ObtenhaClientesApresentacao( "98.765.432/0001-98" ) ).Nome );
        }

        // The detail's ForcaNovaSync brings the client with its contacts from the server.
        [Fact]
        public async Task DetalheRecarregadoDoServidorComContatos()
        {
            Servico.ExcluaCliente( 1 );
            Assert.Null( Servico.ObtenhaCliente( 1L ) );

            await WebServiceCliente.CarregueCliente( 1, true );

            var cliente = Servico.ObtenhaCliente( 1L );
            Assert.Equal( "Padaria Central", cliente.Nome );
            Assert.Equal( "João Padeiro", Assert.Single( Servico.ConsultarTodosContatosCliente( 1, cliente.CodigoInterno ) ).Nome );
        }

        // A new client gets its server code, an edit saved on the device goes up with the sync,
        // and a later download brings the edited client back.
        [Fact]
        public async Task NovoClienteSalvoNoServidorEEdicaoSobePelaSync()
        {
            var novo = await Servico.SalveClienteFromApp( new Cliente { Nome = "Oficina Nova", Endereco = "Rua A, 1", Latitude = -23.5, Longitude = -46.6, Contato = "(11) 1111-1111", Email = "a@b.example", CPFouCnpj = "11222333000181" } );
            Assert.True( novo.CodigoAbsoluto > 3 );
            Assert.Equal( novo.CodigoAbsoluto, Servico.ObtenhaCliente( novo.CodigoInterno ).CodigoAbsoluto );

            Servico.AtualizeCliente( novo.CodigoInterno, novo.CodigoAbsoluto, "Oficina Renovada", "Rua B, 2", novo.Contato, novo.Email, -23.6, -46.7, "", 0, "", novo.CPFouCnpj, false );
            Assert.Single( Servico.ObtenhaEdicoesNaoEnviadasServer() );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ) );
            Assert.Empty( Servico.ObtenhaEdicoesNaoEnviadasServer() );

            Servico.ExcluaCliente( novo.CodigoAbsoluto );
            await WebServiceCliente.CarregueCliente( novo.CodigoAbsoluto, true );
            var lido = Servico.ObtenhaCliente( novo.CodigoAbsoluto );
            Assert.Equal( "Oficina Renovada", lido.Nome );
            Assert.Equal( "Rua B, 2", lido.Endereco );
        }

        // A new contact gets its server code; an edited one goes up with the sync.
        [Fact]
        public async Task ContatoNovoEEditadoChegamAoServidor()
        {
            var cliente = Servico.ObtenhaCliente( 2L );
            var contato = new ContatoCliente( 0, Guid.NewGuid(), 0, 2, "Pedro Novo", "pedro@bemestar.example", "(11) 97777-0000", "Técnico", false ) { CodigoInternoCliente = cliente.CodigoInterno };
            contato.CodigoInterno = Servico.SalveContatoCliente( contato );
            await Servico.SalveContatoClienteFromAppAsync( contato );
            Assert.True( contato.CodigoAbsoluto > 0 );

            contato.Telefone = "(11) 96666-0000";
            Servico.AtualizeContatoCliente( contato );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ) );
            Assert.Empty( Servico.ObtenhaContatosEditadosNaoEnviadosServer() );

            Servico.ExcluaCliente( 2 );
            await WebServiceCliente.CarregueCliente( 2, true );
            var lidos = Servico.ConsultarTodosContatosCliente( 2, Servico.ObtenhaCliente( 2L ).CodigoInterno );
            Assert.Equal( "(11) 96666-0000", lidos.Single( c => c.Nome == "Pedro Novo" ).Telefone );
        }

        // A contact saved on the device but not yet sent survives the client coming again from the server.
        [Fact]
        public async Task ContatoNaoEnviadoFicaAposRecarregarOCliente()
        {
            var cliente = Servico.ObtenhaCliente( 2L );
            var contato = new ContatoCliente( 0, Guid.NewGuid(), 0, 2, "Pedro Novo", "pedro@bemestar.example", "(11) 97777-0000", "Técnico", false ) { CodigoInternoCliente = cliente.CodigoInterno };
            Servico.SalveContatoCliente( contato );

            await WebServiceCliente.CarregueCliente( 2, true );

            Assert.Contains( Servico.ConsultarTodosContatosCliente( 2, cliente.CodigoInterno ), c => c.Nome == "Pedro Novo" );
        }

        // A client edited on the device but not yet sent keeps the edit when the server's list of clients is saved.
        [Fact]
        public void EdicaoNaoEnviadaFicaAoSalvarAListaDoServidor()
        {
            var cliente = Servico.ObtenhaCliente( 1L );
            Servico.AtualizeCliente( cliente.CodigoInterno, 1, "Padaria Renovada", cliente.Endereco, cliente.Contato, cliente.Email, cliente.Latitude, cliente.Longitude, cliente.Complemento, cliente.CodigoSegmento, cliente.CodigosGrupoCliente, cliente.CPFouCnpj, false );

            Servico.InsiraOuAtualizeCliente( new[] { cliente }.ToList() );

            Assert.Equal( "Padaria Renovada", Servico.ObtenhaCliente( 1L ).Nome );
        }

        // A note is saved, edited and deleted on the device; each step reaches the server by sync.
        [Fact]
        public async Task AnotacaoCriadaEditadaEExcluidaPelaSync()
        {
            var nota = new AnotacaoCliente( 0, 101, 1, "Forno com ruído", DateTime.Now, false );
            nota.CodigoInterno = Servico.SalveAnotacao( nota );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ) );
            nota = Servico.ObtenhaAnotacao( nota.CodigoInterno );
            Assert.True( nota.CodigoAbs > 0 );

            Servico.AtualizeAnotacao( nota.CodigoInterno, "Forno consertado" );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ) );
            Assert.Empty( Servico.ObtenhaAnotacoesNaoEnviadasServer() );

            Servico.ExcluaCliente( 1 );
            await WebServiceCliente.CarregueCliente( 1, true );
            Assert.Equal( "Forno consertado", Assert.Single( Servico.ObtenhaAnotacoes( 1, Enumeradores.FiltroTipoAnotacao.Todas, 0 ) ).Anotacao );

            nota = Servico.ObtenhaAnotacoes( 1, Enumeradores.FiltroTipoAnotacao.Todas, 0 ).Single();
            Servico.ExcluaAnotacao( nota.CodigoInterno, false );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ) );
            Assert.Empty( Servico.ObtenhaAnotacoesExcluidasNaoEnviadasServer() );
            Servico.ExcluaCliente( 1 );
            await WebServiceCliente.CarregueCliente( 1, true );
            Assert.Empty( Servico.ObtenhaAnotacoes( 1, Enumeradores.FiltroTipoAnotacao.Todas, 0 ) );
        }

        // The client's task history is downloaded and listed, finished ones apart.
        [Fact]
        public async Task HistoricoDeTarefasDoClienteBaixado()
        {
            var tarefas = ServicoDeTarefa.ObtenhaServico();
            Assert.True( await tarefas.FacaDownloadHistoricoCliente( 1, 0 ) );

            var todas = tarefas.ObtenhaHistoricoCliente( 1, 0, 0, "", null );
            Assert.Equal( new long[] { 2, 3, 9 }, todas.Select( h => h.CodigoTarefa ).OrderBy( c => c ) );
            var finalizadas = tarefas.ObtenhaHistoricoCliente( 1, 0, 0, "", new System.Collections.Generic.List<Enumeradores.FiltroTarefasApp> { Enumeradores.FiltroTarefasApp.Finalizadas } );
            Assert.Equal( 2, Assert.Single( finalizadas ).CodigoTarefa );
        }

        // A file attached to a client is uploaded to the storage (through the upload the Android
        // start wires, UtilAmbienteAndroid) and registered; the client's download brings it back, listed
        // with its extension.
        [Fact]
        public async Task AnexoSobeEVoltaNoDownload()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( UtilAmbienteAndroid ).TypeHandle );
            var arquivo = Path.Combine( UtilDiretorio.DiretorioRaiz, "orcamento.txt" );
            File.WriteAllText( arquivo, "conteúdo do anexo" );
            var cliente = Servico.ObtenhaCliente( 1L );
            var anexo = new AnexoCliente( 0, cliente.CodigoInterno, 1, DateTime.Now, "", arquivo, 101, ".txt", false, true );
            anexo.Codigo = Servico.SalveAnexoCliente( anexo );

            await WebServiceCliente.SalveAnexoClienteAsync( anexo, true );
            Assert.True( Servico.ObtenhaAnexosNaoEnviados().Count == 0, AmbienteDeTeste.Excessoes() );

            Servico.ExcluaCliente( 1 );
            await WebServiceCliente.CarregueCliente( 1, true );
            var baixado = Assert.Single( Servico.ObtenhaAnexosCliente( Servico.ObtenhaCliente( 1L ).CodigoInterno, Enumeradores.FiltroAnexoCliente.Todos ) );
            Assert.Equal( "orcamento.txt", await baixado.ArquivoFullAsync() );
            var r = await WebServiceCliente.FacaDownloadAnexo( baixado, "copia" );
            Assert.Equal( "conteúdo do anexo", File.ReadAllText( r.Arquivo ) );
        }
    }

    // On the client screens: the detail's "Sincronizar" brings the client from the server, the notes'
    // search shows its "Minhas / De outros" filter, a download started on the attachments' list stops its spinner.
    public class ClienteTelaTests : TesteNaTela
    {
        private static ServicoDeCliente Servico => ServicoDeCliente.ObtenhaServico();

        [Fact]
        public async Task SincronizarTrazOClienteDoServidor()
        {
            var noServidor = banco.Obtenha<CydaTro.Velnevia_WebService.ClienteApp>( 1 );
            noServidor.Nome = "Padaria Central Nova";
            noServidor.Observacao = "Entrar pelos fundos";
            banco.Salve( noServidor, 1 );

            var tela = await Abra<ClienteShowViewModel, ClienteShowView>( Servico.ObtenhaCliente( 1L ), false );
            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<Button>().Single( b => b.Text == "Sincronizar" ).SendClicked() );

            Assert.True( await Alertou( "o download pode demorar" ) );
            Assert.True( await AmbienteDeTeste.Espere( () => Servico.ObtenhaCliente( 1L ).Nome == "Padaria Central Nova" ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => ((ClienteShowViewModel)tela.BindingContext).NomeCliente == "Padaria Central Nova" ), AmbienteDeTeste.Excessoes() );
            // The observation it brings shows its row in the screen's list.
            Assert.True( await AmbienteDeTeste.Espere( () => Servico.ObtenhaCliente( 1L ).Observacao == "Entrar pelos fundos" ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => Linha( tela, "Observação" ) != null ), AmbienteDeTeste.Excessoes() );
        }

        // The notes' list opened and closed, then opened again: a note saved from the open list shows there, and
        // the closed list is not reloaded.
        [Fact]
        public async Task AnotacaoSalvaRecarregaSoAListaAberta()
        {
            var fechada = (ClienteAnotacoesViewModel)(await Abra<ClienteAnotacoesViewModel, ClienteAnotacoesView>( Servico.ObtenhaCliente( 1L ) )).BindingContext;
            await Volte();
            var mudancas = 0;
            fechada.itemAnotacoes.CollectionChanged += ( s, e ) => mudancas++;

            var lista = (ClienteAnotacoesViewModel)(await Abra<ClienteAnotacoesViewModel, ClienteAnotacoesView>( Servico.ObtenhaCliente( 1L ) )).BindingContext;
            await AmbienteDeTeste.NaUi( () => lista.NovaAnotacao.Execute( null ) );
            var nova = (ClienteAnotacaoShowViewModel)(await Aberta<ClienteAnotacaoShowView>()).BindingContext;
            await AmbienteDeTeste.NaUi( () => { nova.DescricaoAnotacao = "Forno com ruído"; nova.Navegacao.SegundoBotao.Execute( null ); } );
            Assert.True( await AmbienteDeTeste.Espere( () => lista.itemAnotacoes.Any( c => c.Anotacao.Anotacao == "Forno com ruído" ) ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( 0, mudancas );
        }

        [Fact]
        public async Task PesquisaDeAnotacoesMostraOFiltro()
        {
            var tela = await Abra<ClienteAnotacoesPesquisaViewModel, ClienteAnotacoesPesquisaView>( Servico.ObtenhaCliente( 1L ) );
            var minhas = Descendentes( tela ).OfType<Button>().Single( b => b.Text == "Minhas" );
            Assert.True( await AmbienteDeTeste.Espere( () => ((VisualElement)minhas.Parent).IsVisible ) );

            // "Pesquisar" on the empty form does nothing; with a text typed after it, it searches.
            var vm = (ClienteAnotacoesPesquisaViewModel)tela.BindingContext;
            await AmbienteDeTeste.NaUi( () => vm.Navegacao.SegundoBotao.Execute( null ) );
            await AmbienteDeTeste.NaUi( () => { vm.TextoPesquisa = "Forno"; vm.Navegacao.SegundoBotao.Execute( null ); } );
            Assert.True( await AmbienteDeTeste.Espere( () => vm.ShowResultado ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Forno", vm.TextoPesquisa );
        }

        [Fact]
        public async Task DownloadDoAnexoParaOSpinner()
        {
            var arquivo = Path.Combine( UtilDiretorio.DiretorioRaiz, "orcamento.txt" );
            File.WriteAllText( arquivo, "conteúdo do anexo" );
            var anexo = new AnexoCliente( 0, Servico.ObtenhaCliente( 1L ).CodigoInterno, 1, DateTime.Now, "", arquivo, 101, ".txt", false, true );
            anexo.Codigo = Servico.SalveAnexoCliente( anexo );
            await WebServiceCliente.SalveAnexoClienteAsync( anexo, true );
            Servico.ExcluaCliente( 1 );
            await WebServiceCliente.CarregueCliente( 1, true );

            // The events as the Android start hands them on once a user is logged in (UtilAmbienteAndroid).
            QuaroTro.Util.Eventos.Instancia.Inicie();
            var tela = await Abra<ClienteAnexosViewModel, ClienteAnexosView>( Servico.ObtenhaCliente( 1L ) );
            var vm = (ClienteAnexosViewModel)tela.BindingContext;
            CelulaGenericaViewModel celula = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (celula = vm.itensAnexos.FirstOrDefault()) != null ), AmbienteDeTeste.Excessoes() );
            // A finger on the row, then "Fazer download" in its menu (the file is not on the phone since the client came down again).
            await AmbienteDeTeste.NaUi( () => Descendentes( tela ).OfType<ListView>().First().SelectedItem = celula );
            TapGestureRecognizer toque = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (toque = PopupNavigation.Instance.PopupStack.ToList().SelectMany( Descendentes ).OfType<View>().SelectMany( v => v.GestureRecognizers )
                .OfType<TapGestureRecognizer>().FirstOrDefault( t => (t.CommandParameter as ItemPopup)?.Titulo == "Fazer download" )) != null ) );
            await AmbienteDeTeste.NaUi( () => toque.Command.Execute( toque.CommandParameter ) );

            Assert.True( await AmbienteDeTeste.Espere( () => celula.Indicador == Enumeradores.IndicadorCellView.Nenhum && !celula.ShowProgressao ), AmbienteDeTeste.Excessoes() );
        }

        // A file without an extension still gets its row in the attachments' list.
        [Fact]
        public async Task AnexoSemExtensaoEntraNaLista()
        {
            var arquivo = Path.Combine( UtilDiretorio.DiretorioRaiz, "LEIAME" );
            File.WriteAllText( arquivo, "conteúdo do anexo" );
            var anexo = new AnexoCliente( 0, Servico.ObtenhaCliente( 1L ).CodigoInterno, 1, DateTime.Now, "", arquivo, 101, "", false, false );
            anexo.Codigo = Servico.SalveAnexoCliente( anexo );

            var tela = await Abra<ClienteAnexosViewModel, ClienteAnexosView>( Servico.ObtenhaCliente( 1L ) );
            var vm = (ClienteAnexosViewModel)tela.BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.itensAnexos.Any( c => c.Titulo == "LEIAME" ) ), AmbienteDeTeste.Excessoes() );
        }

        // A client's contact edited as its row's "Editar" opens it (the contact alone, no generic one): saved, the
        // editor hands the edited contact back.
        [Fact]
        public async Task ContatoDoClienteEditadoVoltaAoChamador()
        {
            var cliente = Servico.ObtenhaCliente( 1L );
            var contato = Servico.ConsultarTodosContatosCliente( 1, cliente.CodigoInterno ).Single();
            Task<ContatoGenerico> editado = null;
            await AmbienteDeTeste.NaUi( () => { editado = QuaroTro.Util.UtilContato.Instancia.NovoContato( cliente, null, contato ); } );
            var vm = (await Aberta<QuaroTro.Telas.Views.Contato.NovoContatoView>()).ViewModel;
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.Cargo = "Dono";
                vm.Navegacao.SegundoBotao.Execute( null );
            } );

            Assert.True( await Alertou( "Contato editado com sucesso" ), AmbienteDeTeste.Excessoes() );
            Assert.True( await AmbienteDeTeste.Espere( () => editado.IsCompleted ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( "Dono", editado.Result.Cargo );
            Assert.Equal( "Dono", Servico.ConsultarTodosContatosCliente( 1, cliente.CodigoInterno ).Single().Cargo );
        }

        // A client's new contact saved while the server can't be reached: stored once, the editor hands it back.
        [Fact]
        public async Task ContatoNovoSemServidorFicaUmaVezEVoltaAoChamador()
        {
            var cliente = Servico.ObtenhaCliente( 1L );
            Task<ContatoGenerico> novo = null;
            await AmbienteDeTeste.NaUi( () => { novo = QuaroTro.Util.UtilContato.Instancia.NovoContato( cliente ); } );
            var vm = (await Aberta<QuaroTro.Telas.Views.Contato.NovoContatoView>()).ViewModel;
            await AmbienteDeTeste.SemServidor( async () =>
            {
                await AmbienteDeTeste.NaUi( () => { vm.Nome = "Pedro Novo"; vm.Navegacao.SegundoBotao.Execute( null ); } );
                Assert.True( await Alertou( "Contato registrado com sucesso" ), AmbienteDeTeste.Excessoes() );
            } );

            Assert.True( await AmbienteDeTeste.Espere( () => novo.IsCompleted ), AmbienteDeTeste.Excessoes() );
            Assert.Single( Servico.ConsultarTodosContatosCliente( 1, cliente.CodigoInterno ), c => c.Nome == "Pedro Novo" );
        }
    }

    // A seeded client edited on its form keeps its group (a code) and the edit reaches the server; its CNPJ, typed
    // with the form's mask, is stored as digits and found by them.
    public class ClienteEdicaoNaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task ClienteSemeadoEditadoNaTela()
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L );
            await AmbienteDeTeste.NaUi( () => { _ = QuaroTro.Util.UtilCliente.Instancia.NovoCliente( false, cliente: cliente ); } );
            var vm = (QuaroTro.Telas.ViewModels.NovoClienteViewModel)(await Aberta<QuaroTro.Telas.Views.Cliente.NovoClienteView>()).BindingContext;
            Assert.True( await AmbienteDeTeste.Espere( () => vm.txtNomeCliente != null ), AmbienteDeTeste.Excessoes() );
            await AmbienteDeTeste.NaUi( () =>
            {
                vm.txtNomeCliente = "Padaria Pão Quente";
                vm.txtCPFCnpj = "11.444.777/0001-61";
                vm.Navegacao.SegundoBotao.Execute( null );
            } );
            Assert.True( await Alertou( "Cliente editado com sucesso" ), string.Join( " | ", alertas ) + AmbienteDeTeste.Excessoes() );
            Assert.Equal( ("Padaria Pão Quente", "1"), (ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L ).Nome, ServicoDeCliente.ObtenhaServico().ObtenhaCliente( 1L ).CodigosGrupoCliente) );
            Assert.Equal( 1, Assert.Single( ServicoDeCliente.ObtenhaServico().ObtenhaClientesApresentacao( "11444777000161" ) ).CodigoAbsoluto );
            Assert.True( await WebServiceCliente.SincronizeAsync( true ), AmbienteDeTeste.Excessoes() );
            Assert.Equal( ("Padaria Pão Quente", "1"), (banco.Obtenha<ClienteApp>( 1 ).Nome, banco.Obtenha<ClienteApp>( 1 ).GrupoCliente) );
        }
    }
}
