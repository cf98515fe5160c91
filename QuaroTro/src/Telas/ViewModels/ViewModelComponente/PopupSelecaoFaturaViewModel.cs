/*
 * Holds a list of FaturaObjeto for a selection popup and reports which one was chosen. The
 * constructor stores the caller's list as ListaFaturas, which raises a change notification through
 * SetProperty. TrateItemSelecionado takes only an id, loads the full record again through
 * ServicoDeFatura.GetFatura and invokes FaturaSelecionada with it. When the lookup returns null,
 * nothing is raised.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using CydaTro.Utilidades;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupSelecaoFaturaViewModel : BaseViewModel
    {
        #region atributos

        private string _dataVencimento;
        private List<FaturaObjeto> _ListaFaturas;

        #endregion


        #region propriedades

        /// <summary>
        /// evento para ser chamado quando selecionar uma fatura da tela
        /// </summary>
        public Action<FaturaObjeto> FaturaSelecionada { get; set; }

        public List<FaturaObjeto> Faturas { get; set; }

        public string dataVencimento
        {
            get { return _dataVencimento; }
            set { SetProperty(ref _dataVencimento, value); }
        }

        /// <summary>
        /// Lista de faturas exibidas
        /// </summary>
        public List<FaturaObjeto> ListaFaturas
        {
            get { return _ListaFaturas; }
            set { SetProperty(ref _ListaFaturas, value); }
        }

        #endregion

        /// <summary>
        /// construtor da classe, recebendo a lista de faturas
        /// </summary>
        /// <param name="faturas"></param>


        public PopupSelecaoFaturaViewModel(List<FaturaObjeto> faturas)
        {
            ListaFaturas = new List<FaturaObjeto>();

            this.ListaFaturas = faturas;

            ShowDados();

        }



        #region metodos

        /// <summary>
        /// The lookup goes to the service, not to ListaFaturas, so the returned object is whatever
        /// GetFatura gives for that id, even one absent from the list.
        /// </summary>
        public void TrateItemSelecionado(Guid idFatura)
        {
            FaturaObjeto faturaSelecionada = ServicoDeFatura.Instancia.GetFatura(idFatura);

            if (faturaSelecionada != null)
            {
                FaturaSelecionada?.Invoke(faturaSelecionada);
            }
        }

        private void ShowDados()
        {

        }
        #endregion



    }
}
