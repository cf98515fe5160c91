using CydaTro.Objetos.Produtos;
using System;
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    /// <summary>
    /// This holds costs and a discount entered for a task that does not exist yet. The lists can be
    /// null until they are assigned.
    /// </summary>
    public class CustosTemporariosNovaTarefa
    {
        public List<ProdutoAssociadoTarefa> ProdutosAssociados { get; set; }
        public List<ServicoAssociadoTarefa> ServicosAssociados { get; set; }
        public List<CustoAdicionalAssociadoTarefa> CustosAdicionaisAssociados { get; set; }
        public decimal Desconto { get; set; }
        public int TipoDesconto { get; set; }
        /// <summary>
        /// This converts the decimal discount for code that needs a double, which may lose
        /// precision.
        /// </summary>
        public double DescontoToDouble { get { return Convert.ToDouble(Desconto); } }
        public long CodigoUsuarioResponsavelTarefa { get; set; }

        public CustosTemporariosNovaTarefa() { }
    }
}
