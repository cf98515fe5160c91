/*
 * Runs eight ALTER TABLE statements in order on one AppDb connection. They add warranty start and
 * end dates to tbequipamentotarefa and tbequipamento, an out-of-day check-in flag to tbUsuario,
 * and pending-count columns plus a PrimeiroCalculo flag to tbtarefa. All statements share one try
 * block, so the first one that throws (for example because its column already exists) skips every
 * statement after it, and the exception is discarded.
 */
using System;

namespace FenraVex.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_30
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    #region Garantia
                    string comandGarantiaTarefa = @"ALTER TABLE tbequipamentotarefa ADD COLUMN GarantiaInicio DATETIME NULL";
                    db.Execute(comandGarantiaTarefa);

                    comandGarantiaTarefa = @"ALTER TABLE tbequipamentotarefa ADD COLUMN GarantiaFim DATETIME NULL";
                    db.Execute(comandGarantiaTarefa);

                    //Garantia do equipamento
                    comandGarantiaTarefa = @"ALTER TABLE tbequipamento ADD COLUMN GarantiaInicio DATETIME NULL";
                    db.Execute(comandGarantiaTarefa);

                    comandGarantiaTarefa = @"ALTER TABLE tbequipamento ADD COLUMN GarantiaFim DATETIME NULL";
                    db.Execute(comandGarantiaTarefa);
                    #endregion

                    #region Checkin forada do dia
                    string comand = @"ALTER TABLE tbUsuario ADD COLUMN PodeFazerCheckinForaDoDia BOOLEAN";
                    db.Execute(comand);
                    #endregion

                    #region Pendecias
                    string pendenciasTarefas = "ALTER TABLE tbtarefa ADD COLUMN QntdPendenciaTarefa INTEGER  DEFAULT null;";
                    db.Execute(pendenciasTarefas);

                    pendenciasTarefas = "ALTER TABLE tbtarefa ADD COLUMN QntdPendenciaQuestionarioTarefa INTEGER  DEFAULT null;";
                    db.Execute(pendenciasTarefas);

                    // Existing rows receive TRUE here, while the two count columns just above
                    // start as null.
                    pendenciasTarefas = "ALTER TABLE tbTarefa ADD COLUMN PrimeiroCalculo BOOLEAN DEFAULT TRUE;";
                    db.Execute(pendenciasTarefas);
                    #endregion
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
