/*
 * Carries one equipment record deserialized from JSON and converts it into local models.
 * toEquipamentoFull builds the equipment itself through ToEquipamento, the specification list
 * through ToEspecificacoes and the attachment list through ToAnexos. ToEquipamento works out the
 * link type from the client code, the collaborator code and the logged-in user. The child
 * conversions pass no local equipment code, so every converted specification and attachment gets
 * CodigoAppEquipamento 0.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos.Equipamentos;

namespace CydaTro.ObjetosJSON.Equipamentos
{
    public class EquipamentoApp
    {
        public int Codigo { get; set; }
        public int CodigoEquipamentoPai { get; set; }
        public int CodigoClienteAssociado { get; set; }
        public int CodigoColaboradorAssociado { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string Identificador { get; set; }
        public int Categoria { get; set; }
        public bool Ativo { get; set; }
        public string UrlImagem { get; set; }
        public DateTime? DataValidade { get; set; }
        public List<EquipamentoEspecificacoesApp> Especificacoes { get; set; }
        public List<EquipamentoAnexoApp> Anexos { get; set; }
        public DateTime? DataInicioGarantia { get; set; }
        public DateTime? DataFimGarantia { get; set; }

        public EquipamentoFull toEquipamentoFull()
        {
            var equipamentoFull = new EquipamentoFull();
            equipamentoFull.Equipamento = ToEquipamento();
            equipamentoFull.Especificacoes = ToEspecificacoes();
            equipamentoFull.Anexos = ToAnexos();

            return equipamentoFull;
        }

        public List<EquipamentoEspecificacao> ToEspecificacoes()
        {
            var listEspecificacoes = new List<EquipamentoEspecificacao>();

            // Especificacoes must not be null, because a foreach over a null list throws
            // NullReferenceException; an empty list gives an empty result.
            foreach (var especificacao in Especificacoes)
                listEspecificacoes.Add(especificacao.ToEquipamentoEspecificacao());

            return listEspecificacoes;
        }

        public List<EquipamentoAnexo> ToAnexos()
        {
            var listEspecificacoes = new List<EquipamentoAnexo>();

            // Anexos must not be null for the same reason.
            foreach (var anexo in Anexos)
                listEspecificacoes.Add(anexo.ToEquipamentoAnexo());

            return listEspecificacoes;
        }

        public Equipamento ToEquipamento()
        {
            int CodigoEntidadeVinculado;
            Enumeradores.VinculoEquipamento VinculoEquipamento;

            // The client code is checked first, so when both codes are set the client wins. For
            // example, client 5 with collaborator 7 gives Cliente linked to 5.
            if (CodigoClienteAssociado > 0)
            {
                CodigoEntidadeVinculado = CodigoClienteAssociado;
                VinculoEquipamento = Enumeradores.VinculoEquipamento.Cliente;
            }
            else if (CodigoColaboradorAssociado > 0)
            {

                // Both branches store the collaborator code and differ only in the link type. With
                // collaborator 7, a logged-in user 7 gives Colaborador and a logged-in user 9
                // gives OutroColaborador.
                if (UtilAmbiente.UserLogado.Codigo == CodigoColaboradorAssociado)
                {
                    CodigoEntidadeVinculado = CodigoColaboradorAssociado;
                    VinculoEquipamento = Enumeradores.VinculoEquipamento.Colaborador;
                }
                else
                {
                    CodigoEntidadeVinculado = CodigoColaboradorAssociado;
                    VinculoEquipamento = Enumeradores.VinculoEquipamento.OutroColaborador;
                }
            }
            else
            {
                // When neither code is positive (zero or negative), the equipment is linked to
                // Base with entity code 0.
                CodigoEntidadeVinculado = 0;
                VinculoEquipamento = Enumeradores.VinculoEquipamento.Base;
            }

            // CodigoEquipamentoPai is stored as CodigoEquipamentoAssociado and Categoria as
            // CodigoCategoria. CodigoApp is always 0 and Sync is always true.
            return new Equipamento
            {
                CodigoApp = 0,
                Codigo = Codigo,
                UrlImagem = UrlImagem,
                Nome = Nome,
                Identificador = Identificador,
                DataDeValidade = DataValidade,
                Ativo = Ativo,
                CodigoEntidadeVinculado = CodigoEntidadeVinculado,
                Vinculo = VinculoEquipamento,
                Descricao = Descricao,
                CodigoCategoria = Categoria,
                CodigoEquipamentoAssociado = CodigoEquipamentoPai,
                Sync = true
            };
        }

        public static EquipamentoApp FromJson(string jsonEquipamento)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<EquipamentoApp>(jsonEquipamento);
        }
    }
}
