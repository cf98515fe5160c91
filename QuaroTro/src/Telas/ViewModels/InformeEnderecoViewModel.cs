/*
 * Collects a manually typed address and returns it through the Endereco callback. PosConstrutor,
 * which needs Navegacao already set, wires the navigation bar: going back reports null, and the
 * "Pronto" button runs FinalizeInforme. FinalizeInforme validates the fields and, on success,
 * passes an Endereco whose NomeLocal is the formatted EnderecoFull.
 */
using CydaTro.Objetos;
using CydaTro.Utilidades;
using QuaroTro.Telas.ViewModels.Interfaces;
using System;
using Xamarin.Forms;
using QuaroTro.Util;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels
{
	public class InformeEnderecoViewModel : BaseViewModel, INavegacaoView
	{
		/// <summary>
		/// Receives null when the user goes back, or a filled Endereco after validation passes; if
		/// unset, the result is dropped.
		/// </summary>
		public Action<Endereco> Endereco { get; set; }
		public NavegacaoViewModel Navegacao { get; set; }

		#region Init
		public InformeEnderecoViewModel(Gps posicaoAtual = null)
		{
			// GPS counts as working only when a position was given and neither coordinate is
			// exactly zero, so (0, -46.6) gives false.
			GpsFuncionando = posicaoAtual != null && posicaoAtual.Latitude != 0 && posicaoAtual.Longitude != 0;
		}

		public void PosConstrutor()
		{
			Navegacao.ClicouVoltar = () =>
			{
				Endereco?.Invoke(null);
			};
			Navegacao.TextoSegundoBotao = "Pronto";
			Navegacao.SegundoBotao = new Command(FinalizeInforme);
		}
		#endregion

		#region Propriedades
		private string _Cep;
		public string Cep
		{
			get => _Cep;
			set
			{
				SetProperty(ref _Cep, value);
			}
		}

		private string _Rua;
		public string Rua
		{
			get => _Rua;
			set
			{
				SetProperty(ref _Rua, value);
			}
		}

		private string _Bairro;
		public string Bairro
		{
			get => _Bairro;
			set
			{
				SetProperty(ref _Bairro, value);
			}
		}

		private string _Complemento;
		public string Complemento
		{
			get => _Complemento;
			set
			{
				SetProperty(ref _Complemento, value);
			}
		}

		private string _Cidade;
		public string Cidade
		{
			get => _Cidade;
			set
			{
				SetProperty(ref _Cidade, value);
			}
		}

		private string _Estado;
		public string Estado
		{
			get => _Estado;
			set
			{
				SetProperty(ref _Estado, value);
			}
		}

		private bool _gpsFuncionando;
		public bool GpsFuncionando
		{
			get => _gpsFuncionando;
			set
			{
				SetProperty(ref _gpsFuncionando, value);
			}
		}

		public string EnderecoFull
		{
			get
			{
				var CepAdicional = string.IsNullOrEmpty(Cep) ? "" : $" , CEP: {Cep}";
				// Read by FinalizeInforme only after validation, so Estado is non-empty here; e.g.
				// Rua "A", Bairro "B", Cidade "C", Estado "sp", Cep "12345678" gives "A, B, C-SP
				// , CEP: 12345678".
				return $"{Rua}, {Bairro}, {Cidade}-{Estado.ToUpper()} {CepAdicional}";
			}
		}
		#endregion

		#region Metodos
		/// <summary>
		/// Exceptions from validation, the callback or tracing are shown on screen instead of
		/// propagating; tracing runs only after the callback returns.
		/// </summary>
		void FinalizeInforme()
		{
			try
			{
				if (InfoEnderecoOk())
				{
					Endereco endereco = new()
					{
						NomeLocal = EnderecoFull,
						Complemento = Complemento
					};
					Endereco?.Invoke(endereco);
					UtilTrace.Instancia.TraceAcao("Informe endereço manual");
				}
			}
			catch (Exception ex)
			{
				UtilEx.MostreExTela(ex);
			}
		}

		/// <summary>
		/// Checks run in this fixed order and stop at the first failure, so the user sees one alert
		/// at a time; Cep is optional and checked only when filled.
		/// </summary>
		bool InfoEnderecoOk()
		{
			if (string.IsNullOrEmpty(Rua))
			{
				UtilDisplayAlert.DisplayAlertOk("Informe o nome da rua");
				return false;
			}
			if (string.IsNullOrEmpty(Bairro))
			{
				UtilDisplayAlert.DisplayAlertOk("Informe o nome do bairro");
				return false;
			}
			if (string.IsNullOrEmpty(Cidade))
			{
				UtilDisplayAlert.DisplayAlertOk("Informe o nome da cidade");
				return false;
			}
			if (string.IsNullOrEmpty(Estado))
			{
				UtilDisplayAlert.DisplayAlertOk("Informe a UF do estado");
				return false;
			}
			if (!UtilEndereco.Instancia.EstadoEhValido(Estado))
			{
				UtilDisplayAlert.DisplayAlertOk("A UF informada é inválida");
				return false;
			}
			if (!string.IsNullOrEmpty(Cep) && !CepEhValido())
			{
				return false;
			}
			return true;
		}

		bool CepEhValido()
		{
			// Only the length is checked: "12345678" (8) and "12345-678" (9) pass, as would any 8
			// or 9 characters.
			if (Cep?.Length == 8 || Cep?.Length == 9)
			{
				//nao faz nada, e ok
			}
			else
			{
				UtilDisplayAlert.DisplayAlertOk("O CEP está no formato inválido");
				return false;
			}
			return true;
		}
		public void Reload(Reload r, object o)
		{
		}
		#endregion
	}
}
