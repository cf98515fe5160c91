using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace QuaroTro.Tests
{
    // The start: the phone (stubs/Aparelho) starts the app on a fresh data folder and shows the login page;
    // an empty field keeps it there; a second start opens on the database the first one made.
    public class AparelhoTests
    {
        // The phone from its own build output (bin/<configuração>/net10.0 as this test's), with its own dependencies.
        private static string Aparelho()
        {
            var saida = new DirectoryInfo( AppContext.BaseDirectory.TrimEnd( Path.DirectorySeparatorChar ) );
            var raiz = saida;
            while( !File.Exists( Path.Combine( raiz.FullName, "QuaroTro.sln" ) ) )
                raiz = raiz.Parent;
            return Path.Combine( raiz.FullName, "stubs", "Aparelho", "bin", saida.Parent.Name, saida.Name, "Aparelho.dll" );
        }

        private static string Rode( string pasta, string comandos )
        {
            var psi = new ProcessStartInfo( "dotnet", "\"" + Aparelho() + "\"" )
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            psi.Environment["QUAROTRO_DADOS"] = pasta;
            using( var p = Process.Start( psi ) )
            {
                var saida = p.StandardOutput.ReadToEndAsync();
                p.StandardError.ReadToEndAsync();
                p.StandardInput.Write( comandos );
                p.StandardInput.Close();
                Assert.True( p.WaitForExit( 120000 ) );
                return saida.Result;
            }
        }

        [Fact]
        public void PartidaMostraOLoginCampoVazioNaoEntraESegundaPartidaUsaOMesmoBanco()
        {
            var pasta = AmbienteDeTeste.NovaPasta();

            var tela = Rode( pasta, "type 1 tecnico\ntap 3\nwait 1\nquit\n" );
            Assert.Contains( "[LoginPage]", tela );
            Assert.Contains( "1 campo \"Usuário\": \"\"", tela );
            Assert.Contains( "2 campo \"Senha\": \"\"", tela );
            Assert.Contains( "3 botão \"Entrar\"", tela );
            Assert.Contains( "1 campo \"Usuário\": \"tecnico\"", tela );
            Assert.DoesNotContain( "alerta", tela );
            Assert.DoesNotContain( "[HomePage]", tela );

            var banco = Directory.GetFiles( pasta, "*.db3", SearchOption.AllDirectories );
            Assert.Single( banco );
            using( var db = new SQLite.SQLiteConnection( banco[0] ) )
                db.Execute( "create table tbMarcaDoTeste (Marca text)" );

            Assert.Contains( "[LoginPage]", Rode( pasta, "quit\n" ) );
            using( var db = new SQLite.SQLiteConnection( banco[0] ) )
            {
                Assert.Equal( 0, db.ExecuteScalar<int>( "select count(*) from tbMarcaDoTeste" ) );
                Assert.Equal( 1, db.ExecuteScalar<int>( "select count(*) from tbAmbiente" ) );
            }
        }
    }
}
