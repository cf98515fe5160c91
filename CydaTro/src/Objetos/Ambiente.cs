using System;
using SQLite;
using Xamarin.Essentials;

namespace CydaTro.Objetos
{
    [Table("tbAmbiente")]
    public class Ambiente
    {
        /// <summary>
        /// A readonly field, not a property; it is set nowhere in this class, so it stays false.
        /// </summary>
        internal readonly bool SincronizouIDOneSignal;

        /// <summary>
        /// Permite ou nao ao usuario fazer um contato com cpf ou cnpz igual ao do outro cliente
        /// </summary>
        public bool PermiteCpfCnpjDuplicado { get; set; } = true;


        public bool PodeVisualizarPropaganda { get; set; } = true;

        public bool PermitidoLimiteFotoQuestionario { get; set; } = true;

        /// <summary>
        /// Permite ou nao ao usuario salvar o questionario automaticamente apenas quando chegar ao ultimo item da secao
        /// </summary>
        public bool SalvamentoAutomaticoQuestionario { get; set; } = true;
        #region Construtores

        /// <summary>
        /// Construtor para quando eu sei o o número da versão e a data
        /// </summary>
        public Ambiente(int NumeroVersaoBD, string NomeVersaoBD, DateTime DataConversao)
        {
            this.NumeroVersaoBD = NumeroVersaoBD;
            this.NomeVersaoBD = NomeVersaoBD;
            this.DataConvBD = DataConversao;
            TemNovaVersao = false;
        }

        /// <summary>
        /// Construtor para quando o número e a data e a data não estão sendo auditadas
        /// </summary>
        public Ambiente()
        {
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Codigo de identificação unica da conversão de DB
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }

        /// <summary>
        /// Número da versão do BD
        /// </summary>
        public int NumeroVersaoBD { get; set; }

        /// <summary>
        /// Nome da versão do BD
        /// </summary>
        public string NomeVersaoBD { get; set; }


        /// <summary>
        /// Data da converção do BD
        /// </summary>
        public DateTime DataConvBD { get; set; }

        /// <summary>
        /// booleaano que lista se fez login
        /// </summary>
        public bool EfetuoLogin { get; set; }

        /// <summary>
        /// ID Unico do Dispositivo
        /// </summary>
        public string IDPushNotification { get; set; }

        /// <summary>
        /// Token do Aparelho
        /// </summary>
        public string TokenPushNotification { get; set; }

        /// <summary>
        /// Informa se a sincronização de contatos esta completa 
        /// (Um contato é uma relação de pagamento entre o cliente e sua empreca, cada empreca frequentemente terá somente 1 contato)
        /// </summary>
        public bool SincronizouContatos { get; set; }

        /// <summary>
        /// Informa se a sincronização de grupos esta completa 
        /// (Um grupo de cliente traz informações genericas e de marketing sobre o cliente)
        /// </summary>
        public bool SincronizouGrupos { get; set; }

        /// <summary>
        /// Informa se a sincronização de clientes esta completa 
        /// </summary>
        public bool SincronizouClientes { get; set; }

        /// <summary>
        /// Informa se a sincronização de check lists de operações no campo esta completa 
        /// </summary>
        public bool SincronizouCheckLists { get; set; }

        /// <summary>
        /// Informa se a sincronização de tarefas do mês esta completa 
        /// </summary>
        public bool SincronizouTarefasDoMes { get; set; }

        /// <summary>
        /// Informa se a sincronização de imagens de Usuários esta completa 
        /// </summary>
        public bool SincronizouImagensDosUsuarios { get; set; }

        /// <summary>
        /// Informa se a sincronização dos tipos de despesas esta completa 
        /// </summary>
        public bool SincronizouTiposDeDespesa { get; set; }

        /// <summary>
        /// Informa se a sincronização de contatos do cliente esta completa 
        /// </summary>
        public bool SincronizouContatosCliente { get; set; }

        /// <summary>
        /// Informa se a sincronização dos serviços para orçamento esta completa 
        /// </summary>
        public bool SincronizouServicosOrcamento { get; set; }

        /// <summary>
        /// Informa se a sincronização de formas de pagamento esta completa 
        /// </summary>
        public bool SincronizouFormasPagamento { get; set; }

        /// <summary>
        /// Informa se a sincronização de carga horária esta completa 
        /// </summary>
        public bool SincronizouCargaHoraria { get; set; }

        /// <summary>
        /// Informa se a sincronização de despesas esta completa 
        /// </summary>
        public bool SincronizouDespesas { get; set; }

        /// <summary>
        /// Informa se a sincronização de categorias financeira esta completa 
        /// </summary>
        public bool SincronizouCategoriasFinanceira { get; set; }

        /// <summary>
        /// Informa se a sincronização de todas tarefas do mês esta completa 
        /// </summary>
        public bool SincronizouTodasTarefas { get; set; }

        /// <summary>
        /// Informa se a sincronização de todos os tipos de tarefa foram sincronizados 
        /// </summary>
        public bool SincronizouTiposDeVisita { get; set; }

        /// <summary>
        /// Informa se a sincronização de todas os Grupos de cliente esta completa 
        /// </summary>
        public bool SincronizouGrupoDeCliente { get; set; }

        /// <summary>
        /// Informa se a sincronização da lista de e-mails a receberem o relatório da tarefa esta completa 
        /// </summary>
        public bool SincronizouEmailRelTarefa { get; set; }

        /// <summary>
        /// Informa se a sincronização da lista de tags de tarefa esta completa 
        /// </summary>
        public bool SincronizouTagsTarefa { get; set; }

        /// <summary>
        /// Informa se a sincronização de segmentos esta completa 
        /// </summary>
        public bool SincronizouSegmentos { get; set; }

        /// <summary>
        /// Informa se a sincronização do ID do PushNotification esta completa 
        /// </summary>
        public bool SincronizouIDPushNotification { get; set; }

        /// <summary>
        /// Informa se a sincronização de produtos esta completa 
        /// </summary>
        public bool SincronizouProdutos { get; set; }

        /// <summary>
        /// Informa se a sincronização de equipamentos esta completa 
        /// </summary>
        public bool SincronizouEquipamentos { get; set; }

        /// <summary>
        /// Informa se a sincronização de orçamentos esta completa 
        /// </summary>
        public bool SincronizouOrcamentos { get; set; }

        /// <summary>
        /// Informa se a sincronização de custos adicionais de produtos esta completa 
        /// </summary>
        public bool SincronizouCustosAdicionaisProdutos { get; set; }

        /// <summary>
        /// Informa se a sincronização dos motivos de pausa de tarefa esta completa 
        /// </summary>
        public bool SincronizouMotivosPausaTarefa { get; set; }

        /// <summary>
        /// Informa se a sincronização dos tipos de ausência esta completa 
        /// </summary>
        public bool SincronizouTiposDeAusencia { get; set; }

        /// <summary>
        /// Booleano que é apontado como TRUE caso o usuariao tenha feito uma sincronização total do ambiente
        /// </summary>
        public bool SyncFullAmbiente { get; set; }

        /// <summary>
        /// Booleano que é apontado como TRUE caso o usuariao tenha feito uma sincronização total dos dados do usuário
        /// </summary>
        public bool SyncFullUser { get; set; }

        /// <summary>
        /// Booleano que é apontado como TRUE caso o usuariao tenha feito uma sincronização total das tarefas
        /// </summary>
        public bool SyncFullTasks { get; set; }

        /// <summary>
        /// Booleano que é apontado como TRUE caso o usuariao tenha feito uma sincronização total dos clientes
        /// </summary>
        public bool SyncFullClientes { get; set; }

        /// <summary>
        /// Booleano que indica se o usuario esta na tela da conta excluida
        /// </summary>
        public bool ContaExcluida { get; set; }

        /// <summary>
        /// Booleano que indica se o usuario carregou as imagens do Usuários
        /// </summary>
        public bool CarregouImagemUsers { get; set; }

        /// <summary>
        /// Booleano que indica se o usuario carregou as imagens dos Grupos de Cliente
        /// </summary>
        public bool CarregouImagemGrupos { get; set; }

        /// <summary>
        /// Booleano que indica se o usuario possui Carteira de Clientes Ativa
        /// </summary>
        public bool CarteiraDeClienteAtiva { get; set; }

        /// <summary>
        /// Booleano informando se existe uma versão mais recente na loja ou nao
        /// </summary>
        public bool TemNovaVersao { get; set; }

        /// <summary>
        /// Computed and read-only. It is true only when a newer version exists and the current time
        /// has reached DataNotificaVersao; for example, a notify date of tomorrow keeps it false
        /// today.
        /// </summary>
        public bool NotificaNovaVersao
        {
            get { return TemNovaVersao && DateTime.Now >= DataNotificaVersao; }
        }

        /// <summary>
        /// Data de expiração da versão atual
        /// </summary>
        public DateTime DataExpiraVersao { get; set; }

        /// <summary>
        /// Data que deve notificar o usuário sobre a atualização de versão
        /// </summary>
        public DateTime DataNotificaVersao { get; set; }

        /// <summary>
        /// Informa se é necessário carregar a tela de tipo de tarefa ao criar tarefas
        /// </summary>
        public bool TipoDeTarefaObrigatorio { get; set; }

        public bool BloqueiaAberturaTarefaMesmoHorario { get; set; }

        /// <summary>
        /// Informa se é necessario carregar um CPF ou CNPJ válido para ser salvo no cadatro de cliente
        /// </summary>
        public bool ObrigatorioCPFCnpjCliente { get; set; }

        /// <summary>
        /// Url do WebService
        /// </summary>
        public string UrlWs { get; set; }

        /// <summary>
        /// Url do SignalR
        /// </summary>
        public string UrlSignalR { get; set; }

        /// <summary>
        /// Ultimo ID do cliente recebido pelo aplicativo
        /// </summary>
        public long UltimoIDClienteFromServer { get; set; }

        /// <summary>
        /// Ultimo ID da tarefa recebido pelo aplicativo
        /// </summary>
        public long UltimoIDTarefaFromServer { get; set; }

        /// <summary>
        /// Ultimo ID do produto recebido pelo aplicativo
        /// </summary>
        public long UltimoIDProdutoFromServer { get; set; }

        /// <summary>
        /// Ultimo ID do equipamento recebido pelo aplicativo
        /// </summary>
        public long UltimoIDEquipamentoFromServer { get; set; }

        /// <summary>
        /// Ultimo ID do orcamento recebido pelo aplicativo
        /// </summary>
        public long UltimoIDOrcamentoFromServer { get; set; }

        /// <summary>
        /// Ultimo ID da checklist recebido pelo aplicativo
        /// </summary>
        public long UltimoIDChecklistFromServer { get; set; }

        /// <summary>
        /// String de Configuração do filtro dos grupos e users da tela de tarefas
        /// </summary>
        public string FiltroTaskAppGestor { get; set; }


        /// <summary>
        /// Feature switches, false unless they are set.
        /// </summary>
        public bool MovimentarEstoquePorOrcamento { get; set; }
        public bool MovimentarEstoquePelaTarefa { get; set; }
        public bool MovimentarFatura { get; set; }
        public bool HabilitarEscolhaCategoriaFinanceira { get; set; }
        public bool ObrigarEscolhaCategoriaFinanceira { get; set; }

        #endregion
    }
}
