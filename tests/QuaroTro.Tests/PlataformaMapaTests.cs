using System;
using System.Linq;
using System.Threading.Tasks;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QuaroTro.Tests
{
    // Team map for a manager, through ServicoDeGps and WebServiceUsuario as MapaGoogleViewModel's
    // Sincronize and Filtre call them (the view model is not in the build yet), against stubs/Servidor.
    public class PlataformaMapaTests : TesteComLogin
    {
        protected override string Login => "gestor";

        // The map's pins: each user of the account with the last position the GPS API received and its
        // battery; the team filter lists the manager's teams.
        [Fact]
        public async Task MapaMostraUltimaPosicaoDaEquipe()
        {
            banco.Salve( "GpsSoap", JObject.FromObject( new { CodigoUsuario = 101, Latitude = -23.55, Longitude = -46.63, DataPosicao = DateTime.Now.AddMinutes( -2 ), NivelBateria = 64 } ), 0, 101 );

            var pinos = await ServicoDeGps.ObtenhaServico().GetResumoGpsAppGestor();

            var tecnica = pinos.Single( p => p.CodigoUser == 101 );
            Assert.Equal( -23.55, tecnica.Latitude, 3 );
            Assert.Equal( 64, tecnica.Bateria );
            Assert.Contains( pinos, p => p.CodigoUser == 102 && p.Online );
            Assert.Equal( "Equipe Centro", Assert.Single( await WebServiceUsuario.GetEquipesUser() ).Descricao );
        }

        // With no position on the phone yet, the map centres on its fixed point: latitude and longitude of the same place.
        [Fact]
        public void MapaSemPosicaoCentraNoPontoFixo()
        {
            Assert.Null( UtilGps.UltimaPosicao );

            var centro = CydaTro.Objetos.Gps.GetLatLngCentro();

            Assert.Equal( -16.687, centro.Latitude, 3 );
            Assert.Equal( -49.265, centro.Longitude, 3 );
        }
    }
}
