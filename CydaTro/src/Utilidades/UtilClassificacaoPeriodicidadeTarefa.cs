/*
 * Maps each task periodicity classification to the periodicities allowed for it. The table is
 * built once, in the static constructor. Lookups return the stored list, and a classification that
 * is not a key gets a new empty list. SemPeriodicidade (Padrao) is not a key, so it gets an empty
 * list.
 */
using System.Collections.Generic;
using static Enumeradores;

namespace CydaTro.Utilidades
{
    public static class UtilClassificacaoPeriodicidadeTarefa
    {
        /// <summary>
        /// Marks a task with no periodicity; it maps to no allowed periodicities in
        /// ObtenhaPeriodicidades.
        /// </summary>
        public static readonly ClassificacaoPeriodicidade SemPeriodicidade = ClassificacaoPeriodicidade.Padrao;

        private static readonly Dictionary<ClassificacaoPeriodicidade, List<EnumPeriodicidade>> _dicionarioPeriodicidades;

        static UtilClassificacaoPeriodicidadeTarefa()
        {
            _dicionarioPeriodicidades = ObtenhaDicionarioPermissao();
        }

        public static List<EnumPeriodicidade> ObtenhaPeriodicidades(ClassificacaoPeriodicidade classificacaoTarefa)
        {
            if (_dicionarioPeriodicidades.TryGetValue(classificacaoTarefa, out var periodicidades))
            {
                // The stored list itself is returned, so a caller that changes it changes the
                // result of every later call for that classification.
                return periodicidades;
            }

            // A new empty list is returned on each miss, so callers can modify it without
            // affecting the table.
            return new List<EnumPeriodicidade>();
        }

        private static Dictionary<ClassificacaoPeriodicidade, List<EnumPeriodicidade>> ObtenhaDicionarioPermissao()
        {
            // Each entry lists the periods whose month length divides the classification's length.
            // For example, Quadrimestral (4 months) allows Mensal, Bimestral and Quadrimestral but
            // not Trimestral, while Semestral (6) allows 1, 2, 3 and 6 months but not
            // Quadrimestral.
            var dic = new Dictionary<ClassificacaoPeriodicidade, List<EnumPeriodicidade>>
                {
                    { ClassificacaoPeriodicidade.Mensal,
                      new List<EnumPeriodicidade>
                        {
                            EnumPeriodicidade.Mensal
                        }
                    },
                    {ClassificacaoPeriodicidade.Bimestral,
                    new List<EnumPeriodicidade>
                        {
                            EnumPeriodicidade.Mensal,
                            EnumPeriodicidade.Bimestral
                        }
                    },
                    {ClassificacaoPeriodicidade.Trimestral,
                    new List<EnumPeriodicidade>
                        {
                           EnumPeriodicidade.Mensal, EnumPeriodicidade.Trimestral
                        }
                    },
                    {ClassificacaoPeriodicidade.Quadrimestral,
                    new List<EnumPeriodicidade>
                        {
                            EnumPeriodicidade.Mensal, EnumPeriodicidade.Bimestral, EnumPeriodicidade.Quadrimestral
                        }
                    },
                    {ClassificacaoPeriodicidade.Semestral,
                    new List<EnumPeriodicidade>
                        {
                            EnumPeriodicidade.Mensal, EnumPeriodicidade.Bimestral, EnumPeriodicidade.Trimestral, EnumPeriodicidade.Semestral
                        }
                    },

                    {ClassificacaoPeriodicidade.Anual,
                    new List<EnumPeriodicidade>
                        {
                            EnumPeriodicidade.Mensal, EnumPeriodicidade.Bimestral, EnumPeriodicidade.Trimestral, EnumPeriodicidade.Quadrimestral, EnumPeriodicidade.Semestral, EnumPeriodicidade.Anual
                        }
                    }
                };

            return dic;
        }
    }
}
