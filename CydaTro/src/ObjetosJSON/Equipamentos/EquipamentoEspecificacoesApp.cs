/*
 * Holds one key/value specification of a piece of equipment as it arrives in JSON and converts it
 * into the local EquipamentoEspecificacao model.
 */
using CydaTro.Objetos.Equipamentos;

namespace CydaTro.ObjetosJSON.Equipamentos
{
    public class EquipamentoEspecificacoesApp
    {
        public int Codigo { get; set; }
        public int CodigoEquipamento { get; set; }
        public string Chave { get; set; }
        public string Valor { get; set; }
        /// <summary>
        /// Chave becomes Nome. codigoEquipamentoApp defaults to 0, and that default is what
        /// EquipamentoApp.ToEspecificacoes ends up with because it passes no argument. CodigoApp is
        /// always 0.
        /// </summary>
        public EquipamentoEspecificacao ToEquipamentoEspecificacao(int codigoEquipamentoApp = 0)
        {
            var eqEspecificiacao = new EquipamentoEspecificacao
            {
                CodigoApp = 0,
                Codigo = Codigo,
                CodigoAppEquipamento = codigoEquipamentoApp,
                CodigoEquipamento = CodigoEquipamento,
                Nome = Chave,
                Valor = Valor,
            };
            return eqEspecificiacao;
        }

        public static EquipamentoEspecificacoesApp FromJson(string jsonEspecificacao)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<EquipamentoEspecificacoesApp>(jsonEspecificacao);
        }
    }
}
