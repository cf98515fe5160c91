/*
 * Builds the question list's header in code and binds the list to the view model's question
 * collection. The header stacks the questionnaire name, an equipment picker, a required-equipment
 * warning, two filter buttons and an empty-list message. Inside the picker, data triggers on the
 * view model's Equipamento switch between a "select" prompt and the chosen equipment's details
 * with a clear button. Every binding is by path, so it resolves against the binding context the
 * list and header receive.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class TarefaRelatorioResponderQuestionarioIOSView : ContentView
    {
		/// <summary>
		/// listQuestionario must already exist when this runs, or the first line throws. Assigning
		/// Header replaces any header set before.
		/// </summary>
		private void MontarCabecalho()
		{
			listQuestionario.SetBinding(ItemsView.ItemsSourceProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.ListaPergunta));

			var lblNomeQuestionario = new Label { FontAttributes = FontAttributes.Bold };
			lblNomeQuestionario.SetBinding(Label.TextProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.NomeQuestionario));

			// Starts hidden. Its trigger shows it only while Equipamento is null.
			var lblSelecionarEquipamento = new Label { Text = "Selecionar equipamento", IsVisible = false };
			lblSelecionarEquipamento.Triggers.Add(CriarGatilhoEquipamento(typeof(Label), true));

			var lblNomeEquipamento = new Label { FontAttributes = FontAttributes.Bold };
			lblNomeEquipamento.SetBinding(Label.TextProperty, "Equipamento.Nome");

			var lblIdentificadorEquipamento = new Label();
			lblIdentificadorEquipamento.SetBinding(Label.TextProperty, "Equipamento.Identificador");
			// Only an exactly empty identifier matches this trigger value. A null identifier does
			// not match, so the label stays visible with no text.
			lblIdentificadorEquipamento.Triggers.Add(new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Equipamento.Identificador"),
				Value = string.Empty,
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
			});

			var dadosEquipamento = new StackLayout { Spacing = 2, Children = { lblNomeEquipamento, lblIdentificadorEquipamento } };
			// Gets the opposite trigger from the prompt, so the name block and clear button hide
			// while no equipment is chosen.
			dadosEquipamento.Triggers.Add(CriarGatilhoEquipamento(typeof(StackLayout), false));

			var btnLimparEquipamento = new Button { Text = "Limpar" };
			btnLimparEquipamento.SetBinding(Button.CommandProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.LimparEquipamentoCommand));
			btnLimparEquipamento.Triggers.Add(CriarGatilhoEquipamento(typeof(Button), false));

			var gestoSelecionar = new TapGestureRecognizer();
			gestoSelecionar.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.SelecionarEquipamentoCommand));

			var conteudoEquipamento = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { lblSelecionarEquipamento, dadosEquipamento, btnLimparEquipamento }
			};
			// A tap anywhere on the row runs the select command. The clear button runs its own
			// bound command.
			conteudoEquipamento.GestureRecognizers.Add(gestoSelecionar);

			var frameEquipamento = new Frame { Padding = 10, HasShadow = false, Content = conteudoEquipamento };
			// Shows the whole picker only when the questionnaire is linked to equipment. The
			// warning label below is controlled separately.
			frameEquipamento.SetBinding(VisualElement.IsVisibleProperty, "Questionario.VinculadoEquipamento");

			var lblEquipamentoObrigatorio = new Label { Text = "Equipamento obrigatório", TextColor = Color.Red };
			lblEquipamentoObrigatorio.SetBinding(VisualElement.IsVisibleProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.MostrarMsgEquipamentoObrigatorio));

			var btnTodas = new Button { Text = "Todas" };
			btnTodas.SetBinding(Button.CommandProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.FiltrarTodas));

			var btnSemResposta = new Button { Text = "Sem resposta" };
			btnSemResposta.SetBinding(Button.CommandProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.FiltrarSemResposta));

			var filtros = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnTodas, btnSemResposta } };

			var lblListaVazia = new Label { Text = "Nenhuma pergunta encontrada", HorizontalTextAlignment = TextAlignment.Center };
			lblListaVazia.SetBinding(VisualElement.IsVisibleProperty, nameof(TarefaRelatorioResponderQuestionarioViewModel.ShowEmptyList));

			listQuestionario.Header = new StackLayout
			{
				Padding = 10,
				Children = { lblNomeQuestionario, frameEquipamento, lblEquipamentoObrigatorio, filtros, lblListaVazia }
			};
		}

		/// <summary>
		/// While Equipamento is null the trigger sets IsVisible to the flag. Otherwise the element
		/// keeps its own IsVisible value. For example, the prompt label passes true: with no
		/// equipment it shows, and once equipment is set it returns to its initial false.
		/// </summary>
		private static DataTrigger CriarGatilhoEquipamento(Type tipo, bool visivelSemEquipamento)
		{
			return new DataTrigger(tipo)
			{
				Binding = new Binding(nameof(TarefaRelatorioResponderQuestionarioViewModel.Equipamento)),
				Value = null,
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = visivelSemEquipamento } }
			};
		}
    }
}
