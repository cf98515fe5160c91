/*
 * Rebuilds a set of tag frames for the bound Tarefa whenever a different, non-null task is
 * assigned. The property callback clears the children, gets the task's status once from
 * UtilTarefa, then walks each EnumTipoTagTarefa value and adds a framed label built with the
 * inherited CrieScrollTextTag and CrieFrameTag, some paired with a coloured circle from
 * CrieIconeTag. The pending-count tag needs an awaited service call, after which the callback
 * checks that the same task is still bound before adding anything.
 */
using QuaroTro.EnumForms;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Linq;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaTagTarefa : VelneviaTagGenerica
    {
        /// <summary>
        /// OnSourceChanging is passed as the propertyChanged callback, so it runs after the new
        /// value is stored and can read tag.Tarefa.
        /// </summary>
        public static readonly BindableProperty TarefaProperty = BindableProperty.Create("Tarefa",
            typeof(Tarefa), typeof(VelneviaTagTarefa), default, BindingMode.OneWay, null, OnSourceChanging);

        public Tarefa Tarefa
        {
            get { return (Tarefa)GetValue(TarefaProperty); }
            set { SetValue(TarefaProperty, value); }
        }

        /// <summary>
        /// Callers set TextColor on the icon to mark the state it stands for.
        /// </summary>
        private Label CrieIconeTag()
        {
            var icone = new Label()
            {
                Text = FontAwesome.FACircle,
                FontFamily = ComponenteForms.FontAwesome,
                FontSize = 8,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.Transparent
            };
            return icone;
        }

        /// <summary>
        /// Because this is async void, its exceptions cannot reach the caller, so the whole body is
        /// wrapped in try/catch.
        /// </summary>
        private static async void OnSourceChanging(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (newValue != null && !object.Equals(oldValue, newValue))
                {
                    var tag = bindable as VelneviaTagTarefa;
                    // Clearing first keeps tags from the previous task from staying on screen.
                    tag.Children.Clear();

                    // Computed once and reused by both the execution tag and the priority tag.
                    var status = UtilTarefa.Instancia.ObtenhaStatusDaTarefa(tag.Tarefa);
                    // Enum.GetValues returns the values sorted by their underlying numbers, and
                    // that order fixes the order in which tags are added.
                    foreach (EnumTipoTagTarefa tipo in Enum.GetValues(typeof(EnumTipoTagTarefa)).Cast<EnumTipoTagTarefa>())
                    {
                        if (tipo == EnumTipoTagTarefa.Execucao)
                        {
                            var icone = tag.CrieIconeTag();
                            var scroolTextTag = tag.CrieScrollTextTag(true);
                            var textTag = (Label)scroolTextTag.Content;
                            // A status not listed here leaves the icon and text as they were
                            // created, but the frame is still added.
                            switch (status)
                            {
                                case EnumStatusTarefa.EmAberto:
                                    icone.TextColor = (Color)Application.Current.Resources["AlertaVermelho"];
                                    textTag.Text = "em aberto";
                                    break;
                                case EnumStatusTarefa.EmDeslocamento:
                                    icone.TextColor = (Color)Application.Current.Resources["CorAzul"];
                                    textTag.Text = "a caminho";
                                    break;
                                case EnumStatusTarefa.EmExecucao:
                                    icone.TextColor = (Color)Application.Current.Resources["CheckVerde"];
                                    textTag.Text = "em execução";
                                    break;
                                case EnumStatusTarefa.Finalizada:
                                    icone.TextColor = (Color)Application.Current.Resources["CheckCinza"];
                                    textTag.Text = "finalizada";
                                    break;

                                case EnumStatusTarefa.EmPausa:
                                    icone.TextColor = (Color)Application.Current.Resources["AlertaRosa"];
                                    textTag.Text = "em pausa";
                                    break;
                            }
                            tag.Children.Add(tag.CrieFrameTag(icone, scroolTextTag));
                        }
                        else if (tipo == EnumTipoTagTarefa.Prioridade && status != EnumStatusTarefa.Finalizada)                        
                        {
                            // Finalized tasks get no priority tag; the formatted priority is
                            // lowercased after the "prior°" prefix.
                            var scroolTextTag = tag.CrieScrollTextTag(false);
                            
                            ((Label)scroolTextTag.Content).Text = $"prior° {tag.Tarefa.PrioridadeFormatada.ToLower()}";

                            tag.Children.Add(tag.CrieFrameTag(scroolTextTag));
                        }
                        else if (tipo == EnumTipoTagTarefa.Codigo)
                        {
                            var scroolTextTag = tag.CrieScrollTextTag(false);

                            ((Label)scroolTextTag.Content).Text = tag.Tarefa.TextoTagID;

                            tag.Children.Add(tag.CrieFrameTag(scroolTextTag));
                        }
                        else if (tipo == EnumTipoTagTarefa.Ticket)
                        {
                            if (String.IsNullOrEmpty(tag.Tarefa.TextoTicket))
                                continue;

                            var scroolTextTag = tag.CrieScrollTextTag(false);

                            ((Label)scroolTextTag.Content).Text = tag.Tarefa.TextoTicket;

                            tag.Children.Add(tag.CrieFrameTag(scroolTextTag));
                        }
                        else if (tipo == EnumTipoTagTarefa.Pendencia && tag.Tarefa.HabilitaPendencias)
                        {
                            tag.Tarefa.PrimeiroCalculo = true;

                            // Tags added earlier in the loop are already visible while this count
                            // is fetched.
                            var qtdePendencias = await ServicoDeTarefa.ObtenhaServico().ObtenhaQtdePendencias(tag.Tarefa);

                            // A different task was bound meanwhile; its own rebuild owns the strip now.
                            if (!object.Equals(tag.Tarefa, newValue))
                                return;

                            // A null or zero count adds nothing; 1 shows "1 pendência" and 3 shows
                            // "3 pendências".
                            if (qtdePendencias.HasValue && qtdePendencias.Value > 0)
                            {
                                var icone = tag.CrieIconeTag();
                                var scroolTextTag = tag.CrieScrollTextTag(true);
                                icone.TextColor = (Color)Application.Current.Resources["AlertaAmarelo"];
                                
                                ((Label)scroolTextTag.Content).Text = qtdePendencias.Value > 1 ? $"{qtdePendencias.Value} pendências" : $"{qtdePendencias.Value} pendência";

                                tag.Children.Add(tag.CrieFrameTag(icone, scroolTextTag));
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including from the pending-count request, ends the rebuild with the
                // tags already added.
                e.TrateExcessao(false);
            }
        }
    }
}
