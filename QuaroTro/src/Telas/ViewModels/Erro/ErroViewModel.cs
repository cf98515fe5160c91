/*
 * Holds what an error screen shows for a given exception and lets the user report it. The
 * constructor fills a fixed two-line title and the exception message at once; Reportar passes the
 * same exception to UtilExcessao, confirms with an alert and goes back.
 */
using System;
using System.Text;
using QuaroTro.Telas.Views.Agenda;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Util;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Erro
{
    public class ErroViewModel : BaseViewModel
    {
        private string _Titulo;
        private string _Erro;

        private Exception ErroEx { get; set; }

        #region Proprieades

        public string Titulo { get => _Titulo; set => SetProperty(ref _Titulo, value); }
        public string Erro { get => _Erro; set => SetProperty(ref _Erro, value); }
        #endregion

        #region Construtor
        public ErroViewModel(Exception ex)
        {
            ErroEx = ex;
            Start();
        }


        /// <summary>
        /// Called from the constructor; the catch keeps a failure here, such as a null exception,
        /// from escaping the constructor.
        /// </summary>
        void Start()
        {
            try
            {
                SetTitulo();
                Erro = ErroEx.Message;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        void SetTitulo()
        {
            StringBuilder strOut = new StringBuilder();
            // The line break makes the title span two lines.
            strOut.Append("Ops,");
            strOut.AppendLine();
            strOut.Append("algo deu errado");

            Titulo = strOut.ToString();
        }
        #endregion

        #region UI Actions
        public Command Reportar => new Command(ReportErro);

        /// <summary>
        /// Reports the exception kept from construction, waits for the user to close the
        /// confirmation, then leaves the screen.
        /// </summary>
        async void ReportErro()
        {

            UtilExcessao.TrateExcessao(ErroEx, false);
            await UtilDisplayAlert.DisplayAlertOk("Erro reportado com sucesso!", false);

            VelneviaNavegacao.Voltar();
        }
        #endregion

    }
}
