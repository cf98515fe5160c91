using SQLite;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Company-wide switches, stored as ConfiguracaoGeralApp brings them.
    /// </summary>
    [Table("tbConfiguracaoGeral")]
    public class ConfiguracaoGeral
    {
        public bool AtivaCarteiraDeCliente { get; set; }
        public bool ObrigaTipoDeTarefa { get; set; }
        public bool AlteraVisibilidadeChat { get; set; }
        public bool NovaVersaoApp { get; set; }
        public bool SolicitacaoGps { get; set; }
        public bool AlteracaoDeEquipe { get; set; }
        public bool BloqueiaTarefaMesmaHora { get; set; }
        public bool EscolhaCategoriaFinanceira { get; set; }
        public bool EscolhaCategoriaFinanceiraObrigatorio { get; set; }
    }
}
