// Stand-in for the server side of the web service contract (003_CydaTro/src/Velnevia_WebService/Velnevia_WebServiceSoap.cs):
// the operations the app calls, same names, parameters and actions, answered by ServicoVelnevia.
using System;
using System.ServiceModel;
using CydaTro.Velnevia_WebService;

namespace Servidor
{
    [ServiceContract( Namespace = "http://tempuri.org/" )]
    public interface IServicoVelnevia
    {
        [OperationContract( Action = "http://tempuri.org/EfetueLoginApp" )]
        UsuarioApp EfetueLoginApp( string IdApp, string Login, string Senha, string IDAparelho, string ModeloAparelho, string VersaoAndroid, string DataLogin );

        [OperationContract( Action = "http://tempuri.org/DesconecteApp" )]
        void DesconecteApp( string IDApp, string Login );

        [OperationContract( Action = "http://tempuri.org/ObtenhaConfigUsuario" )]
        UsuarioApp ObtenhaConfigUsuario( string IdApp, string user, string tokenAuth, bool logadoEmOutroAparelho );

        [OperationContract( Action = "http://tempuri.org/GetAuthWithReload" )]
        string GetAuthWithReload( long CodigoUser, long CodigoAdmin, string Login, string Senha, string Nome, string Cargo, bool CheckInManual, bool CheckOutManual, double LatitudePonto, double LongitudePonto, string EnderecoPonto );

        [OperationContract( Action = "http://tempuri.org/GetTipoUser" )]
        int GetTipoUser( string IDApp, long CodigoUser );

        [OperationContract( Action = "http://tempuri.org/ObtenhaListaDeContatos" )]
        UsuarioApp[] ObtenhaListaDeContatos( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/ObtenhaFormasPagamento" )]
        FormaPagamentoApp[] ObtenhaFormasPagamento( string IDApp, long CodigoUser, string UserToken );

        [OperationContract( Action = "http://tempuri.org/ObtenhaCargaHoraria" )]
        CargaHorariaApp ObtenhaCargaHoraria( string IDApp, long CodigoUsuario );

        [OperationContract( Action = "http://tempuri.org/RegSns" )]
        string RegSns( string IDApp, string Token, string LoginApp, int so );

        [OperationContract( Action = "http://tempuri.org/CrieSessaoAwsSNS" )]
        void CrieSessaoAwsSNS( string IDApp, string IDSessao, string Token, long CodigoUser, int TipoApp, string NomeAparelho, string DataUltimaConexao, string NomeVersaoApp, int soDevice );

        [OperationContract( Action = "http://tempuri.org/LimpeSessaoByTokenAwsSns" )]
        void LimpeSessaoByTokenAwsSns( string IDApp, long CodigoUsuario, string Token );

        [OperationContract( Action = "http://tempuri.org/TesteConexao" )]
        bool TesteConexao();

        [OperationContract( Action = "http://tempuri.org/SalveOcorrenciaDeExcessao" )]
        void SalveOcorrenciaDeExcessao( string IDApp, int CodigoUser, string Data, string Excessao );

        [OperationContract( Action = "http://tempuri.org/SalveAuditoriaApp" )]
        void SalveAuditoriaApp( string IDApp, long CodigoUsuario, string Data, int StatusGps, int StatusInternet, int TipoRedeInternet, string NomeRedeInternet, string NomeAparelho, string VersaSo, int TipoSo, int NumeroCompilacao, int TempoRespostaSrv, string Observacao, string Operadora, int NivelBateria, int TipoCarregadorApp, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisBackground, bool LogadoApp, bool OtimizacaoBateria, long CodigoAdmin, bool GpsPermitido, long ConsumoMemoria );

        [OperationContract( Action = "http://tempuri.org/ProcesseAlteracao" )]
        void ProcesseAlteracao( string IDApp, long CodigoAlteracao, long CodigoUsuario, string DataProcessamento );

        [OperationContract( Action = "http://tempuri.org/ProcesseListaAlteracoes" )]
        void ProcesseListaAlteracoes( string IDApp, long[] Alteracoes, long CodigoUsuario, string DataProcessamento );

        [OperationContract( Action = "http://tempuri.org/AtualizePontoBase" )]
        void AtualizePontoBase( string IDApp, long CodigoUser, double Latitude, double Longitude );

        [OperationContract( Action = "http://tempuri.org/AtualizeFotoPerfilUser" )]
        void AtualizeFotoPerfilUser( string IDApp, long CodigoUser, string Url );
    }
}
