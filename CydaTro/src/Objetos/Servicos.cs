/*
 * Catalogue entry for a service stored in tbServicos, with a double price, a default discount, and
 * active and deleted flags. ValorUnitario exposes the price as text formatted in the current
 * culture; the service-line records copy that text into their own price fields, and
 * ValorUnitarioFormatado reads it back for display. Update copies the editable fields from another
 * instance, and Reload fetches this entry again through ServicoDeProduto.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbServicos")]
    public class Servicos
    {
        /// <summary>
        /// Local key assigned by SQLite on insert; neither constructor sets it, and Sync also
        /// starts false.
        /// </summary>
        [AutoIncrement]
        [PrimaryKey]
        [Column("_Codigo")]
        public int Codigointerno { get; set; }

        public Guid Id { get; set; }

        public string Titulo { get; set; }
        public double Preco { get; set; }

        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }

        public bool Ativo { get; set; }
        public bool Excluido { get; set; }

        public Servicos(Guid Id, string Titulo, double Preco, decimal ValorDesconto, int TipoDesconto, bool Ativo, bool Excluido, string descricao)
        {
            this.Id = Id;
            this.Titulo = Titulo;
            this.Preco = Preco;
            this.ValorDesconto = ValorDesconto;
            this.TipoDesconto = TipoDesconto;
            this.Ativo = Ativo;
            this.Excluido = Excluido;
            this.Descricao = descricao;
        }
        public Servicos()
        {
            //Método Vazio, necessário para algumas conversões 
            //não acontecerem.
        }
        public string Descricao { get; set; }



        public bool Sync { get; set; }
        public string ValorUnitario
        {
            get
            {
                // double.ToString follows the current culture, so 12.5 becomes "12,5" under pt-BR
                // and "12.5" under a culture that uses a dot.
                return Preco.ToString();
            }
        }

        public string ValorUnitarioFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Valor unitário: --";

                double Valor = UtilString.ToDoubleSafe(ValorUnitario);
                
                // Zero and negative values print the fixed zero text.
                if (Valor > 0)
                    return "Valor unitário: " + UtilString.DoubleToMoneyBr(Valor);
                else
                    return "Valor unitário: R$ 0,00";
            }
        }

        /// <summary>
        /// Id, Codigointerno, Descricao and Sync are not copied, so the record keeps its identity
        /// and description; it returns this so calls can be chained.
        /// </summary>
        public Servicos Update(Servicos servico)
        {
            Titulo = servico.Titulo;
            Preco = servico.Preco;
            ValorDesconto = servico.ValorDesconto;
            TipoDesconto = servico.TipoDesconto;
            Ativo = servico.Ativo;
            Excluido = servico.Excluido;

            return this;
        }
        public Servicos Reload()
        {
            // If the lookup by Guid and local code returns null, the current instance is returned
            // unchanged.
            return CydaTro.Servicos.ServicoDeProduto.Instancia.GetServicoOrcamento(Id, Codigointerno) ?? this;
        }
    }
}
