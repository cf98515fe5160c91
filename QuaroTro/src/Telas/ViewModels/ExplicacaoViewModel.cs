/*
 * Builds the title and body text of a help screen for one explanation kind chosen at construction,
 * and records whether the user understood it. The constructor stores the kind and immediately
 * dispatches on it to one filler method that sets TituloExplicacao and Explicacao, whose setters
 * notify the bound view. Most kinds fill the two shared templates with a noun phrase, while
 * logout, client, finished task and position build their own text, some of it from the current
 * user or GPS state. The two button commands each save the kind with a timestamp and an understood
 * flag, then close the screen.
 */
using QuaroTro.Controladores;
using QuaroTro.Services;
using QuaroTro.Util;
using System;
using System.Text;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    public class ExplicacaoViewModel:BaseViewModel
    {

        /// <summary>
        /// Template with a single {0} slot for a noun phrase that includes its article; for example
        /// 'o segmento' gives 'Parece que você não encontrou o segmento que estava procurando'.
        /// </summary>
        private const string TituloFixo = "Parece que você não encontrou {0} que estava procurando";
        /// <summary>
        /// Body template paired with TituloFixo; each template-based filler passes the same phrase
        /// to both, so the title and the body name the same missing record.
        /// </summary>
        private const string ExplicacaoFixo = "Entre em contato com o administrador do sistema e peça para que ele cadastre {0} que você precisa.";

        private string _TituloExplicacao;
        private string _Explicacao;

        /// <summary>
        /// Define o comando para o botão 'Entendi'
        /// </summary>
        public Command Entendi
        {
            get
            {
                // A new Command is built on every read of the property, and each one calls
                // TrateEntendi, so it makes no difference how often the binding reads it.
                return new Command(TrateEntendi);

            }
        }

        public Command NaoEntendi
        {
            get
            {
                // Same per-read construction as Entendi; the handler is TrateNaoEntendi, which
                // saves the kind with Entendeu set to false.
                return new Command(TrateNaoEntendi);
            }
        }

        /// <summary>
        /// Define o título da explicação
        /// </summary>
        public string TituloExplicacao
        {
            get
            {
                return _TituloExplicacao;
            }
            set {
                // Going through SetProperty rather than assigning the field lets the filler
                // methods update the bound title text.
                SetProperty(ref _TituloExplicacao, value);
            }
        }

        /// <summary>
        /// Define a explicação
        /// </summary>
        public string Explicacao
        {
            get
            {
                return _Explicacao;
            }
            set
            {
                SetProperty(ref _Explicacao, value);
            }
        }

        /// <summary>
        /// Explanation kind fixed by the constructor; it selects the text and is also the value
        /// that SalveEntendiExplicacao records.
        /// </summary>
        private Enumeradores.ExplicacaoApp TipoExplicacao { get; set;}

        /// <summary>
        /// Construtor padrão, recebe a qual explicação que o ViewModel técnico se refere
        /// </summary>
        public ExplicacaoViewModel(Enumeradores.ExplicacaoApp Explicacao)
        {
            // Must be assigned before MostreExplicacao runs, because the switch reads this
            // property to pick the filler.
            TipoExplicacao = Explicacao;
            MostreExplicacao();
        }

        private void MostreExplicacao()
        {
            try
            {
                // Each listed kind maps to exactly one filler method. A kind with no case reaches
                // default and throws; the catch below shows that error, and the title and text
                // stay null.
                switch (TipoExplicacao)
                {
                    case Enumeradores.ExplicacaoApp.TipoDepesaNaoEncontrado:
                        MostreExplicacaoTipoDespesaNaoEncontrada();
                        break;
                    case Enumeradores.ExplicacaoApp.TipoTarefaNaoEncontrado:
                        MostreExplicacaoTipoDeTarefaNaoEncontrado();
                        break;
                    case Enumeradores.ExplicacaoApp.QuestionarioNaoEncontrado:
                        MostreExplicacaoQuestionario();
                        break;
                    case Enumeradores.ExplicacaoApp.SegmentoNaoEncontrado:
                        MostreExplicacaoSegmento();
                        break;
                    case Enumeradores.ExplicacaoApp.GrupoDeClienteNaoEncontrado:
                        MostreExplicacaoGrupoDeCliente();
                        break;
                    case Enumeradores.ExplicacaoApp.PosicaoNaoDeterminada:
                        MostreExplicacaoPosicao();
                        break;
                    case Enumeradores.ExplicacaoApp.NaoPodeEditarTarefa:
                        MostreExplicacaoNaoPodeEditarTarefaFinalizada();
                        break;
                    case Enumeradores.ExplicacaoApp.ClienteNaoEncontrado:
                        MostreExplicacaoClienteNaoEncontrado();
                        break;
                    case Enumeradores.ExplicacaoApp.LogoutNegado:
                        MostreExplicacaoLogoutNegado();
                        break;
                    case Enumeradores.ExplicacaoApp.ItemQuestionarioNaoEncontrado:
                        MostreExplicacaoItemQuestionarioNaoEncontrado();
                        break;
                    case Enumeradores.ExplicacaoApp.TagNaoEncontrda:
                        MostreExplicacaoTagNaoEncontrada();
                        break;
                    case Enumeradores.ExplicacaoApp.CategoriaEquipamentoNaoEncontrado:
                        MostreExplicacaoCategoriaNaoEncontrada();
                        break;
                    case Enumeradores.ExplicacaoApp.MotivosPausaNaoEncontrado:
                        MostreExplicacaoMotivoPausaTarefa();
                        break;
                    case Enumeradores.ExplicacaoApp.UserNaoEncontrado:
                        MostreExplicacaoUsuario();
                        break;
                    case Enumeradores.ExplicacaoApp.EquipamentoNaoEncontrado:
                        MostreExplicacaoEquipamento();
                        break;
                    case Enumeradores.ExplicacaoApp.TipoAusenciaNaoEncontrado:
                        MostreExplicacaoTipoAusenciaNaoEncontrada();
                        break;
                    case Enumeradores.ExplicacaoApp.CategoriaProdutoNaoEncontrado:
                        MostreCategoriaProdutoNaoEncontrado();
                        break;
                    default:
                        throw new ApplicationException("Explicação não implementada.");
                } 
            }
            catch (Exception ex)
            {
                // Errors from any filler are shown to the user instead of escaping the
                // constructor, including the unhandled-kind exception and failures reading user or
                // GPS state, so the view model is still created.
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Define o texto de explicação para erro na sincronia de usuarios
        /// </summary>
        private void MostreExplicacaoUsuario()
        {
            // Yields 'Parece que você não encontrou o usuário que estava procurando' plus the
            // matching body asking the administrator to register the user.
            TituloExplicacao = string.Format(TituloFixo, "o usuário");
            Explicacao = string.Format(ExplicacaoFixo, "o usuário");
        }

        /// <summary>
        /// Define o texto de explicação para erro na sincronia de equipamentos
        /// </summary>
        private void MostreExplicacaoEquipamento()
        {
            TituloExplicacao = string.Format(TituloFixo, "o equipamento");
            Explicacao = string.Format(ExplicacaoFixo, "o equipamento");
        }

        /// <summary>
        /// Define o texto de explicação para erro na sincronia de motivos de pausa de tarefa
        /// </summary>
        private void MostreExplicacaoMotivoPausaTarefa()
        {
            TituloExplicacao = string.Format(TituloFixo, "o motivo de pausa da tarefa");
            Explicacao = string.Format(ExplicacaoFixo, "o motivo de pausa da tarefa");
        }

        /// <summary>
        /// Define o texto de explicação para categoria de equipamentos não encontrada
        /// </summary>
        private void MostreExplicacaoCategoriaNaoEncontrada()
        {
            // The phrase is passed with a capital 'A', so it appears capitalized in the middle of
            // both sentences.
            TituloExplicacao = string.Format(TituloFixo, "A categoria de equipamento");
            Explicacao = string.Format(ExplicacaoFixo, "A categoria de equipamento");
        }

        /// <summary>
        /// Define o texto de explicação para palavra chave não encontrada
        /// </summary>
        private void MostreExplicacaoTagNaoEncontrada()
        {
            // The phrase 'a palavra-chave' is feminine, which is why the templates leave the
            // article to the caller instead of writing 'o'.
            TituloExplicacao = string.Format(TituloFixo, "a palavra-chave");
            Explicacao = string.Format(ExplicacaoFixo, "a palavra-chave");
        }

        /// <summary>
        /// Define o texto de explicação para item de questionário não encontrado
        /// </summary>
        private void MostreExplicacaoItemQuestionarioNaoEncontrado()
        {
            TituloExplicacao = string.Format(TituloFixo, "o item");
            Explicacao = string.Format(ExplicacaoFixo, "o item");
        }

        /// <summary>
        /// Define o texto de explicação para solicitação de logout negada
        /// </summary>
        private void MostreExplicacaoLogoutNegado()
        {
            // The blank AppendLine calls put an empty line between the three paragraphs, and the
            // last AppendLine leaves a trailing line break after the tip.
            var MSG = new StringBuilder();
            // Fixed title with no template, because this case is about unsent data blocking
            // logout, not a missing record.
            TituloExplicacao = "Logout";

            MSG.AppendLine("O sistema não pode fazer logout porque existem informações que ainda não foram enviadas, como fotos, questionários, etc.");
            MSG.AppendLine("");
            MSG.AppendLine("Tentamos fazer a sincronia desses dados porém sua conexão com a internet parece ruim.");
            MSG.AppendLine("");
            MSG.AppendLine("Dica: Conecte-se a uma internet melhor e tente novamente em seguida.");

            Explicacao = MSG.ToString();
        }


        /// <summary>
        /// Define o texto de explicação para Cliente não encontrado
        /// </summary>
        private void MostreExplicacaoClienteNaoEncontrado()
        {
            
            TituloExplicacao = "Cliente não encontrado";


            // The body depends on the logged-in user's permission. With PodeCadastrarCliente the
            // user learns they can register the client from the clients menu; otherwise they are
            // only told to ask a manager or administrator. A null UserLogado would throw here, and
            // MostreExplicacao's catch would report it.
            if (UtilAmbiente.UserLogado.PodeCadastrarCliente)
            {
                Explicacao = "Parece que o cliente que você está procurando não foi encontrado. Você pode cadastrar um novo cliente pelo menu clientes ou solicitar o cadastro ao seu gestor ou administrador do sistema.";
            }
            else
            {
                Explicacao = "Parece que o cliente que você está procurando não foi encontrado. Solicite o cadastro ao seu gestor ou administrador do sistema.";
            }
        }


        /// <summary>
        /// Define a explicação para tarefas finalizada que não podem ser editadas
        /// </summary>
        private void MostreExplicacaoNaoPodeEditarTarefaFinalizada()
        {
            // Fixed text: the advice is to ask for editing of finished tasks to be allowed, not to
            // register a record, so the shared templates do not fit.
            TituloExplicacao = "Você não pode editar uma tarefa finalizada.";
            Explicacao = "Esta tarefa foi finalizada, por isso não pode ser editada. Entre em contato com seu gestor ou o administrador do sistema e solicite a liberação da edição de tarefas finalizadas.";
        }

        /// <summary>
        /// Define o texto de explicação para Erro na posição
        /// </summary>
        private void MostreExplicacaoPosicao()
        {

            TituloExplicacao = "Não conseguimos determinar sua localização";

            var MSG = new StringBuilder();

            // GPS state is read once, when the screen is built. When the operation is Inativo, the
            // only advice is to turn GPS on. Any other state gets the open-area tip and the Wi-Fi
            // tip, separated by a blank line.
            if (GpsForms.Instancia.GpsOperacao == Enumeradores.OperacaoGps.Inativo)
            {
                MSG.AppendLine("Ative o GPS do seu aparelho");
            }
            else 
            {
                MSG.AppendLine("Está em um local coberto? vá para um local aberto, isto pode melhorar o sinal de GPS.");
                MSG.AppendLine("");
                MSG.AppendLine("Dica: Se você não estiver conectado a uma rede wi-fi, conecte-se, isto ajuda a melhorar o sinal");
            }

            Explicacao = MSG.ToString();
        }

        /// <summary>
        /// Define o texto de explicação para grupo de cliente
        /// </summary>
        private void MostreExplicacaoGrupoDeCliente()
        {
            TituloExplicacao = string.Format(TituloFixo, "o grupo de cliente");
            Explicacao = string.Format(ExplicacaoFixo, "o grupo de cliente");
        }

        /// <summary>
        /// Define o texto de explicação para segmento
        /// </summary>
        private void MostreExplicacaoSegmento()
        {
            TituloExplicacao = string.Format(TituloFixo, "o segmento");
            Explicacao = string.Format(ExplicacaoFixo, "o segmento");
        }

        /// <summary>
        /// Define o texto de explicação para tipo de tarefa
        /// </summary>
        private void MostreExplicacaoTipoDeTarefaNaoEncontrado()
        {
            TituloExplicacao = string.Format(TituloFixo, "o tipo de tarefa");
            Explicacao = string.Format(ExplicacaoFixo, "o tipo de tarefa");
        }

        /// <summary>
        /// Define o texto de explicação para tipo de despesa
        /// </summary>
        private void MostreExplicacaoTipoDespesaNaoEncontrada()
        {
            TituloExplicacao = string.Format(TituloFixo, "o tipo de despesa");
            Explicacao = string.Format(ExplicacaoFixo, "o tipo de despesa");
        }

        /// <summary>
        /// Define o texto de explicação para motivo de ausência
        /// </summary>
        private void MostreExplicacaoTipoAusenciaNaoEncontrada()
        {
            TituloExplicacao = string.Format(TituloFixo, "o motivo da ausência");
            Explicacao = string.Format(ExplicacaoFixo, "o motivo da ausência");
        }

        /// <summary>
        /// Define o texto de explicação para categoria de produto
        /// </summary>
        private void MostreCategoriaProdutoNaoEncontrado()
        {
            // Uses the generic phrase 'a categoria', so the text does not say which kind of
            // category is missing.
            TituloExplicacao = string.Format(TituloFixo, "a categoria");
            Explicacao = string.Format(ExplicacaoFixo, "a categoria");
        }

        /// <summary>
        /// Define o texto de explicação para questionario
        /// </summary>
        private void MostreExplicacaoQuestionario()
        {
            TituloExplicacao = string.Format(TituloFixo, "o questionário");
            Explicacao = string.Format(ExplicacaoFixo, "o questionário");

        }

        /// <summary>
        /// Método para tratar evento clique botão OK
        /// </summary>
        public void TrateEntendi()
        {
            try
            {
                // The acknowledgement is saved before navigating back. If saving throws, Voltar is
                // skipped, the error is shown, and the screen stays open.
                SalveEntendiExplicacao(true);               
                VelneviaNavegacao.Voltar(true);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// async void, because it serves as a Command handler; any exception, including one after
        /// the await, is caught below instead of reaching the caller.
        /// </summary>
        public async void TrateNaoEntendi()
        {
            try
            {
                // Awaits the user's dismissal of the alert, so the screen is not closed until the
                // message has been acknowledged.
                await UtilDisplayAlert.DisplayAlertOk("Ok, registramos que você não entendeu esta explicação e vamos trabalhar para melhorar sua experiência com nosso aplicativo, pode ser que alguém da nossa equipe entre em contato com você para te ajudar.", false);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The pop is queued on the main thread and not awaited, so
                    // SalveEntendiExplicacao below runs without waiting for the screen to close.
                    Application.Current.MainPage.Navigation.PopModalAsync();
                });
                // Saving runs after the pop has been queued; if it throws, the error is shown
                // while the screen may already be closing.
                SalveEntendiExplicacao(false);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }


        /// <summary>
        /// Persists one record per button press with the explanation kind, the current time from
        /// UtilData.Now and whether the user understood; each press makes its own SalveExplicacao
        /// call.
        /// </summary>
        private void SalveEntendiExplicacao(bool Entendeu)
        {
            CydaTro.Servicos.ServicoDeExplicacaoApp.ObtenhaServico().SalveExplicacao(new CydaTro.Objetos.ExplicacaoApp()
            {
                Explicacao = TipoExplicacao,
                Data = UtilData.Now(),
                Entendeu = Entendeu
            });
        }


    }
}
