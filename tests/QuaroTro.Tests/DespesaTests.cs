using System;
using System.Linq;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Velnevia_WebService;
using CydaTro.WebServiceSoap;
using Xamarin.Forms;
using Xunit;

namespace QuaroTro.Tests
{
    // Expenses through ServicoDeDespesa and the SOAP WebServiceDespesa against stubs/Servidor, as
    // DespesaViewModel.Salvar and the row's ExclueDespesa call them (neither is in the build yet).
    public class DespesaTests : TesteComLogin
    {
        private static ServicoDeDespesa Servico => ServicoDeDespesa.Instancia;

        // A new expense is listed under its type and goes up with the sync; an edit goes up the same way;
        // deleted on the phone, it leaves the server too.
        [Fact]
        public async Task DespesaNovaEditadaEExcluidaChegamAoServidor()
        {
            var hoje = DateTime.Today.AddHours( 12 );
            var despesa = new Despesa( 0, 2, hoje, "Almoço com cliente", 42.5, false );
            Assert.True( await Servico.SalveDespesaAsync( despesa ) );
            var grupo = Assert.Single( await Servico.ObtenhaDespesasAgrupadas( hoje ) );
            Assert.Equal( "Alimentação", grupo.TipoDeDespesa.Descricao );

            Assert.True( await WebServiceDespesa.SincronizeAsync( true ) );
            var codigo = Servico.ObtenhaDespesa( despesa.Codigointerno ).Codigo;
            Assert.Equal( 42.5, banco.Obtenha<DespesaApp>( codigo ).Valor );

            despesa = Servico.ObtenhaDespesa( despesa.Codigointerno );
            despesa.Valor = 55;
            despesa.Sync = false;
            Assert.True( await Servico.EditeDespesaAsync( despesa ) );
            Assert.True( await WebServiceDespesa.SincronizeAsync( true ) );
            Assert.Equal( 55, banco.Obtenha<DespesaApp>( codigo ).Valor );
            Assert.Single( banco.Liste<DespesaApp>() );

            Assert.True( Servico.ExcluaDespesa( despesa.Codigointerno ) );
            Assert.Empty( await Servico.ObtenhaDespesasAgrupadas( hoje ) );
            Assert.True( await AmbienteDeTeste.Espere( () => banco.Obtenha<DespesaApp>( codigo ) == null ), AmbienteDeTeste.Excessoes() );
        }

        // A receipt replaced on an edit reloads as itself, not as the receipt it replaced.
        [Fact]
        public async Task ComprovanteTrocadoNaEdicaoRecarregaASiMesmo()
        {
            var despesa = new Despesa( 0, 2, DateTime.Today.AddHours( 12 ), "Táxi", 30, false );
            Assert.True( await Servico.SalveDespesaAsync( despesa, new AnexoDespesa( 0, 0, "", 0, false, "recibo.jpg" ) ) );
            var novo = new AnexoDespesa( despesa.Codigointerno, 0, "", 0, false, "recibo-novo.jpg" );
            Assert.True( await Servico.EditeDespesaAsync( despesa, novo, true ) );

            Assert.Equal( "recibo-novo.jpg", novo.Reload().NomeArquivoTemp );
        }

        // A pending expense whose type the phone doesn't have is still listed in the sync details.
        [Fact]
        public async Task DespesaPendenteDeTipoAusenteApareceNosDetalhesDaSincronizacao()
        {
            var despesa = new Despesa( 0, 999, DateTime.Today.AddHours( 12 ), "Pedágio", 12.5, false );
            Assert.True( await Servico.SalveDespesaAsync( despesa ) );

            var item = Assert.Single( Servico.GetItensDespesaNotSync() );
            Assert.Equal( despesa.Codigointerno, item.CodigoObjeto );
        }
    }

    // Expenses on their screen: a tap on an expense type lists that type's expenses, each with "Editar" / "Excluir";
    // "Excluir", confirmed, deletes it on the phone.
    public class DespesaTelaTests : TesteNaTela
    {
        [Fact]
        public async Task TipoTocadoListaAsDespesasParaExcluir()
        {
            var despesa = new Despesa( 0, 2, DateTime.Today.AddHours( 12 ), "Almoço com cliente", 42.5, false );
            Assert.True( await ServicoDeDespesa.Instancia.SalveDespesaAsync( despesa ) );
            var lista = await Abra<QuaroTro.Telas.ViewModels.DespesaViewModel, QuaroTro.Telas.Views.Despesa.DespesaView>();
            var despesas = ((QuaroTro.Telas.ViewModels.DespesaViewModel)lista.BindingContext).Despesas;
            Assert.True( await AmbienteDeTeste.Espere( () => despesas.Count == 1 ), AmbienteDeTeste.Excessoes() );

            // The tap, with the day's query ending before the type's screen is built (it runs at once here; on the phone it
            // sometimes does).
            await AmbienteDeTeste.NaUi( () => Task.Factory.StartNew( () => Descendentes( lista ).OfType<Xamarin.Forms.ListView>().Single().SelectedItem = despesas[0],
                System.Threading.CancellationToken.None, TaskCreationOptions.None, new NaHora() ).Wait() );
            QuaroTro.Telas.ViewModels.DespesaViewModel doTipo = null;
            Assert.True( await AmbienteDeTeste.Espere( () => (doTipo = (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as QuaroTro.Telas.ViewModels.NavegacaoViewModel)?.Conteudo?.BindingContext as QuaroTro.Telas.ViewModels.DespesaViewModel) != null
                && doTipo.Despesas != despesas && !doTipo.IsBusy ), AmbienteDeTeste.Excessoes() );
            var linha = Assert.Single( doTipo.Despesas );
            Assert.Equal( "Almoço com cliente", linha.Descricao );

            await AmbienteDeTeste.NaUi( () => linha.ExclueDespesa.Execute( null ) );
            Assert.True( await AmbienteDeTeste.Espere( () => ServicoDeDespesa.Instancia.ObtenhaDespesasAgrupadas( despesa.Data ).Result.Count == 0 ), AmbienteDeTeste.Excessoes() );
        }

        private sealed class NaHora : TaskScheduler
        {
            protected override void QueueTask( Task t ) => TryExecuteTask( t );
            protected override bool TryExecuteTaskInline( Task t, bool naFila ) => TryExecuteTask( t );
            protected override System.Collections.Generic.IEnumerable<Task> GetScheduledTasks() => new Task[0];
        }
    }
}
