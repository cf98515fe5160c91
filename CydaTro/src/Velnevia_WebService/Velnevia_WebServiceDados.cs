using System;
using System.Xml.Serialization;

namespace CydaTro.Velnevia_WebService
{
    // Data classes of the web service contract that the generated proxy names (XmlSerializer: element per property, in order).

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AnexoAusenciaTarefaApp
    {
        public Guid Id { get; set; }
        public Guid AusenciaTarefaId { get; set; }
        public long CodigoUsuarioResponsavel { get; set; }
        public DateTime DataCadastro { get; set; }
        public string NomeAnexo { get; set; }
        public string UrlAnexo { get; set; }
        public bool Removido { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AnotacaoClienteApp
    {
        public long Codigo { get; set; }
        public long CodigoCliente { get; set; }
        public long CodigoUsuario { get; set; }
        public string Anotacao { get; set; }
        public DateTime Data { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AusenciaTarefaApp
    {
        public long CodigoTarefa { get; set; }
        public long CodigoUsuarioAusente { get; set; }
        public long CodigoUsuarioResponsavel { get; set; }
        public Guid MotivoAusenciaId { get; set; }
        public string Descricao { get; set; }
        public DateTime DataTarefa { get; set; }
        public DateTime DataCadastro { get; set; }
        public AnexoAusenciaTarefaApp[] Anexos { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class CategoriaFinanceiraApp
    {
        public Guid Id { get; set; }
        public string Descricao { get; set; }
        public bool Removido { get; set; }
    }

    // CheckListApp1 (ObtenhaTodosCheckLists) holds the XML name CheckListApp.
    [XmlType(TypeName = "CheckListAppLote", Namespace = "http://tempuri.org/")]
    public class CheckListApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public string Cabecalho { get; set; }
        public string Rodape { get; set; }
        public PerguntaApp1[] Perguntas { get; set; }
        public ItemRespostaApp[] ItensResposta { get; set; }
        public bool VinculadoEquipamento { get; set; }
        public bool EquipamentoObrigatorio { get; set; }
        public bool EhPmoc { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DespesaApp
    {
        public long Codigo { get; set; }
        public long Tipo { get; set; }
        public DateTime Data { get; set; }
        public string Descricao { get; set; }
        public double Valor { get; set; }
        public string UrlAnexo { get; set; }
        public int RotacaoAnexo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EquipamentoAnexoApp
    {
        public long CodigoEquipamento { get; set; }
        public long CodigoAnexo { get; set; }
        public long CodigoDoDono { get; set; }
        public string NomeArquivo { get; set; }
        public string UrlArquivo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EquipamentoCategoriaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EquipamentoEspecificacaoApp
    {
        public long Codigo { get; set; }
        public long CodigoEquipamento { get; set; }
        public string Chave { get; set; }
        public string Valor { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EquipeApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public int[] Membros { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EtapaDeFluxoOrcamentoApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public int Posicao { get; set; }
        public bool MovimentarEstoque { get; set; }
        public bool EhCancelados { get; set; }
        public bool PodeEditar { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaApp
    {
        public Guid Id { get; set; }
        public long CodigoPublico { get; set; }
        public Guid ColaboradorId { get; set; }
        public long ColaboradorCodigo { get; set; }
        public Guid ClienteId { get; set; }
        public string CpfCnpjCliente { get; set; }
        public Guid? IdTarefa { get; set; }
        public long? CodigoTarefa { get; set; }
        public string Assunto { get; set; }
        public string Observacao { get; set; }
        public string NotaInterna { get; set; }
        public string Rodape { get; set; }
        public decimal Valor { get; set; }
        public bool Enviada { get; set; }
        public int Status { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataCadastro { get; set; }
        public decimal Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public long CodigoCliente { get; set; }
        public FaturaProdutoApp[] Produtos { get; set; }
        public FaturaServicoApp[] Servicos { get; set; }
        public FaturaCustoAdicionalApp[] Custos { get; set; }
        public FaturaFormaPagamentoApp[] FormaPagamentoFatura { get; set; }
        public FaturaAnexoApp[] Anexos { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaProdutoApp
    {
        public Guid Id { get; set; }
        public Guid FaturaId { get; set; }
        public Guid ProdutoId { get; set; }
        public long Codigo { get; set; }
        public string NomeProduto { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public int DescontoTipo { get; set; }
        public decimal DescontoValor { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaServicoApp
    {
        public Guid Id { get; set; }
        public Guid FaturaId { get; set; }
        public Guid ServicoId { get; set; }
        public string Descricao { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public int DescontoTipo { get; set; }
        public decimal DescontoValor { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaCustoAdicionalApp
    {
        public Guid Id { get; set; }
        public Guid FaturaId { get; set; }
        public Guid CustoAdicionalId { get; set; }
        public long Codigo { get; set; }
        public decimal ValorUnitario { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaAnexoApp
    {
        public Guid Id { get; set; }
        public DateTime DataCadastro { get; set; }
        public string Nome { get; set; }
        public string Url { get; set; }
        public string AnexadoPor { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FaturaFormaPagamentoApp
    {
        public Guid Id { get; set; }
        public Guid FaturaId { get; set; }
        public Guid FormaPagamentoId { get; set; }
        public string Descricao { get; set; }
        public int Condicoes { get; set; }
        public FaturaRecebimentosApp[] ListaRecebimentos { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class GrupoApp
    {
        public long Codigo { get; set; }
        public string Nome { get; set; }
        public string Foto64 { get; set; }
        public int[] Membros { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class GrupoDeClientesApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class MotivoAusenciaApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public string Descricao { get; set; }
        public bool AnexoObrigatorio { get; set; }
        public bool DescricaoObrigatoria { get; set; }
        public bool Removido { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class MotivoPausaTarefaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class MsgGrpApp
    {
        public long Codigo { get; set; }
        public long CodigoGrupo { get; set; }
        public long CodigoDe { get; set; }
        public int Tipo { get; set; }
        public DateTime DataLocal { get; set; }
        public DateTime DataServidor { get; set; }
        public string Mensagem { get; set; }
        public string Mensagem64 { get; set; }
        public string UsersEnvio { get; set; }
        public StatusMsgGrp[] TodosStatus { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StatusMsgGrp
    {
        public long Codigo { get; set; }
        public long CodigoMensagem { get; set; }
        public long CodigoUsuario { get; set; }
        public int Status { get; set; }
        public DateTime DataStatus { get; set; }
        public bool Processado { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class MsgPvtApp
    {
        public long CodigoMsg { get; set; }
        public long CodigoDe { get; set; }
        public long CodigoPara { get; set; }
        public DateTime DataLocal { get; set; }
        public DateTime DataServidor { get; set; }
        public bool Visualizada { get; set; }
        public DateTime DataVisualizacao { get; set; }
        public bool Entregue { get; set; }
        public DateTime DataEntrega { get; set; }
        public int TipoMsg { get; set; }
        public string Msg { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class OnPremiseApp
    {
        public string UrlSignalR { get; set; }
        public string UrlWs { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class OrcamentoApp
    {
        public Guid Id { get; set; }
        public long CodigoOrcamento { get; set; }
        public long CodigoPublico { get; set; }
        public long CodigoTarefa { get; set; }
        public string ListaCodigoTarefa { get; set; }
        public long CodigoCliente { get; set; }
        public string NomeCliente { get; set; }
        public string Data { get; set; }
        public long EtapaAtual { get; set; }
        public string Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public long CodigoUser { get; set; }
        public string Observacao { get; set; }
        public string EmailsPosSave { get; set; }
        public string NotaInterna { get; set; }
        public ProdutoNoOrcamentoApp[] Produtos { get; set; }
        public ServicoAssociadoOrcamentoApp[] Servicos { get; set; }
        public CustoAdiconalNoOrcamentoApp[] Custos { get; set; }
        public ContatoNoOrcamentoApp[] Contatos { get; set; }
        public AlteracaoNoOrcamentoApp[] Alteracoes { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProdutoNoOrcamentoApp
    {
        public Guid Id { get; set; }
        public long CodigoProduto { get; set; }
        public string NomeProduto { get; set; }
        public string UrlFoto { get; set; }
        public string ValorUnitario { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }
        public decimal QuantidadeFracionada { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ServicoAssociadoOrcamentoApp
    {
        public Guid Id { get; set; }
        public Guid IdServico { get; set; }
        public string Titulo { get; set; }
        public string Preco { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class CustoAdiconalNoOrcamentoApp
    {
        public Guid Id { get; set; }
        public long CodigoCusto { get; set; }
        public string DescricaoCusto { get; set; }
        public string Valor { get; set; }
        public int Quantidade { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ContatoNoOrcamentoApp
    {
        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public string NomeContato { get; set; }
        public string CargoContato { get; set; }
        public string WhatsApp { get; set; }
        public string Email { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AlteracaoNoOrcamentoApp
    {
        public long CodigoOrcamento { get; set; }
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }
        public string Data { get; set; }
        public EnumColunaAlteracaoOrcamento ColunaAlterada { get; set; }
        public EnumTipoAlteracao TipoAlteracao { get; set; }
        public long Chave { get; set; }
        public string Valor { get; set; }
        public string Observacoes { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PauseTarefaApp
    {
        public long Codigo { get; set; }
        public long CodigoTarefa { get; set; }
        public string InicioPausa { get; set; }
        public string FimPausa { get; set; }
        public long Motivo { get; set; }
        public string Justificativa { get; set; }
        public bool ehPausaVigente { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PreSignedUrl
    {
        public string LinkToUp { get; set; }
        public string key { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProdutoApp
    {
        public long Codigo { get; set; }
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
        public decimal QtdeEstoque { get; set; }
        public string DescricaoCategoria { get; set; }
        public string DescricaoEquipamentoAssociado { get; set; }
        public string ValorUnitario { get; set; }
        public string UrlImagem { get; set; }
        public EspecificacoesProdutoApp[] Especificacoes { get; set; }
        public AnexoProdutoApp[] Anexos { get; set; }
        public ProdutoEstoqueColaboradorApp[] EstoquePorColaborador { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class EspecificacoesProdutoApp
    {
        public long CodigoProduto { get; set; }
        public string Especificacao { get; set; }
        public string Valor { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AnexoProdutoApp
    {
        public long CodigoProduto { get; set; }
        public long CodigoAnexo { get; set; }
        public long CodigoDoDono { get; set; }
        public string NomeArquivo { get; set; }
        public string UrlArquivo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProdutoEstoqueColaboradorApp
    {
        public long CodigoUser { get; set; }
        public decimal Quantidade { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProdutoCategoriaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProdutoCustoAdicionalApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public string Valor { get; set; }
        public string Id { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RegistroEmailApp
    {
        public long CodigoTarefa { get; set; }
        public long CodigoUser { get; set; }
        public string Destinatario { get; set; }
        public DateTime Data { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ResumoGpsAppGestor
    {
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }
        public int Bateria { get; set; }
        public int Precisao { get; set; }
        public string Endereco { get; set; }
        public bool Online { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime DataInfo { get; set; }
        public int QuantidadeTarefas { get; set; }
        public int QuantidadeCheckins { get; set; }
        public int QuantidadeEmAberto { get; set; }
        public int QuantidadePausa { get; set; }
        public int QuantideFimSemPendencia { get; set; }
        public int QuantideFimComPendencia { get; set; }
        public int QuantidadeEmDeslocamento { get; set; }
        public int StatusGps { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ResumoTarefaAppGestor
    {
        public long CodigoUser { get; set; }
        public int QuantidadeTarefas { get; set; }
        public int QuantidadeCheckins { get; set; }
        public int QuantidadeEmAberto { get; set; }
        public int QuantidadePausa { get; set; }
        public int QuantideFimSemPendencia { get; set; }
        public int QuantideFimComPendencia { get; set; }
        public int QuantidadeEmDeslocamento { get; set; }
        public DateTime DataInfo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetAnexoTarefa
    {
        public long CodigoAnexo { get; set; }
        public string Url { get; set; }
        public string Legenda { get; set; }
        public int Rotacao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetCadAnotCliente
    {
        public long CodigoAnotacao { get; set; }
        public long CodigoAlteracao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetCadDespesa
    {
        public long CodigoDespesa { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetCadStatusTarefa
    {
        public bool TarefaReagendada { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetRespChecklist
    {
        public bool OperacaoOk { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoDeConsultaDeResilienciaDeAnexo
    {
        public long CodigoDaTarefa { get; set; }
        public string[] Urls { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoSalvaAusencia
    {
        public bool Sucesso { get; set; }
        public string[] Erros { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoSalvaEquipamentoApp
    {
        public long Codigo { get; set; }
        public string Identificador { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoSalvaOrcamento
    {
        public long Codigo { get; set; }
        public long CodigoPublico { get; set; }
        public Guid Id { get; set; }
        public ContatoNoOrcamentoApp[] Contatos { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoSalvaProduto
    {
        public long Codigo { get; set; }
        public Guid Id { get; set; }
        public string[] Erros { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RetornoSalvaServico
    {
        public Guid Id { get; set; }
        public string[] Erros { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class SegmentoApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ServicoOrcamentoApp
    {
        public Guid Id { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public decimal Preco { get; set; }
        public bool Ativo { get; set; }
        public bool Excluido { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TagApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TarefaCustosAdicionaisApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid CustoAdicionalId { get; set; }
        public int Codigo { get; set; }
        public decimal ValorUnitario { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TarefaProdutosApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid ProdutoId { get; set; }
        public int Codigo { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public int DescontoTipo { get; set; }
        public decimal DescontoValor { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TarefaServicosApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid ServicoId { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public int DescontoTipo { get; set; }
        public decimal DescontoValor { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TemplateProdutoApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public EspecificacoesProdutoApp[] Especificacoes { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TipoDespesaApp
    {
        public long Tipo { get; set; }
        public string Descricao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TipoTarefaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public DateTime TempoPadrao { get; set; }
        public long ChecklistPadrao { get; set; }
        public bool Ativo { get; set; }
        public Guid CategoriaFinanceira { get; set; }
        public ObgTipoTarefaApp[] Obrigacoes { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ObgTipoTarefaApp
    {
        public long Codigo { get; set; }
        public int TipoTarefa { get; set; }
        public int Valor { get; set; }
        public string Observacao { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TokenApp
    {
        public string Token { get; set; }
        public DateTime DataExpiracao { get; set; }
    }

    [System.ServiceModel.MessageContract(WrapperName = "Up", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class UpRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string IDApp;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public byte[] data;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public string ext;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)]
        public int para;

        public UpRequest()
        {
        }

        public UpRequest(string IDApp, byte[] data, string ext, int para)
        {
            this.IDApp = IDApp;
            this.data = data;
            this.ext = ext;
            this.para = para;
        }
    }

    [System.ServiceModel.MessageContract(WrapperName = "UpResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class UpResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string UpResult;

        public UpResponse()
        {
        }

        public UpResponse(string UpResult)
        {
            this.UpResult = UpResult;
        }
    }
}
