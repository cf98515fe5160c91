using CydaTro.ParametrosWs;
using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Local client note. CodigoInterno is the SQLite key and CodigoAbs is the cloud code.
    /// </summary>
    [Table("tbAnotacaoCliente")]
    public class AnotacaoCliente
    {
        #region _PROPRIEDADES_
        /// <summary>
        /// Codigo interno do objeto
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        /// <summary>
        /// Codigo da anotação na nuvem
        /// </summary>
        public long CodigoAbs { get; set; }

        /// <summary>
        /// codigo do usuario dono da anotação
        /// </summary>
        public long CodigoUsuario { get; set; }

        /// <summary>
        /// codigo do cliente que a anotação foi altera
        /// </summary>
        public long CodigoCliente { get; set; }

        /// <summary>
        /// texto da anotação
        /// </summary>
        public string Anotacao { get; set; }

        /// <summary>
        /// data que a anotação ocorreu
        /// </summary>
        public DateTime DataAnotacao { get; set; }

        /// <summary>
        /// foi sincronizada com a nuvem
        /// </summary>
        public bool Sync { get; set; }
        /// <summary>
        /// anotação foi excluida? registro apto para ser removido
        /// </summary>
        public bool Excluida { get; set; }


        #endregion
        #region _CONSTRUTORES_
        public AnotacaoCliente()
        {

        }

        public AnotacaoCliente(long CodigoAbs, long CodigoUsuario, long CodigoCliente, string Anotacao, DateTime DataAnotacao, bool Sync)
        {
            this.CodigoAbs = CodigoAbs;
            this.CodigoUsuario = CodigoUsuario;
            this.CodigoCliente = CodigoCliente;
            this.Anotacao = Anotacao;
            this.DataAnotacao = DataAnotacao;
            this.Sync = Sync;
        }


        #endregion
        #region __MÉTODOS__
        /// <summary>
        /// Eh minha anotação
        /// </summary>
        public bool ehMinhaAnotacao
        {
            get
            {
                // Needs UtilAmbiente.UserLogado to be set.
                return this.CodigoUsuario.Equals(UtilAmbiente.UserLogado.Codigo);
            }
        }

        /// <summary>
        /// Nome do usuario formatado
        /// </summary>
        public String NomeFormatado
        {
            // Shows "Você" for the logged-in user's own notes. Otherwise it looks up the user
            // locally and shows "Desconhecido" when the user is not found.
            get
            {
                if (this.ehMinhaAnotacao)
                    return "Você";

                var user = CydaTro.Servicos.ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(this.CodigoUsuario);
                if (user != null)
                    return UtilString.FormataNome(user.Nome);

                return "Desconhecido";
            }
        }

        /// <summary>
        /// Sends the cloud code with the text, so it only refers to a note that is already in the
        /// cloud.
        /// </summary>
        public ParamWsGenerico ToParamGenerico()
        {
            return new ParamWsGenerico
            {

                Chave = this.CodigoAbs,
                ValorStr = this.Anotacao

            };
        }

        /// <summary>
        /// Carries no cloud code, only the client, the text and the date in API form.
        /// </summary>
        public ParamWsAnotacaoCliente ToParamAnotacaoCliente()
        {
            return new ParamWsAnotacaoCliente
            {
                Anotacao = this.Anotacao,
                CodigoCliente = this.CodigoCliente,
                Data = UtilData.DateToDateApi(this.DataAnotacao)
            };
        }

        public AnotacaoCliente Reload()
        {
            // Falls back to this instance when the stored record is no longer found.
            return CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaAnotacao(this.CodigoInterno) ?? this;
        }


        #endregion
    }
}
