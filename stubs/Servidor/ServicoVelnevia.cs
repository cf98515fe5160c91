// Stand-in for the web service's operations (Velnevia_WebService.asmx): answers computed from the data in Banco.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using CydaTro.Velnevia_WebService;

namespace Servidor
{
    public partial class ServicoVelnevia : IServicoVelnevia
    {
        private readonly Banco banco;
        // The server's own address, base of the upload URLs it hands out.
        private readonly string urlBase;

        public ServicoVelnevia( Banco banco, string urlBase )
        {
            this.banco = banco;
            this.urlBase = urlBase;
        }

        // IDApp is "<Codigo>;<TokenAuth>" of the login in force; anything else is refused.
        private Conta Valide( string idApp )
        {
            var partes = (idApp ?? "").Split( ';' );
            Conta c = partes.Length == 2 && long.TryParse( partes[0], out long codigo ) ? banco.ObtenhaConta( codigo ) : null;
            if( c == null || c.Bloqueado || string.IsNullOrEmpty( c.Token ) || c.Token != partes[1] )
            {
                throw new FaultException( "IDApp inválido" );
            }
            return c;
        }

        private UsuarioApp Usuario( Conta c, bool logadoEmOutroAparelho )
        {
            var u = banco.Leia<UsuarioApp>( c.Json );
            u.TokenAuth = logadoEmOutroAparelho ? "" : c.Token;
            u.LogadoEmOutroAparelho = logadoEmOutroAparelho;
            return u;
        }

        #region login

        // Wrong login or password, or a blocked account: no user. A login held by another device: the user
        // with LogadoEmOutroAparelho, until DesconecteApp frees it.
        public UsuarioApp EfetueLoginApp( string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin )
        {
            var c = banco.ObtenhaConta( Login );
            if( c == null || c.Senha != Senha || c.Bloqueado )
            {
                return null;
            }
            if( !string.IsNullOrEmpty( c.Aparelho ) && c.Aparelho != IDAparelho )
            {
                return Usuario( c, true );
            }
            c.Aparelho = IDAparelho ?? "";
            c.Token = Guid.NewGuid().ToString( "N" );
            banco.Atualize( c );
            return Usuario( c, false );
        }

        public void DesconecteApp( string IDApp, string Login )
        {
            var c = banco.ObtenhaConta( Login );
            if( c != null )
            {
                c.Aparelho = "";
                c.Token = "";
                banco.Atualize( c );
            }
        }

        public UsuarioApp ObtenhaConfigUsuario( string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho )
        {
            var c = Valide( IdApp );
            return c.Login == user && c.Token == tokenAuth ? Usuario( c, false ) : null;
        }

        public string GetAuthWithReload( long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto )
        {
            var c = banco.ObtenhaConta( Login );
            if( c == null || c.Codigo != CodigoUser || c.Senha != Senha || c.Bloqueado )
            {
                throw new FaultException( "Usuário ou senha inválidos" );
            }
            if( string.IsNullOrEmpty( c.Token ) )
            {
                c.Token = Guid.NewGuid().ToString( "N" );
                banco.Atualize( c );
            }
            return c.Token;
        }

        public int GetTipoUser( string IDApp, long CodigoUser )
        {
            Valide( IDApp );
            var c = banco.ObtenhaConta( CodigoUser );
            return c == null ? 0 : banco.Leia<UsuarioApp>( c.Json ).TipoUsuario;
        }

        #endregion

        #region usuario

        // The colleagues: the other users of the same company.
        public UsuarioApp[] ObtenhaListaDeContatos( string IDApp, long CodigoUsuario )
        {
            var admin = banco.Leia<UsuarioApp>( Valide( IDApp ).Json ).CodigoAdmin;
            return banco.Contas().Select( c => banco.Leia<UsuarioApp>( c.Json ) ).Where( u => u.CodigoAdmin == admin && u.Codigo != CodigoUsuario ).ToArray();
        }

        public CargaHorariaApp ObtenhaCargaHoraria( string IDApp, long CodigoUsuario )
        {
            Valide( IDApp );
            return banco.Obtenha<CargaHorariaApp>( CodigoUsuario ) ?? banco.Liste<CargaHorariaApp>().FirstOrDefault();
        }

        public void AtualizePontoBase( string IDApp, long CodigoUser, double Latitude, double Longitude )
        {
            AltereUsuario( Valide( IDApp ), u => { u.LatitudeBase = Latitude; u.LongitudeBase = Longitude; } );
        }

        public void AtualizeFotoPerfilUser( string IDApp, long CodigoUser, string Url )
        {
            AltereUsuario( Valide( IDApp ), u => u.UrlFotoPerfil = Url );
        }

        private void AltereUsuario( Conta c, Action<UsuarioApp> altere )
        {
            var u = banco.Leia<UsuarioApp>( c.Json );
            altere( u );
            c.Json = Newtonsoft.Json.JsonConvert.SerializeObject( u );
            banco.Atualize( c );
        }

        public FormaPagamentoApp[] ObtenhaFormasPagamento( string IDApp, long CodigoUser, string UserToken )
        {
            Valide( IDApp );
            return banco.Liste<FormaPagamentoApp>().ToArray();
        }

        #endregion

        #region sessao, auditoria, alteracoes

        // The push endpoint id the server keeps for the device's token.
        public string RegSns( string IDApp, string Token, string LoginApp, int so )
        {
            var c = Valide( IDApp );
            return string.IsNullOrEmpty( Token ) ? "" : "endpoint/" + c.Codigo + "/" + Token;
        }

        public void CrieSessaoAwsSNS( string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice )
        {
            Valide( IDApp );
            banco.Salve( new Sessao { CodigoUsuario = CodigoUser, IDSessao = IDSessao, Token = Token, NomeAparelho = NomeAparelho, DataUltimaConexao = DataUltimaConexao }, CodigoUser );
        }

        public void LimpeSessaoByTokenAwsSns( string IDApp, long CodigoUsuario, string Token )
        {
            Valide( IDApp );
            if( banco.Obtenha<Sessao>( CodigoUsuario )?.Token == Token )
            {
                banco.Exclua<Sessao>( CodigoUsuario );
            }
        }

        public bool TesteConexao()
        {
            return true;
        }

        public void SalveOcorrenciaDeExcessao( string IDApp, int CodigoUser, string Data, string Excessao )
        {
            Valide( IDApp );
            banco.Salve( new Ocorrencia { CodigoUsuario = CodigoUser, Data = Data, Texto = Excessao }, 0 );
        }

        public void SalveAuditoriaApp( string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria )
        {
            Valide( IDApp );
            banco.Salve( new Ocorrencia { CodigoUsuario = CodigoUsuario, Data = Data, Texto = "auditoria " + NomeAparelho + " " + VersaSo + " bateria " + NivelBateria + " " + Observacao }, 0 );
        }

        public void ProcesseAlteracao( string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento )
        {
            Valide( IDApp );
            banco.Exclua<Alteracao>( CodigoAlteracao );
        }

        public void ProcesseListaAlteracoes( string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento )
        {
            Valide( IDApp );
            foreach( var a in Alteracoes ?? new long[0] )
            {
                banco.Exclua<Alteracao>( a );
            }
        }

        #endregion
    }

    // What the service keeps besides the app's data classes.
    public class Sessao
    {
        public long CodigoUsuario { get; set; }
        public string IDSessao { get; set; }
        public string Token { get; set; }
        public string NomeAparelho { get; set; }
        public string DataUltimaConexao { get; set; }
    }

    public class Ocorrencia
    {
        public long CodigoUsuario { get; set; }
        public string Data { get; set; }
        public string Texto { get; set; }
    }

    // A change waiting for the app (NotificacaoApp JSON), until the app acknowledges it.
    public class Alteracao
    {
        public long Codigo { get; set; }
        public long CodigoUsuario { get; set; }
        public string Json { get; set; }
    }
}
