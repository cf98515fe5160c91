/*
 * Serves the shared GPS contract on Android by reporting whether the GPS and network location
 * providers are enabled and combining them into an operating mode. It also forwards position
 * requests to UtilGpsAndroid and opens the location settings screen. Instancia builds a new object
 * on every access, and the class keeps no state.
 */
using Android.Content;
using QuaroTro.Droid.Servico;

using QuaroTro.Controladores;

using CydaTro.Objetos;

using Android.Locations;
using System.Threading.Tasks;

namespace QuaroTro.Droid.Controladores
{
	public class ControladorDeGps : IControladorDeGps
	{

		private const int RequestEnableGps = 1;

		public static ControladorDeGps Instancia
		{
			get
			{
				return new ControladorDeGps();
			}
		}

		/// <summary>
		/// Queries the system LocationManager on each access; any exception is logged and reported
		/// as disabled.
		/// </summary>
		public bool ProviderGpsAtivo
		{
			get
			{
				try
				{

					LocationManager locationManager = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);
					return locationManager.IsProviderEnabled(LocationManager.GpsProvider);

				}
				catch (System.Exception ex)
				{

					UtilExcessao.TrateExcessao(ex);

				}

				return false;
			}
		}

		public bool ProviderNetworkAtivo
		{
			get
			{
				try
				{

					LocationManager locationManager = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);
					return locationManager.IsProviderEnabled(LocationManager.NetworkProvider);

				}
				catch (System.Exception ex)
				{

					UtilExcessao.TrateExcessao(ex);

				}

				return false;
			}
		}

		public void SolicitePosicao(Enumeradores.RazaoSolicitacaoPosicao Razao)
		{

			UtilGpsAndroid.SolicitePosicaoUser(Razao);

		}

		public async Task<Gps> GetPosicaoAtual()
		{
			return await UtilGpsAndroid.ObtenhaPosicaoAtualAssync();
		}

		/// <summary>
		/// Both providers off gives Inativo, both on gives AltaPrecisao, and exactly one on gives
		/// BaixaPrecisao. Each property is re-read, so the providers can be queried up to four
		/// times.
		/// </summary>
		public Enumeradores.OperacaoGps GetOperacaoGps()
		{

			if (!ProviderGpsAtivo && !ProviderNetworkAtivo)
				return Enumeradores.OperacaoGps.Inativo;
			else
				if (ProviderNetworkAtivo && ProviderGpsAtivo)
				return Enumeradores.OperacaoGps.AltaPrecisao;
			else
				return Enumeradores.OperacaoGps.BaixaPrecisao;

		}

		/// <summary>
		/// Failures while launching are shown on screen and rethrown.
		/// </summary>
		public Task<bool> AbraConfigGps()
		{
			try
			{

				var activity = MainActivity.Activity;
				var result = new ActivityResultListener(activity);
				var openSettingsIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
				activity.StartActivityForResult(openSettingsIntent, RequestEnableGps);
				return result.TaskBool;

			}
			catch (System.Exception ex)
			{

				UtilEx.MostreExTela(ex);
				throw;

			}
		}
    }
}
