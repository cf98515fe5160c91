/*
 * Exposes expense, expense-type and attachment operations to the rest of the app through one
 * shared instance, delegating local storage to a single static MapeadorDeDespesa. Server calls go
 * to the REST web service when UtilAmbiente.ehOnPremise is set and to the SOAP service otherwise.
 * Save, edit and delete methods catch exceptions, report them through UtilExcessao.TrateExcessao
 * and return false instead of throwing. The sync helpers near the end combine unsent expenses,
 * unsent deletions and unsent attachments into counts and per-expense rows for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.WebserviceRest;
using CydaTro.WebServiceSoap;

namespace CydaTro.Servicos
{
    public class ServicoDeDespesa
    {
        /// <summary>
        /// Created lazily by Instancia; stays null until that getter is first read.
        /// </summary>
        private static ServicoDeDespesa _instancia = null;
        /// <summary>
        /// Set only inside the Instancia getter, together with the first instance, so every
        /// instance method depends on Instancia having been read at least once.
        /// </summary>
        private static MapeadorDeDespesa Mapeador { get; set; }
        /// <summary>
        /// Lazily creates both the instance and the mapper on first access; later reads return the
        /// same object.
        /// </summary>
        public static ServicoDeDespesa Instancia
        {
            get
            {
                if (_instancia == null)
                {
                    _instancia = new ServicoDeDespesa();
                    Mapeador = new MapeadorDeDespesa();
                }
                return _instancia;
            }
        }

        public void AtualizeAnexoSyncServidor(int CodigoInterno)
        {
            Mapeador.AtualizeAnexoSyncServidor(CodigoInterno);
        }

        public List<AnexoDespesa> ObtenhaAnexosDespesaNaoEnviados()
        {
            return Mapeador.ObtenhaAnexosDespesaNaoEnviados();
        }

        public void SalveTiposDeDespesa(List<TipoDespesa> Lista)
        {
            Mapeador.SalveTipoDeDespesa(Lista);
        }

        public void SalveDespesaFromServer(Despesa D, string Url, int Rotacao)
        {
            Mapeador.SalveDespesaFromServer(D, Url, Rotacao);
        }

        public void ResetFlagsDeControle()
        {
            Mapeador.ResetFlagsDeControle();
        }

        /// <summary>
        /// Reads the type before deleting it so the change event can still carry the removed
        /// object.
        /// </summary>
        public void TrateExclusaoTipoDeDespesa(long CodigoTipoDespesa)
        {
            var  tipoDespesa = ObtenhaTipoDespesa(CodigoTipoDespesa);

            Mapeador.ExcluaTipoDeDespesa(CodigoTipoDespesa);

            // The event fires only when the type existed locally, and it is raised with
            // TipoAlteracao.Alteracao.
            if(tipoDespesa != null)
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.TipoDespesa, tipoDespesa.Codigo, 0, Enumeradores.TipoAlteracao.Alteracao, tipoDespesa);
        }

        public void TrateAlteracaoTipoDespesa(int CodigoTipoDespesa, string Descricao)
        {
            Mapeador.TrateAlteracaoTipoDeDespesa(CodigoTipoDespesa, Descricao);
        }

        public void TrateNovoTipoDeDespesa(int CodigoTipoDespesa, string Descricao)
        {
            Mapeador.SalveNovoTipoDeDespesa(CodigoTipoDespesa, Descricao);
        }

        public TipoDespesa ObtenhaTipoDespesa(long Codigo)
        {
            return Mapeador.ObtenhaTipoDespesa(Codigo);
        }

        /// <summary>
        /// An empty filter is passed on to the mapper unchanged, which is how TemTipoDeDespesa asks
        /// for every type.
        /// </summary>
        public List<TipoDespesa> ObtenhaTiposDeDespesa(string FiltroDesc = "")
        {
            return Mapeador.ObtenhaTiposDeDespesa(FiltroDesc);
        }

        public List<Despesa> ObtenhaDespesas(DateTime Data)
        {
            return Mapeador.ObtenhaDespesas(Data);
        }

        /// <summary>
        /// Runs the whole query and grouping on a task started by Task.Factory.StartNew, so the
        /// caller's thread does not perform the reads.
        /// </summary>
        public async Task<List<DespesaAgrupada>> ObtenhaDespesasAgrupadas(DateTime Data)
        {
            return await Task.Factory.StartNew(() => {
                var despesas = ObtenhaDespesas(Data);
                var tiposDistintoDespesas = despesas.Select(x => x.Tipo).Distinct();
                // Loads all the needed types in one mapper call using the distinct type codes,
                // instead of looking each one up per group.
                var tiposDeDespesas = Mapeador.ObtenhaTiposDeDespesa(tiposDistintoDespesas);
                // One DespesaAgrupada per distinct Tipo; if no loaded type has a matching Codigo,
                // TipoDeDespesa is left null. Example: expenses with Tipo 2, 5, 2 give two groups,
                // with two expenses under type 2 and one under type 5.
                var despesaAgrupada = despesas.GroupBy(despesa => despesa.Tipo).Select(group => new DespesaAgrupada{TipoDeDespesa = tiposDeDespesas.FirstOrDefault(tipo => tipo.Codigo == group.Key), Despesas = group.ToList() }).ToList();

                return despesaAgrupada;
            });
        }

        public async Task<bool> SalveDespesaAsync(Despesa despesa, AnexoDespesa anexo = null)
        {
            try
            {
                // Awaiting the delay makes the rest of the method run as a continuation instead of
                // synchronously inside the caller's call.
                await Task.Delay(1);
                // The mapper returns a nullable internal code; null means the row was not stored,
                // and the method then returns false.
                var codigoInterno = Mapeador.SalveDespesa(despesa);

                if (codigoInterno != null)
                {
                    despesa.Codigointerno = (int)codigoInterno;

                    if(anexo != null)
                    {
                        // The attachment is linked to the newly assigned internal code before it
                        // is saved, so it must be saved after the expense.
                        anexo.CodigoInternoDespesa = despesa.Codigointerno;
                        SalveAnexoDespesa(anexo);
                    }

                    return true;
                }
                else
                    return false;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                return false;
            }
        }

        public async Task<bool> EditeDespesaAsync(Despesa despesa, AnexoDespesa anexo = null, bool alterouAnexo = false)
        {
            try
            {                
                // Attachment handling is left entirely to the mapper, driven by the alterouAnexo
                // flag.
                Mapeador.EditeDespesa(despesa, anexo, alterouAnexo);
                return true;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                return false;
            }
        }

        /// <summary>
        /// Always passes false to the mapper and sends nothing to the server, unlike ExcluaDespesa.
        /// </summary>
        public void ExcluaDespesaDireto(int CodigoInterno)
        {
            Mapeador.ExcluaDespesa(CodigoInterno, false);
        }

        public bool ExcluaDespesa(int codigoInterno)
        {
            try
            {
                var despesa = Mapeador.ObtenhaDespesa(codigoInterno);

                // A positive Codigo means the expense has a server code. In that case the local
                // delete passes true and the deletion is sent to the server; otherwise only the
                // local delete runs, with false.
                if (despesa?.Codigo > 0)
                {
                    Mapeador.ExcluaDespesa(despesa.Codigointerno, true);
                    ExcluaDespesaToServer(despesa);
                }
                else
                    Mapeador.ExcluaDespesa(despesa.Codigointerno, false);

                return true;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                return false;
            }
        }

        public void SalveAnexoDespesa(AnexoDespesa Anexo)
        {
            Mapeador.SalveAnexoDespesa(Anexo);
        }

        public void AtualizeStatusEnvio(int CodigoInternoAnexo, bool Enviando)
        {
            Mapeador.AtualizeStatusEnvio(CodigoInternoAnexo, Enviando);
        }

        public void AtualizeUrlAnexoDespesa(int CodigoInternoAnexo, string Url)
        {
            Mapeador.AtualizeUrlAnexoDespesa(CodigoInternoAnexo, Url);
        }

        public void AtualizeDespesaSalvaNoServidor(int CodigoInternoDespesa, long CodigoAbsDespesa, bool EnviouAnexoDespesa)
        {
            Mapeador.AtualizeDespesaSalvaNoServidor(CodigoInternoDespesa, CodigoAbsDespesa, EnviouAnexoDespesa);
        }

        public AnexoDespesa ObtenhaAnexoDespesa(int CodigoInternoDespesa)
        {
            return Mapeador.ObtenhaAnexoDespesa(CodigoInternoDespesa);
        }

        public AnexoDespesa ObtenhaAnexo(int CodigoInternoAnexo)
        {
            return Mapeador.ObtenhaAnexo(CodigoInternoAnexo);
        }

        public List<Despesa> ObtenhaDespesasNaoEnviadas()
        {
            return Mapeador.ObtenhaDespesasNaoEnviadas();
        }

        public void DeleteAnexoDespesaInexistente(int CodigoInterno)
        {
            Mapeador.DeleteAnexoDespesaInexistente(CodigoInterno);
        }

        public void AtualizeDownloadAnexoDespesa(long CodigoDespesa, string FullPath, string ThumbPath)
        {
            Mapeador.AtualizeDownloadAnexoDespesa(CodigoDespesa, FullPath, ThumbPath);
        }

        public Despesa ObtenhaDespesa(int CodigoInterno)
        {
            return Mapeador.ObtenhaDespesa(CodigoInterno);
        }

        public List<Despesa> ObtenhaDespesasExcluidasNaoEnviadas()
        {
            return Mapeador.ObtenhaDespesasExcluidasNaoEnviadas();
        }

        /// <summary>
        /// Loads the full type list just to test whether it is empty.
        /// </summary>
        public bool TemTipoDeDespesa()
        {
            return ObtenhaTiposDeDespesa().Count > 0;
        }

        public bool TemDespesa(DateTime Data)
        {
            return ObtenhaDespesas(Data).Count > 0;
        }

        /// <summary>
        /// Chooses the transport from UtilAmbiente.ehOnPremise. The REST call also receives an
        /// extra false argument.
        /// </summary>
        public async Task SalveDespesaToServerAsync(Despesa despesa, AnexoDespesa anexo)
        {
            if (UtilAmbiente.ehOnPremise)
                await WebserviceRest.WebServiceDespesa.SalveDespesaServidorAsync(despesa, anexo, false);
            else
                await WebServiceSoap.WebServiceDespesa.SalveDespesaServidorAsync(despesa, anexo);
        }

        public void ExcluaDespesaToServer(Despesa D)
        {
            if (UtilAmbiente.ehOnPremise)
                WebserviceRest.WebServiceDespesa.ExcluaDespesa(D);
            else
                WebServiceSoap.WebServiceDespesa.ExcluaDespesa(D);
        }

        /// <summary>
        /// Both branches return the web service's boolean result for loading the types.
        /// </summary>
        public async Task<bool> CarregueTiposDeDespesaBySearchAsync(TimeSpan Timeout)
        {
            if (UtilAmbiente.ehOnPremise)
                return await WebserviceRest.WebServiceDespesa.CarregueTiposDeDespesa(Timeout);
            else
                return await WebServiceSoap.WebServiceDespesa.CarregueTiposDeDespesaDoServidorAsync(Timeout);
        }

        /// <summary>
        /// Each pending item is counted separately. Example: 2 unsent expenses, 1 unsent deletion
        /// and 3 unsent attachments give 6, even when the attachments belong to the same expenses.
        /// </summary>
        public int GetQuantidadeItensNotSync()
        {
            var quantidadeDespesaNotSync = 0;
            quantidadeDespesaNotSync += Instancia.ObtenhaDespesasNaoEnviadas().Count;
            quantidadeDespesaNotSync += Instancia.ObtenhaDespesasExcluidasNaoEnviadas().Count;
            quantidadeDespesaNotSync += Instancia.ObtenhaAnexosDespesaNaoEnviados().Count;

            return quantidadeDespesaNotSync;
        }

        /// <summary>
        /// Builds one row per expense. Each later pending item whose code matches a row's
        /// CodigoObjeto adds a sub-item to that row instead of creating a new one, so the order
        /// here (saves, then deletions, then attachments) decides which source creates each row.
        /// </summary>
        public List<ItemNotSyncDetail> GetItensDespesaNotSync()
        {
            var itensNaoSincronizados = new List<ItemNotSyncDetail>();

            var despesas = Instancia.ObtenhaDespesasNaoEnviadas();

            if (despesas.Any())
            {
                foreach (var despesa in despesas)
                {
                    // A match on either the server code or the internal code counts as the same
                    // expense.
                    if (itensNaoSincronizados.Any(x => x.CodigoObjeto == despesa.Codigo || x.CodigoObjeto == despesa.Codigointerno))
                    {
                        itensNaoSincronizados.Where(x => x.CodigoObjeto == despesa.Codigo || x.CodigoObjeto == despesa.Codigointerno).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(1, "Despesa pendente"));
                    }
                    else
                    {
                        var itensPendentes = new List<Tuple<int, string>>();
                        itensPendentes.Add(new Tuple<int, string>(1, "Despesa pendente"));
                      
                        // The type's description becomes the row title. A pending expense whose
                        // type is missing locally gets an empty title.
                        var tipoDespesa = ObtenhaTipoDespesa(despesa.Tipo);

                        itensNaoSincronizados.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = tipoDespesa?.Descricao ?? string.Empty,
                            CodigoObjeto = despesa.Codigo > 0 ? despesa.Codigo : despesa.Codigointerno,
                            ItemPendente = despesa,
                            SubItensPendentes = itensPendentes
                        });
                    }
                }
            }

            var despesasExcluidas = Instancia.ObtenhaDespesasExcluidasNaoEnviadas();

            if (despesasExcluidas.Any())
            {
                foreach (var despesa in despesasExcluidas)
                {
                    // An expense that is already listed as unsent gets a second sub-item here
                    // rather than a duplicate row.
                    if (itensNaoSincronizados.Any(x => x.CodigoObjeto == despesa.Codigo || x.CodigoObjeto == despesa.Codigointerno))
                    {
                        itensNaoSincronizados.Where(x => x.CodigoObjeto == despesa.Codigo || x.CodigoObjeto == despesa.Codigointerno).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(1, "Despesa excluida pendente"));
                    }
                    else
                    {
                        var itensPendentes = new List<Tuple<int, string>>();
                        itensPendentes.Add(new Tuple<int, string>(1, "Despesa excluida pendente"));
                        
                        var tipoDespesa = ObtenhaTipoDespesa(despesa.Tipo);

                        itensNaoSincronizados.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = tipoDespesa?.Descricao ?? string.Empty,
                            CodigoObjeto = despesa.Codigo > 0 ? despesa.Codigo : despesa.Codigointerno,
                            ItemPendente = despesa,
                            SubItensPendentes = itensPendentes
                        });
                    }
                }
            }

            var anexos = Instancia.ObtenhaAnexosDespesaNaoEnviados();
            
            if (anexos.Any())
            {
                // Groups attachments by owning expense, so each expense gets one attachment
                // sub-item holding a count rather than one entry per file.
                var anexosDespesaGroup = anexos.GroupBy(x => x.CodigoInternoDespesa);

                foreach (var anexo in anexosDespesaGroup)
                {
                    // This filter selects the same attachments as the current group, so the value
                    // is the group size. Example: three unsent attachments with
                    // CodigoInternoDespesa 7 give the tuple (3, "Anexo(s) pendente(s)").
                    var quantidadeAnexosPendente = anexos.Where(x => x.CodigoInternoDespesa == anexo.FirstOrDefault().CodigoInternoDespesa).Count();

                    // As with expenses, the server code is preferred when it is positive and the
                    // internal code is used otherwise.
                    var codigoDespesa = anexo.FirstOrDefault().CodigoAbsDespesa > 0 ? anexo.FirstOrDefault().CodigoAbsDespesa : anexo.FirstOrDefault().CodigoInternoDespesa;

                    // Looks up the owning expense by its internal code only to find its type for
                    // the row title.
                    var despesaPorAnexo = ObtenhaDespesa(anexo.FirstOrDefault().CodigoInternoDespesa);

                    // Matches an existing row on either code, so attachments of an expense already
                    // listed as unsent or deleted join that row.
                    if (itensNaoSincronizados.Any(x => x.CodigoObjeto == anexo.FirstOrDefault().CodigoAbsDespesa || x.CodigoObjeto == anexo.FirstOrDefault().CodigoInternoDespesa))
                    {
                        itensNaoSincronizados.Where(x => x.CodigoObjeto == anexo.FirstOrDefault().CodigoAbsDespesa || x.CodigoObjeto == anexo.FirstOrDefault().CodigoInternoDespesa).FirstOrDefault().SubItensPendentes.Add(new Tuple<int, string>(quantidadeAnexosPendente, "Anexo(s) pendente(s)"));
                    }
                    else
                    {
                        var itensPendentes = new List<Tuple<int, string>>();
                        itensPendentes.Add(new Tuple<int, string>(quantidadeAnexosPendente, "Anexo(s) pendente(s)"));

                        var tipoDespesa = ObtenhaTipoDespesa(despesaPorAnexo.Tipo);

                        itensNaoSincronizados.Add(new ItemNotSyncDetail()
                        {
                            TituloItem = tipoDespesa?.Descricao ?? string.Empty,
                            CodigoObjeto = codigoDespesa,
                            ItemPendente = anexo,
                            SubItensPendentes = itensPendentes
                        });
                    }
                }
            }

            return itensNaoSincronizados;
        }
    }
}
