/*
 * Explains why a client's address needs attention and offers to correct it. The constructor fills
 * the texts through MostreInfo: an incomplete record takes priority over the task context. Corrige
 * either moves the client to the device position, using an address chosen from suggestions or
 * typed in, or completes the record through an address search. Resultado reports the outcome: true
 * when the flow moves on, even after an error, and false when the user goes back.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Endereco;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Enumeradores;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels
{
	public class ValidaEnderecoViewModel : BaseViewModel, INavegacaoView
	{
		#region Construtores
		public NavegacaoViewModel Navegacao { get; set; }
		ValidacaoEndereco ContextoValidacao { get; set; }
		Cliente Cliente { get; set; }
		Gps Posicao { get; set; }

		public ValidaEnderecoViewModel(Cliente C, Gps G, ValidacaoEndereco Contexto)
		{
			Cliente = C;
			Posicao = G;
			ContextoValidacao = Contexto;
			MostreInfo();
		}

		#endregion
		#region Propriedades
		/// <summary>
		/// A new Command is built on each read; its branch on CadastroCompleto matches the texts
		/// MostreInfo picked.
		/// </summary>
		public Command Corrige => new(CorrigeEndereco);
		public Command<bool> Resultado { get; set; }

		string _txtExplicacao;
		public string txtExplicacao { get => _txtExplicacao; set => SetProperty(ref _txtExplicacao, value); }


		string _txtComoResolver;
		public string txtComoResolver { get => _txtComoResolver; set => SetProperty(ref _txtComoResolver, value); }


		string _txtBotao;
		public string txtBotao { get => _txtBotao; set => SetProperty(ref _txtBotao, value); }

		public void PosConstrutor()
		{
			Navegacao.ClicouVoltar = () =>
			{
				Resultado?.Execute(false);
			};
		}

		public Command NaoCorrige => new(() =>
		{
			Resultado?.Execute(true);
		});
		#endregion
		#region Metodos

		private void CorrigeEndereco()
		{
			if (Cliente.CadastroCompleto)
			{
				AtualizeClienteParaLocalizacaoAtual();
			}
			else
			{
				CompleteCadastroCliente();
			}
		}

		/// <summary>
		/// Being async void, nothing awaits it, so errors are handled here and still report true.
		/// Declining the confirmation also reports true, while getting no address shows an alert
		/// and reports nothing, leaving the screen open.
		/// </summary>
		async void AtualizeClienteParaLocalizacaoAtual()
		{
			try
			{
				Endereco enderecoAtual = await ObtenhaEnderecoClienteByPosicaoOuInformado();
				if (enderecoAtual != null)
				{
					bool confirmouTroca = await UtilDisplayAlert.DisplayAlertYesNo(
						"O administrador do sistema e os gestores ficarão sabendo que o endereço do cliente foi alterado. Deseja continuar?", "Velnevia", "Sim", "Não");

					if (confirmouTroca)
					{
						// The device coordinates are saved, not the chosen address's, so the
						// client is placed where the worker stands.
						await AltereEnderecoDoClienteAsync(enderecoAtual.EnderecoToSave, Posicao.Latitude, Posicao.Longitude, enderecoAtual.Complemento);
					}
					Resultado?.Execute(true);
				}
				else
				{
					await UtilDisplayAlert.DisplayAlertOk("Não foi possível continuar, precisamos que você informe o endereço do cliente");
				}
			}
			catch (Exception ex)
			{
				Resultado?.Execute(true);
				UtilEx.MostreExTela(ex);
			}
		}

		/// <summary>
		/// Declared async but awaits nothing, so the update call runs synchronously; the last
		/// argument is true when CodigoAbsoluto is zero or less. Afterwards a location request
		/// event is raised with reason Outros.
		/// </summary>
		async Task AltereEnderecoDoClienteAsync(string Endereco, double Latitude, double Longitude, string Complemento)
		{
			ServicoDeCliente.ObtenhaServico().AtualizeCliente(
				Cliente.CodigoInterno, Cliente.CodigoAbsoluto, Cliente.Nome, Endereco, Cliente.Contato, Cliente.Email,
				Latitude, Longitude, Complemento, Cliente.CodigoSegmento, Cliente.CodigosGrupoCliente, Cliente.CPFouCnpj,
				Cliente.CodigoAbsoluto <= 0);

			CentralDeEventos.LanceEventoSolicitacaoLocalizacao(RazaoSolicitacaoPosicao.Outros);
		}

		/// <summary>
		/// Position-based suggestions come first; with none, it falls back to manual entry. The
		/// catch rethrows unchanged.
		/// </summary>
		async Task<Endereco> ObtenhaEnderecoClienteByPosicaoOuInformado()
		{
			try
			{
				List<Endereco> Sugestoes = await GetSugestoesDeEnderecoByPosicao();
				if (Sugestoes.Count > 0)
				{
					return await EscolhaEndereco(Sugestoes);
				}
				else
				{
					return await Util.UtilEnderecoMobile.Instancia.InformeEndereco();
				}
			}
			catch (Exception)
			{

				throw;
			}
		}

		/// <summary>
		/// Turns the callback-driven view into a Task. A non-null pick pops the view before
		/// completing; a null pick completes with null without navigating. Choosing to type pops
		/// first, then waits for manual entry. TrySetResult keeps a second callback from throwing.
		/// The push is posted to the main thread, so the task is returned before the view appears.
		/// </summary>
		Task<Endereco> EscolhaEndereco(List<Endereco> Sugestoes)
		{
			TaskCompletionSource<Endereco> Ret = new();
			EscolhaEnderecoView View = VelneviaNavegacao.ObtenhaView<EscolhaEnderecoViewModel, EscolhaEnderecoView>(Sugestoes);
			View.ViewModel.Endereco = e =>
				{
					if (e != null)
					{
						VelneviaNavegacao.Voltar(true);
					}
					Ret.TrySetResult(e);
				};
			View.ViewModel.InformeEndereco = async () =>
				{
					VelneviaNavegacao.Voltar(true);
					Endereco e = await Util.UtilEnderecoMobile.Instancia.InformeEndereco();
					Ret.TrySetResult(e);
				};
			Device.BeginInvokeOnMainThread(async () =>
			{
				await VelneviaNavegacao.PushNavegacao<EscolhaEnderecoView>(View, true);
			});
			return Ret.Task;
		}

		/// <summary>
		/// Runs the lookup under a progress indicator; any lookup failure becomes an empty list, so
		/// the caller falls back to manual entry instead of failing.
		/// </summary>
		async Task<List<Endereco>> GetSugestoesDeEnderecoByPosicao()
		{
			TaskCompletionSource<List<Endereco>> Ret = new();
			await UtilProgressao.InvokeShowAsync("Obtendo endereços", async () =>
			{
				await Task.CompletedTask;
				try
				{
					List<Endereco> Enderecos = await AmbienteForms.Instancia.PesquiseEnderecoAsync(Posicao.Latitude, Posicao.Longitude);
					Ret.TrySetResult(Enderecos);
				}
				catch (Exception)
				{
					Ret.TrySetResult(new List<Endereco>());
				}
			});

			return await Ret.Task;
		}

		/// <summary>
		/// Unlike the relocation path, the saved coordinates come from the search result; a null
		/// result reports nothing and leaves the screen open.
		/// </summary>
		async void CompleteCadastroCliente()
		{
			try
			{
				Endereco Resultado = await Util.UtilEnderecoMobile.Instancia.Pesquise(Posicao);
				if (Resultado != null)
				{
					await AltereEnderecoDoClienteAsync(Resultado.EnderecoToSave, Resultado.Latitude, Resultado.Longitude, Resultado.Complemento);
					this.Resultado?.Execute(true);
				}
			}
			catch (Exception ex)
			{
				this.Resultado?.Execute(true);
				UtilEx.MostreExTela(ex);
			}
		}

		/// <summary>
		/// Both handled contexts show the same texts; any other context sets only the button text,
		/// leaving the explanation empty.
		/// </summary>
		void MostreInfo()
		{
			if (!ShowInfoEnderecoIncompleto())
			{
				txtBotao = "Confirmo que estou no local";
				switch (ContextoValidacao)
				{
					case ValidacaoEndereco.ByTarefaNoLocal:
						ShowInfoByTarefaNoLocal();
						break;
					case ValidacaoEndereco.InsercaoDadosTarefaNaoIniciada:
						// The record is complete here, so the screen opened because the worker is
						// away from the address, as in the task-on-site case.
						ShowInfoByTarefaNoLocal();
						break;
				}
			}
		}

		void ShowInfoByTarefaNoLocal()
		{
			txtExplicacao = "Parece que o endereço do cliente que você escolheu está errado ou você não está no local.";
			txtComoResolver = "Se você estiver no local, podemos alterar o endereço do cliente para sua localização atual.";
		}

		bool ShowInfoEnderecoIncompleto()
		{
			if (!Cliente.CadastroCompleto)
			{
				txtExplicacao = "O cliente está com o cadastro incompleto.";
				txtComoResolver = "Você pode completar o cadastro, utilizando sua localização atual caso esteja no cliente ou pesquisando o endereço.";
				txtBotao = "Completar cadastro";
				return true;
			}
			return false;
		}
		public void Reload(Enumeradores.Reload r, object o)
		{
		}
		#endregion
	}
}
