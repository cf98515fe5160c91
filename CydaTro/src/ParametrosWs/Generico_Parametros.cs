using System;

namespace CydaTro.ParametrosWs
{
    /// <summary>
    /// No constructor, unlike most classes here. AppKey and CodigoUser must be filled in by the
    /// caller.
    /// </summary>
    public class ParamProcAlteracao
    {
        /// <summary>
        /// Every request carries AppKey, so the server identifies the app on each call.
        /// </summary>
        public String AppKey { get; set; }

        /// <summary>
        /// Codigo da alteração q eu sei q ja recebi e processei na SDK
        /// </summary>
        public long CodigoAlteracao { get; set; }

        /// <summary>
        /// Left at 0 unless set, because there is no constructor.
        /// </summary>
        public long CodigoUser { get; set; }

        /// <summary>
        /// Data no formato mm/d/yyyy hh:mm:dd
        /// </summary>
        public string Data { get; set; }
    }

    public class ParamWsAddTagTarefa
    {
        /// <summary>
        /// Reads UtilAmbiente.UserLogado.Codigo. Constructing this with no logged user throws
        /// instead of sending code 0.
        /// </summary>
        public ParamWsAddTagTarefa()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        public long CodigoTarefa { get; set; }

        public long CodigoTag { get; set; }

        /// <summary>
        /// A date sent as text; other classes here use MM/dd/yyyy HH:mm:ss strings.
        /// </summary>
        public String Data { get; set; }
    }

    /// <summary>
    /// Attachment payload. Tipo selects the kind of file, and the constructor stamps the logged
    /// user.
    /// </summary>
    public class ParamWsAnexo
    {
        public String AppKey { get; set; }

        /// <summary>
        /// Codigo do user logado
        /// </summary>
        public long CodigoUser { get; set; }

        public long Chave { get; set; }

        public String Descricao { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// Link onde vai ser feito o download do anexo
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// 0 = img
        /// 1 = avi
        /// 2 = mp3
        /// 3 = vc-firma (assinatura) (Para historico)
        /// 4 = pdf ou word
        /// 5 = formulario
        /// 6 = vc-firma-opc (assinatura opcional) (Geralmente OS ou orçamento)
        /// 7 = txt (Para notas da tarefa)
        /// </summary>
        public int Tipo { get; set; }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss
        /// </summary>
        public String Data { get; set; }

        /// <summary>
        /// Sent alongside the image, so the rotation travels as a separate value with the file.
        /// </summary>
        public int Rotacao { get; set; }

        /// <summary>
        /// ".mp3"
        /// </summary>
        public String Extensao { get; set; }

        public string NomeAssinatura { get; set; }

        public string DocumentoAssinatura { get; set; }

        /// <summary>
        /// Needs a logged user for the same reason as the other constructors that read
        /// UserLogado.Codigo directly.
        /// </summary>
        public ParamWsAnexo()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }
    }

    public class ParamWsAnotacaoCliente
    {
        public string AppKey { get; set; }
        public long CodigoUser { get; set; }

        public long CodigoCliente { get; set; }

        public String Anotacao { get; set; }

        public String Data { get; set; }

        /// <summary>
        /// Fills AppKey and the logged user's code; the client and note are set by the caller.
        /// </summary>
        public ParamWsAnotacaoCliente()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }
    }

    /// <summary>
    /// Device and network snapshot sent for audit. Most fields are numeric codes whose meanings are
    /// listed in the comments below.
    /// </summary>
    public class ParamWsAuditoriaApp
    {
        /// <summary>
        /// The user field here is CodigoUsuario, not CodigoUser, so the server sees a different
        /// property name for this payload.
        /// </summary>
        public ParamWsAuditoriaApp()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUsuario = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUsuario { get; set; }

        public String Data { get; set; }

        /// <summary>
        /// NivelSinal: 0 = sem conexão
        /// NivelSinal: 1 = muito fraco
        /// NivelSinal: 2 = fraco
        /// NivelSinal: 3 = mediano
        /// NivelSinal: 4 = bom
        /// NivelSinal: 5 = excelente
        /// </summary>
        public int StatusGps { get; set; }

        /// <summary>
        /// NivelSinal: 0 = sem conexão
        /// NivelSinal: 1 = muito fraco
        /// NivelSinal: 2 = fraco
        /// NivelSinal: 3 = mediano
        /// NivelSinal: 4 = bom
        /// NivelSinal: 5 = excelente
        /// </summary>
        public int StatusInternet { get; set; }

        /// <summary>
        /// 0 = Desconhecido
        /// 1 = GPRS
        /// 2 = DESKTOP
        /// 3 = EDGE
        /// 4 = UMTS
        /// 5 = CDMA
        /// 6 = EVDO_0
        /// 7 = EVDO_A
        /// 8 = 1xRTT
        /// 9 = HSDPA
        /// 10 = HSUPA
        /// 11 = HSPA
        /// 12 = IDEN
        /// 13 = EVDO_B
        /// 14 = LTE
        /// 15 = EHRPD
        /// 16 = HSPAP
        /// 17 = ACESSO_X
        /// 18 = WIFI
        /// </summary>
        public int TipoRedeInternet { get; set; }

        /// <summary>
        /// Tipo de rede que esta dando a internet para o aparelho
        /// </summary>
        public String NomeRedeInternet { get; set; }

        /// <summary>
        /// Modelo do aparelho ex: "Huawei Y520". Tem uma classe que retorna esse nome mais bonitinho.
        /// </summary>
        public String NomeAparelho { get; set; }

        /// <summary>
        /// Versão do android do user "ex : 4.4.2.4"
        /// </summary>
        public String VersaSo { get; set; }

        /// <summary>
        /// 1 = Android
        /// 2 = IOS
        /// 3 = Windows
        /// 4 = Milestone (Never gonna happen)
        /// 5 = WindowsPhone8 (Never gonna happen tb) 5. forçar a mostrar apenas windows (pause the universe)
        /// 6 = ANDROID_VELNEVIA
        /// 7 = IOS_VELNEVIA
        /// 8 = DESKTOP
        /// </summary>
        public int TipoSo { get; set; }

        /// <summary>
        /// Tem caras no Velnevia q usam cada um desses versões na inteface (rom) do Android
        /// </summary>
        public int NumeroCompilacao { get; set; }

        /// <summary>
        /// Tempo em millisegundos que o servidor gastou do momento que ele recebeu a requisição até montar o Retorno e enviar para o APP
        /// </summary>
        public int TempoRespostaSrv { get; set; }

        public String Observacao { get; set; }

        /// <summary>
        /// Descrição da Operadora que esta ativa no momento.
        /// </summary>
        public string Operadora { get; set; }

        /// <summary>
        /// Nivel em percentual da bateria
        /// </summary>
        public int NivelBateria { get; set; }

        /// <summary>
        /// 0 = Sem informação
        /// 1 = Baixo de 500 ma
        /// 2 = Alto de 500 ma.
        /// </summary>
        public int TipoCarregadorApp { get; set; }

        public string NumeroTelefone { get; set; }

        public bool EconomiaDeBateria { get; set; }

        public bool DadosMoveisBackground { get; set; }

        public bool LogadoApp { get; set; }

        public bool OtimizacaoBateria { get; set; }

        public long ConsumoMemoriaApp { get; set; }

        public bool GpsPermitido { get; set; }
    }

    /// <summary>
    /// No constructor. AppKey and CodigoUsuario start empty or 0 and must be set by the caller.
    /// </summary>
    public class ParamWsAuditoriaRastreio
    {
        public String AppKey { get; set; }

        /// <summary>
        /// Codigo do usuario logado no app
        /// </summary>
        public long CodigoUsuario { get; set; }

        /// <summary>
        /// Data da medição "mm/dd/yyyy hh:mm:ss"
        /// </summary>
        public String Data { get; set; }

        /// <summary>
        /// NivelSinal: 0 = sem conexão
        /// NivelSinal: 1 = muito fraco
        /// NivelSinal: 2 = fraco
        /// NivelSinal: 3 = mediano
        /// NivelSinal: 4 = bom
        /// NivelSinal: 5 = excelente
        /// </summary>
        public int ForcaSinal { get; set; }

        /// <summary>
        /// true se sucesso no envio do GPS
        /// </summary>
        public bool Sucesso { get; set; }

        /// <summary>
        /// Precisão truncada
        /// </summary>
        public float Precisao { get; set; }

        /// <summary>
        /// 0 - Oficial
        /// 1 - Baixa Precisão (Maior que 100)
        /// 2 - Sem velocidade
        /// 3 - Lat sem Long ou com sinal invalido
        /// 4 - Velocidade maior que 30 m/s
        /// 5 - Long sem Lat ou com sinal invalido
        /// 6 - Sinal de GPS inválido
        /// 7 - Sinal de rede inválido
        /// 8 - Latitude e longitude com zero.
        /// 9 - Erro no IDUser
        /// </summary>
        public int Validacao { get; set; }

        /// <summary>
        /// Nome da rede do aparelho  na hora de medir
        /// </summary>
        public String NomeRedeDados { get; set; }

        /// <summary>
        ///Tempo usado para envio da posição.
        /// </summary>
        public int IntervaloConfigurado { get; set; }

        /// <summary>
        /// Tempo que a localização foi enviada.
        /// </summary>
        public int IntervaloUtilizado { get; set; }
    }

    public class ParamWsCadastraEquipamento
    {
        /// <summary>
        /// Sets AppKey and the logged user. CodigoEquipamento stays 0 unless set, which the comment
        /// below documents as a create request.
        /// </summary>
        public ParamWsCadastraEquipamento()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// Codigo para quando quiser EDITAR UM EQUIPMAENTO JA EXISTENTE, caso igual a 0 vai CADASTRAR UM EQUIPAMENTO NOVO
        /// </summary>
        public long CodigoEquipamento { get; set; }

        /// <summary>
        /// Nome do equipamento.
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Descrição ou DDetalhes do Equipamento.
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// Chave de identificação do equipamento.
        /// </summary>
        public string IDentificador { get; set; }

        /// <summary>
        /// Codigo do Usáurio q o equipamento esta Associado
        /// </summary>
        public long CodigoUserAss { get; set; }

        /// <summary>
        /// Codigo do Cliente q o equipamento esta Associado
        /// </summary>
        public long CodigoClienteAss { get; set; }

        public string UrlFoto { get; set; }

        public long Categoria { get; set; }
    }

    public class ParamWsChatGrupo
    {
        /// <summary>
        /// Requires a logged user.
        /// </summary>
        public ParamWsChatGrupo()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        public long CodigoGrupo { get; set; }

        /// <summary>
        /// Passar o maior codigo q o app tem
        /// </summary>
        public long CodigoMaiorQue { get; set; }
    }

    public class ParamWsChatPvt
    {
        /// <summary>
        /// The sender is CodigoDe, taken from the logged user, so a private chat query is always
        /// built from that user's point of view.
        /// </summary>
        public ParamWsChatPvt()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoDe = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoDe { get; set; }

        public long CodigoPara { get; set; }

        /// <summary>
        /// Passar o maior codigo q o app tem
        /// </summary>
        public long CodigoMaiorQue { get; set; }
    }

    /// <summary>
    /// No constructor. AppKey and CodigoUser must be set explicitly, and CodigoCliente 0 means a
    /// new client.
    /// </summary>
    public class ParamWsCliente
    {
        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// Codigo para quando quiser EDITAR UM CLIENTE JA EXISTENTE
        /// Caso o codigo venha igual a 0 o sistema vai CADASTRAR UM CLIENTE NOVO
        /// </summary>
        public long CodigoCliente { get; set; }

        public string NomeCliente { get; set; }

        public string Endereco { get; set; }

        public string Complemento { get; set; }

        public String Contato { get; set; }

        public string Email { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string CPFouCnpj { get; set; }
    }

    public class ParamWsContatoCliente
    {
        /// <summary>
        /// Requires a logged user. CodigoContato left at 0 creates a contact.
        /// </summary>
        public ParamWsContatoCliente()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// Para CRIAR passar 0
        /// </summary>
        public long CodigoContato { get; set; }

        public long CodigoCliente { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        public string Telefone { get; set; }

        public String Cargo { get; set; }
    }

    public class ParamWsDespesa
    {
        /// <summary>
        /// Valor is a string, so its number formatting is chosen by whoever fills it.
        /// </summary>
        public ParamWsDespesa()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        public long CodigoDespesa { get; set; }

        public long TipoDespesa { get; set; }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss
        /// </summary>
        public string Data { get; set; }

        public string Valor { get; set; }

        public string Descricao { get; set; }

        public String Url { get; set; }

        public int Rotacao { get; set; }
    }

    public class ParamWsEdicaoTarefa
    {
        /// <summary>
        /// Sends the task's position with the logged user's code.
        /// </summary>
        public ParamWsEdicaoTarefa()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public string AppKey { get; set; }
        public long CodigoUser { get; set; }

        /// <summary>
        /// codigo long
        /// </summary>
        public long CodigoTarefa { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class ParamWsExcecao
    {
        /// <summary>
        /// Requires a logged user, so an exception report cannot be built before login.
        /// </summary>
        public ParamWsExcecao()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public string AppKey { get; set; }
        public long CodigoUser { get; set; }

        public String Data { get; set; }

        public string Excecao { get; set; }
    }

    public class ParamWsFiltroGetTarefas
    {
        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss
        /// </summary>
        public String DataIni { get; set; }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss
        /// </summary>
        public String DataFim { get; set; }

        /// <summary>
        /// Dates go as MM/dd/yyyy HH:mm:ss text. The constructor needs a logged user.
        /// </summary>
        public ParamWsFiltroGetTarefas()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }
    }

    public class ParamWsGenerico
    {
        /// <summary>
        /// The only constructor here that tolerates having no logged user: CodigoUser becomes 0
        /// instead of throwing.
        /// </summary>
        public ParamWsGenerico()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            Objetos.Usuario U = UtilAmbiente.UserLogado;
            // Lets generic calls be built before login. The server then receives user code 0.
            CodigoUser = U == null ? 0 : U.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// Usado como chave do Retorno.
        /// </summary>
        public long Chave { get; set; }

        public long Valor { get; set; }

        public long ValorLong { get; set; }

        public bool ValorBool { get; set; }

        public string ValorStr { get; set; }
    }

    public class ParamWsGps
    {
        /// <summary>
        /// Requires a logged user. Coordinates, speed and altitude travel as strings, so their
        /// number formatting is set by whoever fills them.
        /// </summary>
        public ParamWsGps()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        /// <summary>
        /// Codigo do User logado no app
        /// </summary>
        public long CodigoUser { get; set; }

        /// <summary>
        /// Text rather than double, so the decimal separator depends on how the caller formats the
        /// value.
        /// </summary>
        public String Latitude { get; set; }

        public String Longitude { get; set; }

        /// <summary>
        /// Data da medição "mm/dd/yyyy hh:mm:ss"
        /// </summary>
        public String Data { get; set; }

        /// <summary>
        /// Precisão da localização
        /// </summary>
        public int Precisao { get; set; }

        /// <summary>
        /// Nivel da bateria do android.
        /// </summary>
        public int Bateria { get; set; }

        /// <summary>
        /// Como o app esta pegando a localização
        /// 0: = APP_MODO_CONEXAO_NOME_3G
        /// 1 : = APP_MODO_CONEXAO_NOME_GPS
        /// 2: = APP_MODO_CONEXAO_NOME_WI_FI
        /// 3: = APP_MODO_CONEXAO_NOME_DESCONHECIDO
        /// </summary>
        public int Provider { get; set; }

        /// <summary>
        /// Informar se o GPS esta dessativado quando a localização vem pela rede movel ou wifi.
        /// </summary>
        public Boolean ProvedorGpsAtivo { get; set; }

        /// <summary>
        /// Descrição da Operadora do iPhone que esta ativa no momento.
        /// </summary>
        public string Operadora { get; set; }

        /// <summary>
        /// Velocidade em m/s usanod Double.ToString();
        /// </summary>
        public string Velocidade { get; set; }

        /// <summary>
        /// Altitude como vem no Gps --> Double.ToString();
        /// </summary>
        public string Altitude { get; set; }
    }

    /// <summary>
    /// Login request. There is no user yet, so it has no CodigoUser and no constructor, and AppKey
    /// must be set by the caller.
    /// </summary>
    public class ParamWsLogin
    {
        public String AppKey { get; set; }

        public string Login { get; set; }

        public string Senha { get; set; }

        public string IDAparelho { get; set; }

        public string ModeloAparelho { get; set; }

        public string VersaoSo { get; set; }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss
        /// </summary>
        public string DataLogin { get; set; }
    }

    public class ParamWsMovimentaEquipamento
    {
        /// <summary>
        /// Requires a logged user. The destination can be a client, a user or a task, each in its
        /// own code field.
        /// </summary>
        public ParamWsMovimentaEquipamento()
        {
            AppKey = "APP_KEY_PLACEHOLDER";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        public String AppKey { get; set; }

        public long CodigoUser { get; set; }

        /// <summary>
        /// Código do equipamento.
        /// </summary>
        public long CodigoEquipamento { get; set; }

        /// <summary>
        /// Código do cliente para onde o equipamento será enviado .
        /// </summary>
        public long CodigoCliente { get; set; }

        /// <summary>
        /// Código do user para onde o equipamento será enviado .
        /// </summary>
        public long CodigoUsuario { get; set; }

        /// <summary>
        /// Código da tarefa para onde o equipamento será enviado .
        /// </summary>
        public long CodigoTarefa { get; set; }

        /// <summary>
        /// "MM/dd/yyyy HH:mm:ss"
        /// </summary>
        public string Data { get; set; }
    }
}
