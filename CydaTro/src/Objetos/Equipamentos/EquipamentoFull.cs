/*
 * Unmapped aggregates. EquipamentoFull bundles an equipment with its category, specifications,
 * attachments and questionnaire data, and the two small classes carry code pairs.
 */
using CydaTro.Servicos;
using System;
using System.Collections.Generic;

namespace CydaTro.Objetos.Equipamentos
{
    public class EquipamentoFull
    {
        public Equipamento Equipamento { get; set; }

        public EquipamentoCategoria Categoria { get; set; }

        public List<EquipamentoEspecificacao> Especificacoes { get; set; }

        public List<EquipamentoAnexo> Anexos { get; set; }
        public int QtdeQuestionarioRespondido { get; set; }
        public DateTime DataSortQuestionario { get; set; }
        /// <summary>
        /// Rebuilds through ServicoDeEquipamento using the wrapped equipment's CodigoApp, keeping
        /// this instance when nothing is found. Equipamento must not be null.
        /// </summary>
        public EquipamentoFull Reload() =>
            ServicoDeEquipamento.Instancia.GetEquipamentoFull(this.Equipamento.CodigoApp) ?? this;
    }

    public class RetornoSalvaEquipamentoApp
    {
        public long Codigo { get; set; }
        public string Identificador { get; set; }
    }

    public class EquipamentosIgnorar
    {
        public long CodigoAbs { get; set; }
        public int CodigoApp { get; set; }
    }
}
