/*
 * Describes the filter for a task listing. It is stored as JSON text through toJson and fromJson,
 * and created with today's date range by GereFiltroDefaultObj. toTagsfiltro turns the active
 * criteria into display tags, looking up the client, equipment and task-type names through their
 * services. Only CodigoTicket is created by the constructor. PalavrasChave and FiltroStatus are
 * set only by the default factory or by deserialization, and toTagsfiltro reads their Count, so a
 * filter built with new FiltroTarefaApp() needs both lists assigned first.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class FiltroTarefaApp
    {
        public string CodigoTarefa { get; set; }

        public DateTime DataInicio { get; set; }

        public DateTime DataFim { get; set; }

        public int CodigoTipoTarefa { get; set; }

        public int CodigoCliente { get; set; }

        public int CodigoGrupoCliente { get; set; }

        public int CodigoEquipe { get; set; }

        public string Tags { get; set; }

        public int Prioridade { get; set; }

        public List<long> CodigoTicket { get; set; }

        public string Orientacao { get; set; }

        public bool Atrasadas { get; set; }

        public int CodigoUserDe { get; set; }

        public int CodigoUserPara { get; set; }
        public long CodigoEquipamento { get; set; }

        public List<long> PalavrasChave { get; set; }

        public List<Enumeradores.FiltroTarefasApp> FiltroStatus { get; set; }

        public bool ListagemSimplesUser { get; set; }

        public int Paginacao { get; set; }

        /// <summary>
        /// Leaves the decision to UtilData.DataEhValida on DataInicio, so DataFim plays no part in
        /// it.
        /// </summary>
        public bool UsaDataInformada
        {
            get { return UtilData.DataEhValida(this.DataInicio); }
        }

        /// <summary>
        /// True only when no target user is set, meaning CodigoUserPara is 0.
        /// </summary>
        public bool MostraOutrasAgendas
        {
            get { return this.CodigoUserPara == 0; }
        }

        /// <summary>
        /// Json.NET calls this constructor during deserialization, so CodigoTicket starts as an
        /// empty list, and a ticket array in the JSON fills that list.
        /// </summary>
        public FiltroTarefaApp()
        {
            CodigoTicket = new List<long>();
        }

        public String toJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// A null or empty string returns null, not a default filter, so callers must handle a null
        /// result.
        /// </summary>
        public static FiltroTarefaApp fromJson(string Json)
        {
            if (String.IsNullOrEmpty(Json))
                return null;
            else
                return JsonConvert.DeserializeObject<FiltroTarefaApp>(Json);
        }

        public static string GereFiltroDefaultJson(bool ListagemSimplesUser = true)
        {
            return GereFiltroDefaultObj(ListagemSimplesUser).toJson();
        }

        /// <summary>
        /// Adds tags in a fixed order: task code, client, equipment, task type, keyword count,
        /// status count, orientation. For example, CodigoTarefa "152" with three keywords gives
        /// "#152" and "#3 palavras chave". A client, equipment or task-type code that the service
        /// cannot find adds no tag. The orientation tag has no leading #.
        /// </summary>
        public List<TagApp> toTagsfiltro()
        {
            var tags = new List<TagApp>();
            if (!string.IsNullOrEmpty(CodigoTarefa)) { tags.Add(new TagApp { Descricao = $"#{CodigoTarefa}" }); }
            if (CodigoCliente > 0)
            {
                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Convert.ToInt64(CodigoCliente));
                if (cliente != null)
                {
                    tags.Add(new TagApp { Descricao = $"#{UtilString.FormataNome(cliente.Nome)}" });
                }
            }
            if (CodigoEquipamento > 0)
            {
                var equipamento = ServicoDeEquipamento.Instancia.GetEquipamento(CodigoEquipamento);
                if (equipamento != null)
                {
                    tags.Add(new TagApp { Descricao = $"#{UtilString.FormataNome(equipamento.Nome)}" });
                }
            }
            if (CodigoTipoTarefa > 0)
            {
                var tipoTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(CodigoTipoTarefa);
                if (tipoTarefa != null)
                {
                    tags.Add(new TagApp { Descricao = $"#{UtilString.FormataNome(tipoTarefa.Descricao)}" });
                }
            }
            // A count above one gives the plural text, and exactly one gives the singular text.
            if (PalavrasChave.Count > 0)
            {
                var PalavrasChinhaveString = PalavrasChave.Count > 1 ? $"{PalavrasChave.Count} palavras chave" : "1 palavra chave";
                tags.Add(new TagApp { Descricao = $"#{PalavrasChinhaveString}" });
            }
            if (FiltroStatus.Count > 0)
            {
                tags.Add(new TagApp { Descricao = $"#{FiltroStatus.Count} status" });
            }
            if (!string.IsNullOrEmpty(Orientacao))
            {
                tags.Add(new TagApp { Descricao = "orientação" });
            }

            return tags;
        }

        /// <summary>
        /// DataInicio and DataFim are both today's date at midnight, taken from UtilData.Now. The
        /// other numeric criteria stay 0 and CodigoTarefa stays null, so a default filter produces
        /// no tags.
        /// </summary>
        public static FiltroTarefaApp GereFiltroDefaultObj(bool ListagemSimplesUser = true)
        {
            return new FiltroTarefaApp
            {
                DataInicio = UtilData.Now().Date,
                DataFim = UtilData.Now().Date,
                PalavrasChave = new List<long>(),
                FiltroStatus = new List<Enumeradores.FiltroTarefasApp>(),
                ListagemSimplesUser = ListagemSimplesUser
            };
        }
    }
}
