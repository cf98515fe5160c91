/*
 * Gives the app its mobile notification operations by passing each call to the shared
 * MapeadorDeNotificacaoMobile instance, which does the storage work. The class adds no state of
 * its own beyond its singleton reference. SalveNotificacao is the only method with logic of its
 * own: it copies the code the mapper generates back onto the notification it was given.
 */
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using System;
using System.Collections.Generic;

namespace CydaTro.Servicos
{
    public class ServicoDeNotificacaoMobile
    {

        /// <summary>
        /// Starts null and is filled on the first read of Instancia, so each later read returns
        /// that same object.
        /// </summary>
        private static ServicoDeNotificacaoMobile _Instancia;
        public static ServicoDeNotificacaoMobile Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new ServicoDeNotificacaoMobile();
                }

                return _Instancia;
            }
        }

        /// <summary>
        /// Returns N itself, not a copy, with its Codigo set from the nullable code the mapper
        /// produces: a mapper result of 42 sets N.Codigo to 42 and returns N. A null result returns
        /// null and leaves N.Codigo as it was, so callers must check for null before using the
        /// result.
        /// </summary>
        public NotificacaoMobile SalveNotificacao(NotificacaoMobile N)
        {
            var Codigo = MapeadorDeNotificacaoMobile.Instancia.SalveNotificacao(N);
            if (Codigo != null)
            {
                N.Codigo = Codigo.Value;
                return N;
            }

            return null;
        }


        public NotificacaoMobile ObtenhaNotificacao(int Codigo)
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaNotificacao(Codigo);
        }

        public List<NotificacaoMobile> ObtenhaNotificacoesPendentes()
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaNotificacoesPendentes();
        }

        public void AtualizeNotificacaoProcessada(int Codigo)
        {
            MapeadorDeNotificacaoMobile.Instancia.AtualizeNotificacaoProcessada(Codigo);
        }


        public List<NotificacaoMobile> ObtenhaNotificacoesProcessadasParaLimpar()
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaNotificacoesProcessadasParaLimpar();
        }

        public int ObtenhaQuantidadeDeNotificacoesNaoVisualizadas()
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaQuantidadeDeNotificacoesNaoVisualizadas();
        }
        public void AtualizeLimpouDoDisplay(int CodigoNotificacao)
        {
            MapeadorDeNotificacaoMobile.Instancia.AtualizeLimpouDoDisplay(CodigoNotificacao);
        }

        /// <summary>
        /// Paginacao goes to the mapper unchanged, and the mapper's result is returned with the
        /// notifications grouped under DateTime keys.
        /// </summary>
        public Dictionary<DateTime, List<NotificacaoMobile>> ObtenhaNotificacoesToShow(int Paginacao)
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaNotificacoesToShow(Paginacao);
        }


        public void AtualizeNotificacoesVisualizadas()
        {
            MapeadorDeNotificacaoMobile.Instancia.AtualizeNotificacoesVisualizadas();
        }

        /// <summary>
        /// Takes a key, an Alteracao table value and a notification type, and passes all three to
        /// the mapper overload of the same shape.
        /// </summary>
        public void DeleteNotificacao(long Chave, Enumeradores.Alteracao Tabela, Enumeradores.TipoNotificacao TipoIgnorar)
        {
            MapeadorDeNotificacaoMobile.Instancia.DeleteNotificacao(Chave, Tabela, TipoIgnorar);
        }

        public void DeleteNotificacaoCustomEquivalente(string ObjetoJson)
        {
            MapeadorDeNotificacaoMobile.Instancia.DeleteNotificacaoCustomEquivalente(ObjetoJson);
        }

        public List<NotificacaoMobile> ObtenhaNotificacoesNaoConfiguradas()
        {
            return MapeadorDeNotificacaoMobile.Instancia.ObtenhaNotificacoesNaoConfiguradas();
        }

        /// <summary>
        /// Overload that takes only an Enumeradores.NotificacaoMobile value and passes it to the
        /// matching mapper overload.
        /// </summary>
        public void DeleteNotificacao(Enumeradores.NotificacaoMobile N)
        {
            MapeadorDeNotificacaoMobile.Instancia.DeleteNotificacao(N);
        }
        /// <summary>
        /// Overload that adds a key to the Enumeradores.NotificacaoMobile value and passes both to
        /// the mapper.
        /// </summary>
        public void DeleteNotificacao(long Chave, Enumeradores.NotificacaoMobile N)
        {
            MapeadorDeNotificacaoMobile.Instancia.DeleteNotificacao(Chave, N);
        }
    }
}
