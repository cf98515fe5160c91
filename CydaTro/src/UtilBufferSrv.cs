/*
 * Turns positional object[] rows from a buffer service into domain objects such as clients,
 * questions, tasks, messages and attachments. Each mapper reads fixed indexes, so a row must be at
 * least as long as the highest index used. Numbers and some flags go through Convert, which turns
 * null into 0 or false. Direct casts to bool, DateTime or string and ToString calls throw on a
 * wrong type or on null. List overloads map row by row in input order and return an empty list for
 * empty input. Several mappers also stamp the current time from UtilData.Now(), fixed sync flags
 * or a comparison with the logged-in user.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using System;
using System.Collections.Generic;

namespace CydaTro
{
    public class UtilBufferSrv
    {
        /// <summary>
        /// Columns: 0 code, 1 name, 2 address, 3 and 4 latitude and longitude, 5 contact, 6 email,
        /// 7 flag, 8 Cpf, 9 segment, 10 and 11 FalarCom and its role, 12 notes. Column 7 is
        /// unboxed, so it must hold a real bool. The result always has SyncEdicao set to true.
        /// </summary>
        public static Cliente DadosClienteToCliente(object[] DadosCliente)
        {
            long _CodigoAbsCliente = Convert.ToInt64(DadosCliente[0]);
            string _Nome = DadosCliente[1].ToString();
            string _Endereco = DadosCliente[2].ToString();
            double _Latitude = Convert.ToDouble(DadosCliente[3]);
            double _Longitude = Convert.ToDouble(DadosCliente[4]);
            string _Contato = DadosCliente[5].ToString();
            string _Email = DadosCliente[6].ToString();
            bool ehMeuCliente = (bool)DadosCliente[7];
            string _Cpf = DadosCliente[8].ToString();
            long _CodigoSegmento = Convert.ToInt64(DadosCliente[9]);
            string _FalarCom = DadosCliente[10].ToString();
            string _CargoFalarCom = DadosCliente[11].ToString();
            string _Obs = DadosCliente[12].ToString();

            return new Cliente()
            {
                CodigoAbsoluto = _CodigoAbsCliente,
                Nome = _Nome,
                Endereco = _Endereco,
                Latitude = _Latitude,
                Longitude = _Longitude,
                Contato = _Contato,
                Email = _Email,
                MeuCliente = ehMeuCliente,
                SyncEdicao = true,
                CPFouCnpj = _Cpf,
                CodigoSegmento = _CodigoSegmento,
                FalarCom = _FalarCom,
                CargoFalarCom = _CargoFalarCom,
                Observacao = _Obs
            };


        }

        /// <summary>
        /// Column 0 is not read. Column 6 supplies the note text while 3, 4, 5 and 7 feed the
        /// numeric and flag arguments, and the last three constructor arguments are fixed at false,
        /// false, 3.
        /// </summary>
        public static Pergunta DadosPerguntaToPergunta(object[] Dados)
        {
            long _CodigoAbsolutoPergunta = Convert.ToInt64(Dados[1]);
            string _Pergunta = Dados[2].ToString();
            string _Observacao = Dados[6].ToString();
            int _Obrigatoria = Convert.ToInt32(Dados[3]);
            int _TipoDaPergunta = Convert.ToInt32(Dados[4]);
            bool _NaoSeAplica = (bool)Dados[5];
            int _Ordem = Convert.ToInt32(Dados[7]);
            return new Pergunta(_CodigoAbsolutoPergunta, _Pergunta, _Observacao, _Obrigatoria, _TipoDaPergunta, _NaoSeAplica, _Ordem, false, false, 3);

        }

        /// <summary>
        /// Item columns: 0 item code, 1 question code, 2 description, 3 order.
        /// </summary>
        public static List<ItemResposta> DadosItensToItens(List<object[]> ItensResposta)
        {
            List<ItemResposta> _ListaItens = new List<ItemResposta>();
            foreach (object[] DadosItem in ItensResposta)
            {
                int _CodigoItem = Convert.ToInt32(DadosItem[0]);
                long _CodigoAbsolutoPergunta = Convert.ToInt64(DadosItem[1]);
                string _Descricao = DadosItem[2].ToString();
                int _Oredm = Convert.ToInt32(DadosItem[3]);

                _ListaItens.Add(new ItemResposta()
                {
                    CodigoItem = _CodigoItem,
                    CodigoPergunta = _CodigoAbsolutoPergunta,
                    Descricao = _Descricao,
                    Ordem = _Oredm
                });

            }
            return _ListaItens;
        }

        /// <summary>
        /// Repeats the single-row overload's mapping inline instead of calling it, so a change to
        /// the column layout must be made in both places.
        /// </summary>
        public static List<Pergunta> DadosPerguntaToPergunta(List<object[]> Perguntas)
        {
            List<Pergunta> _Perguntas = new List<Pergunta>();
            foreach (object[] DadosP in Perguntas)
            {
                long _CodigoAbsolutoPergunta = Convert.ToInt64(DadosP[1]);
                string _Pergunta = DadosP[2].ToString();
                string _Observacao = DadosP[6].ToString();
                int _Obrigatoria = Convert.ToInt32(DadosP[3]);
                int _TipoDaPergunta = Convert.ToInt32(DadosP[4]);
                bool _NaoSeAplica = (bool)DadosP[5];
                int _Ordem = Convert.ToInt32(DadosP[7]);
                Pergunta _P = new Pergunta(_CodigoAbsolutoPergunta, _Pergunta, _Observacao, _Obrigatoria, _TipoDaPergunta, _NaoSeAplica, _Ordem, false, false, 3);

                _Perguntas.Add(_P);
            }
            return _Perguntas;
        }

        /// <summary>
        /// Columns 4 to 6 use Convert.ToBoolean, so besides bools they accept numbers (non-zero is
        /// true) and the strings "True" or "False".
        /// </summary>
        public static Checklist DadosCheckListToCheck(object[] Dados)
        {
            long _CodigoAbsoluto = Convert.ToInt64(Dados[0]);
            string _Nome = Dados[1].ToString();
            string _Observacao = Dados[2].ToString();
            string _Ramo = Dados[3].ToString();
            bool _EhPrivado = Convert.ToBoolean(Dados[4]);
            bool ehpaga = Convert.ToBoolean(Dados[5]);
            bool _ehgerente = Convert.ToBoolean(Dados[6]);
            return new Checklist(_CodigoAbsoluto, _Nome, _Observacao, _Ramo, _EhPrivado, ehpaga, _ehgerente);
        }

        /// <summary>
        /// Columns 2, 3 and 5 are cast to string, so null passes through but a non-string value
        /// throws. Column 6 must be a bool. DataUltimaConexao is the current time, not a column
        /// value.
        /// </summary>
        public static Usuario DadosUserToObject(object[] Dados, bool UserLogado)
        {
            int CodigoAbs = Convert.ToInt32(Dados[0]);
            int CodigoAdm = Convert.ToInt32(Dados[1]);
            string Nome = (string)Dados[2];
            string Login = (string)Dados[3];
            string Senha = (string)Dados[4];
            string Cargo = (string)Dados[5];
            bool TermoDeUsoAceito = (bool)Dados[6];

            return new Usuario()
            {
                Codigo = CodigoAbs,
                CodigoAdm = CodigoAdm,
                Nome = Nome,
                Login = Login,
                Cargo = Cargo,
                ehUserLogado = UserLogado,
                DataUltimaConexao = UtilData.Now()
            };
        }

        /// <summary>
        /// Each row goes through the private single-row overload, so both share one column layout.
        /// </summary>
        public static List<CargaHoraria> DadosCargaHorariaToObject(List<object[]> DadosCarga)
        {
            List<CargaHoraria> _ListaCarga = new List<CargaHoraria>();
            foreach (var DadosLinha in DadosCarga)
            {
                _ListaCarga.Add(DadosCargaHorariaToObject(DadosLinha));
            }
            return _ListaCarga;
        }


        /// <summary>
        /// Column 1 is the day of the week as an int. Columns 2 to 5 must be boxed DateTime values,
        /// in the order start, end, break start, break end.
        /// </summary>
        private static CargaHoraria DadosCargaHorariaToObject(object[] DadosCarga)
        {
            long CodigoAbs = Convert.ToInt64(DadosCarga[0]);
            int DiaSemana = Convert.ToInt32(DadosCarga[1]);
            DateTime Inicio = (DateTime)DadosCarga[2];
            DateTime Fim = (DateTime)DadosCarga[3];
            DateTime InicioInt = (DateTime)DadosCarga[4];
            DateTime FimInt = (DateTime)DadosCarga[5];
            return new CargaHoraria()
            {
                Codigo = CodigoAbs,
                DiaDaSemana = DiaSemana,
                Inicio = Inicio,
                Fim = Fim,
                InicioIntervalo = InicioInt,
                FimIntervalo = FimInt
            };
        }

        // Listar Eventos do Buffer Service
        public static Tarefa BufferToTarefa(object[] DadosTarefa)
        {
            // Columns are not in property order: 0 task, 1 CodigoDe, 2 and 3 coordinates, 4
            // address, 5 guidance, 6 priority, 7 task date, 13 parent, 14 checklist, 15 client, 16
            // visit type, 17 and 18 manual check-in and check-out. Columns 8 and 9 are still cast,
            // so they must hold DateTime values.
            long _CodigoAbsTarefa = Convert.ToInt64(DadosTarefa[0]);
            long _CodigoTarefaPai = Convert.ToInt64(DadosTarefa[13]);
            long _CodigoTarefaDe = Convert.ToInt64(DadosTarefa[1]);
            long _CodigoChecklist = Convert.ToInt64(DadosTarefa[14]);
            long _CodigoCliente = Convert.ToInt64(DadosTarefa[15]);
            double _Latitude = Convert.ToDouble(DadosTarefa[2]);
            double _Longitude = Convert.ToDouble(DadosTarefa[3]);
            string _Endreco = DadosTarefa[4].ToString();
            string _Orientacao = DadosTarefa[5].ToString();
            int _Prioridade = Convert.ToInt32(DadosTarefa[6]);
            int _TipoDaVisita = Convert.ToInt32(DadosTarefa[16]);
            DateTime _DtTarefa = (DateTime)DadosTarefa[7];
            DateTime _HoraRecebimento = (DateTime)DadosTarefa[8];
            DateTime _DataFinalizacao = (DateTime)DadosTarefa[9];

            bool _CheckinManual = (bool)DadosTarefa[17];
            bool _CheckOutManual = (bool)DadosTarefa[18];

            // DataRecebimento is the current time and SyncRecebida starts as false.
            return new Tarefa()
            {
                CodigoTarefa = _CodigoAbsTarefa,
                CodigoTarefaPai = _CodigoTarefaPai,
                CodigoDe = _CodigoTarefaDe,
                CodigoCheckList = _CodigoChecklist,
                CodigoCliente = _CodigoCliente,
                Latitude = _Latitude,
                Longitude = _Longitude,
                Endereco = _Endreco,
                Orientacao = _Orientacao,
                Prioridade = _Prioridade,
                DataDaTarefa = _DtTarefa,
                DataRecebimento = UtilData.Now(),
                TipoDaVisita = _TipoDaVisita,
                CheckinManual = _CheckinManual,
                CheckOutManual = _CheckOutManual,
                SyncRecebida = false
            };

        }

        /// <summary>
        /// Only tag (0), user (1) and date (2) come from each row. Both task codes come from the
        /// parameters, so every association in the result points at the same task.
        /// </summary>
        public static List<AssociacaoTagTarefa> BufferToTagTarefa(int CodigoInternoTarefa, long CodigoTarefaAbs, List<object[]> Tags)
        {
            List<AssociacaoTagTarefa> _Lista = new List<AssociacaoTagTarefa>();

            foreach (object[] DadosTag in Tags)
            {
                long CodigoTag = Convert.ToInt64(DadosTag[0]);
                long CodigoUser = Convert.ToInt64(DadosTag[1]);
                DateTime DataAssoc = (DateTime)DadosTag[2];
                string TAG = DadosTag[3].ToString();
                _Lista.Add(new AssociacaoTagTarefa(CodigoTag, CodigoTarefaAbs, CodigoInternoTarefa, CodigoUser, DataAssoc, true));
            }
            return _Lista;
        }

        /// <summary>
        /// Any int converts to Enumeradores.TipoAnexo without a range check. The internal and
        /// absolute task codes come from the parameters, and each attachment is built with true and
        /// an empty string as its last two arguments.
        /// </summary>
        public static List<AnexoTarefa> BufferToListaAnexoTarefa(int CodigoInternotarefa, long CodigoAbsTarefa, List<object[]> Anexos)
        {
            List<AnexoTarefa> _Lista = new List<AnexoTarefa>();
            foreach (object[] DadosAnexo in Anexos)
            {
                long _CodigoAbs = Convert.ToInt64(DadosAnexo[0]);
                long _CodigoUser = Convert.ToInt64(DadosAnexo[1]);
                long _CodigoEntidade = Convert.ToInt64(DadosAnexo[2]);
                string _Descricao = DadosAnexo[3].ToString();
                string _CaminhoNuvem = DadosAnexo[4].ToString();
                string _NomeArquivo = DadosAnexo[5].ToString();
                DateTime Inc = (DateTime)DadosAnexo[6];
                int _TipoAnexo = Convert.ToInt32(DadosAnexo[7]);
                int _TipoEntidade = Convert.ToInt32(DadosAnexo[8]);
                string _Email = DadosAnexo[9].ToString();
                _Lista.Add(new AnexoTarefa(_CodigoAbs, CodigoInternotarefa, CodigoAbsTarefa, (Enumeradores.TipoAnexo)_TipoAnexo, _NomeArquivo, _TipoEntidade, _Email, _CodigoUser, _CaminhoNuvem, _Descricao, true, ""));
            }
            return _Lista;
        }

        /// <summary>
        /// Constructor order differs from column order: client (column 2) is passed before user
        /// (column 1).
        /// </summary>
        public static AnotacaoCliente BufferToAnotacaoCliente(object[] DadosAnotacao)
        {
            long _CodigoAbs = Convert.ToInt64(DadosAnotacao[0]);
            long _CodigoAbsUser = Convert.ToInt64(DadosAnotacao[1]);
            long _CodigoAbsCliente = Convert.ToInt64(DadosAnotacao[2]);
            DateTime _DataEnvio = (DateTime)DadosAnotacao[3];
            string _Texto = DadosAnotacao[4].ToString();

            return new AnotacaoCliente(_CodigoAbs, _CodigoAbsCliente, _CodigoAbsUser, _Texto, _DataEnvio, true);
        }

        /// <summary>
        /// Besides the message, it reports column 7 through ehMsgOff and column 1 through
        /// CodInternoOrigem. The own-message argument is true when the sender in column 2 equals
        /// UtilAmbiente.UserLogado.Codigo, so a logged-in user must be set.
        /// </summary>
        public static MensagemPrivada BufferToMsgPvt(object[] DadosMsg, ref bool ehMsgOff, ref int CodInternoOrigem)
        {
            long _CodigoAbs = Convert.ToInt64(DadosMsg[0]);
            int _CodigoUserOrigem = Convert.ToInt32(DadosMsg[2]);
            int _CodigoUserDestino = Convert.ToInt32(DadosMsg[5]);
            DateTime _DataEnvio = (DateTime)DadosMsg[3];
            string Texto = (string)DadosMsg[4];
            ehMsgOff = (bool)DadosMsg[7];
            CodInternoOrigem = Convert.ToInt32(DadosMsg[1]);

            return new MensagemPrivada(_CodigoAbs, _CodigoUserOrigem, _CodigoUserDestino, 0, UtilData.Now(), UtilData.Now(), UtilData.Now(), UtilData.Now(), DateTime.MinValue, false, false, false, _CodigoUserOrigem == UtilAmbiente.UserLogado.Codigo, Texto, "", false);
        }

        /// <summary>
        /// Group rows use a different layout from private ones: group 3, send date 4, text 5, flag
        /// 6, email 7. The send date from column 4 is the second date argument, and the other dates
        /// are the current time.
        /// </summary>
        public static MensagemGrupo BufferToMsgGrupo(object[] DadosMsg, ref bool ehMsgOff, ref int CodInternoOrigem)
        {
            long _CodigoAbs = Convert.ToInt64(DadosMsg[0]);
            int _CodigoUserOrigem = Convert.ToInt32(DadosMsg[2]);
            int _CodigoGrupo = Convert.ToInt32(DadosMsg[3]);
            DateTime DtEnvio = (DateTime)DadosMsg[4];
            string Texto = (string)DadosMsg[5];
            string Email = (string)DadosMsg[7];
            ehMsgOff = (bool)DadosMsg[6];
            CodInternoOrigem = Convert.ToInt32(DadosMsg[1]);
            return new MensagemGrupo(_CodigoAbs, _CodigoUserOrigem, _CodigoGrupo, 0, UtilData.Now(), DtEnvio, UtilData.Now(), UtilData.Now(), DateTime.MinValue, false, false, false, _CodigoUserOrigem == UtilAmbiente.UserLogado.Codigo, Texto, "", Email);
        }

        /// <summary>
        /// Column 4 goes through Convert.ToBoolean, so a numeric 0 or 1 is accepted as well as a
        /// bool.
        /// </summary>
        public static TipoTarefa BufferToTipoTarefa(object[] DadosTipo)
        {
            long _Codigo = Convert.ToInt64(DadosTipo[0]);
            string _Tipo = (string)DadosTipo[1];
            DateTime Inc = (DateTime)DadosTipo[2];
            long Agrupador = Convert.ToInt64(DadosTipo[3]);
            bool Tarefa = Convert.ToBoolean(DadosTipo[4]);
            return new TipoTarefa(_Codigo, _Tipo, Inc, Agrupador, Tarefa);
        }

        /// <summary>
        /// Column 3 is passed as text through ToString, whatever its stored type.
        /// </summary>
        public static List<ObgTipoTarefa> BufferToObgTipoTarefa(List<object[]> DadosObrg)
        {

            List<ObgTipoTarefa> _Lista = new List<ObgTipoTarefa>();
            foreach (var DadosObg in DadosObrg)
            {
                long _Codigo = Convert.ToInt64(DadosObg[0]);
                long _CodigoTipo = Convert.ToInt64(DadosObg[1]);
                int _Tipo = Convert.ToInt32(DadosObg[2]);
                string _Obrigatorio = DadosObg[3].ToString();
                _Lista.Add(new ObgTipoTarefa(_Codigo, _CodigoTipo, _Tipo, _Obrigatorio));
            }

            return _Lista;
        }

        /// <summary>
        /// The internal code is passed as 0 and the last two flags are fixed at true and false.
        /// </summary>
        public static List<AnexoCliente> BufferToAnexoCliente(List<object[]> DadosAnx)
        {

            List<AnexoCliente> _Lista = new List<AnexoCliente>();
            foreach (var DadosAnexo in DadosAnx)
            {
                long _CodigoAbs = Convert.ToInt64(DadosAnexo[0]);
                long _CodigoUser = Convert.ToInt64(DadosAnexo[1]);
                DateTime _DataEnvio = (DateTime)DadosAnexo[2];

                string _Descricao = DadosAnexo[3].ToString();
                string _CaminhoNuvem = DadosAnexo[4].ToString();

                long _CodigoAbsCliente = Convert.ToInt64(DadosAnexo[5]);
                string NomeArq = DadosAnexo[6].ToString();

                _Lista.Add(new AnexoCliente(_CodigoAbs, 0, _CodigoUser, _DataEnvio, _Descricao, _CaminhoNuvem, _CodigoAbsCliente, NomeArq, true, false));
            }
            return _Lista;
        }

        /// <summary>
        /// Constructor order differs from column order: client (2) comes first, then checklist (1),
        /// then response code (0). Weights and answer text are taken as strings.
        /// </summary>
        public static Resposta BufferToResposta(object[] DadosResp)
        {
            long _CodigoAbs = Convert.ToInt64(DadosResp[0]);
            long _CodigoAbsChk = Convert.ToInt64(DadosResp[1]);
            long CodigoCliente = Convert.ToInt64(DadosResp[2]);
            string Pesos = DadosResp[3].ToString();
            DateTime _DataFinChk = (DateTime)DadosResp[4];
            string _Email = DadosResp[5].ToString();
            string _Resposta = DadosResp[6].ToString();

            return new Resposta(CodigoCliente, _CodigoAbsChk, _CodigoAbs, 0, _Email, _DataFinChk, Pesos, _Resposta, 0, 0, true);
        }
    }
}
