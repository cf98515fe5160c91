/*
 * Creates the table mapped by RespostaRegistro and installs four triggers on tbResposta that copy
 * a row into tbresposta_registros on every insert, update and delete. Each copy carries the same
 * 21 answer columns plus an Operacao label and a DataOperacao timestamp. An update writes two
 * copies: the old values before the change and the new ones after it. CREATE TRIGGER IF NOT EXISTS
 * makes a rerun leave existing triggers untouched. Any failure goes to UtilExcessao.TrateExcessao
 * and is not thrown.
 */
using System;
using CydaTro.Objetos;
using FenraVex.Utilidades;

namespace FenraVex.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_40
    {
       public static void Converta()
       {
          try
          {
             using (var db = new AppDb())
             {
                // Runs first so the audit table exists before any trigger that writes into it can
                // fire.
                db.CreateTable<RespostaRegistro>(); // Auditoria de tbResposta             

                // Logs the newly inserted row from NEW with Operacao 'INSERT'. DataOperacao comes
                // from the database's CURRENT_TIMESTAMP, not from the app clock.
                string triggerInsert = @"
        CREATE TRIGGER IF NOT EXISTS trg_tbResposta_after_insert
        AFTER INSERT ON tbResposta
        BEGIN
           INSERT INTO tbresposta_registros (
              CodigoCheckList,
              CodigoPergunta,
              CodigoTarefaAbs,
              CodigoTarefaInterno,
              CodigoEquipamento,
              CodigoEquipamentoApp,
              DescricaoResposta,
              Enviando,
              Data,
              Sync,
              Excluida,
              FoiEditada,
              Id,
              Observacao,
              PathFoto,
              PathFotoThumb,
              SequencialFoto,
              Rotacao,
              IdDoItem,
              DataExpiracaoEnviando,
              UrlThumb,
              Operacao,
              DataOperacao
           )
           VALUES (
              NEW.CodigoCheckList,
              NEW.CodigoPergunta,
              NEW.CodigoTarefaAbs,
              NEW.CodigoTarefaInterno,
              NEW.CodigoEquipamento,
              NEW.CodigoEquipamentoApp,
              NEW.DescricaoResposta,
              NEW.Enviando,
              NEW.Data,
              NEW.Sync,
              NEW.Excluida,
              NEW.FoiEditada,
              NEW.Id,
              NEW.Observacao,
              NEW.PathFoto,
              NEW.PathFotoThumb,
              NEW.SequencialFoto,
              NEW.Rotacao,
              NEW.IdDoItem,
              NEW.DataExpiracaoEnviando,
              NEW.UrlThumb,
              'INSERT',
              CURRENT_TIMESTAMP
           );
        END;
    ";
                // Each trigger is created by its own Execute call. If one throws, the triggers
                // after it are not created, while those already created stay in place.
                db.Execute(triggerInsert);

                // Fires before the change is applied, so OLD holds the values being replaced,
                // tagged 'UPDATE_BEFORE'. Together with the AFTER trigger, each updated row yields
                // a pair of audit rows: changing Sync from 0 to 1 logs one row with Sync = 0 and
                // then one with Sync = 1.
                string triggerUpdateBefore = @"
        CREATE TRIGGER IF NOT EXISTS trg_tbResposta_before_update
        BEFORE UPDATE ON tbResposta
        BEGIN
           INSERT INTO tbresposta_registros (
              CodigoCheckList,
              CodigoPergunta,
              CodigoTarefaAbs,
              CodigoTarefaInterno,
              CodigoEquipamento,
              CodigoEquipamentoApp,
              DescricaoResposta,
              Enviando,
              Data,
              Sync,
              Excluida,
              FoiEditada,
              Id,
              Observacao,
              PathFoto,
              PathFotoThumb,
              SequencialFoto,
              Rotacao,
              IdDoItem,
              DataExpiracaoEnviando,
              UrlThumb,
              Operacao,
              DataOperacao
           )
           VALUES (
              OLD.CodigoCheckList,
              OLD.CodigoPergunta,
              OLD.CodigoTarefaAbs,
              OLD.CodigoTarefaInterno,
              OLD.CodigoEquipamento,
              OLD.CodigoEquipamentoApp,
              OLD.DescricaoResposta,
              OLD.Enviando,
              OLD.Data,
              OLD.Sync,
              OLD.Excluida,
              OLD.FoiEditada,
              OLD.Id,
              OLD.Observacao,
              OLD.PathFoto,
              OLD.PathFotoThumb,
              OLD.SequencialFoto,
              OLD.Rotacao,
              OLD.IdDoItem,
              OLD.DataExpiracaoEnviando,
              OLD.UrlThumb,
              'UPDATE_BEFORE',
              CURRENT_TIMESTAMP
           );
        END;
    ";
                db.Execute(triggerUpdateBefore);

                // Records the row as it stands after the update, read from NEW and tagged
                // 'UPDATE_AFTER'. An UPDATE that changes no values still fires both update
                // triggers for every matched row.
                string triggerUpdateAfter = @"
        CREATE TRIGGER IF NOT EXISTS trg_tbResposta_after_update
        AFTER UPDATE ON tbResposta
        BEGIN
           INSERT INTO tbresposta_registros (
              CodigoCheckList,
              CodigoPergunta,
              CodigoTarefaAbs,
              CodigoTarefaInterno,
              CodigoEquipamento,
              CodigoEquipamentoApp,
              DescricaoResposta,
              Enviando,
              Data,
              Sync,
              Excluida,
              FoiEditada,
              Id,
              Observacao,
              PathFoto,
              PathFotoThumb,
              SequencialFoto,
              Rotacao,
              IdDoItem,
              DataExpiracaoEnviando,
              UrlThumb,
              Operacao,
              DataOperacao
           )
           VALUES (
              NEW.CodigoCheckList,
              NEW.CodigoPergunta,
              NEW.CodigoTarefaAbs,
              NEW.CodigoTarefaInterno,
              NEW.CodigoEquipamento,
              NEW.CodigoEquipamentoApp,
              NEW.DescricaoResposta,
              NEW.Enviando,
              NEW.Data,
              NEW.Sync,
              NEW.Excluida,
              NEW.FoiEditada,
              NEW.Id,
              NEW.Observacao,
              NEW.PathFoto,
              NEW.PathFotoThumb,
              NEW.SequencialFoto,
              NEW.Rotacao,
              NEW.IdDoItem,
              NEW.DataExpiracaoEnviando,
              NEW.UrlThumb,
              'UPDATE_AFTER',
              CURRENT_TIMESTAMP
           );
        END;
    ";
                // Values are assigned by position, so each VALUES list must line up with the
                // column list above it. Adding a column to the audit means editing all four
                // triggers and dropping the existing ones, because IF NOT EXISTS will not replace
                // them.
                db.Execute(triggerUpdateAfter);

                // Captures the row from OLD before it is removed, tagged 'DELETE', so the audit
                // table keeps the last values of every deleted answer.
                string triggerDelete = @"
        CREATE TRIGGER IF NOT EXISTS trg_tbResposta_before_delete
        BEFORE DELETE ON tbResposta
        BEGIN
           INSERT INTO tbresposta_registros (
              CodigoCheckList,
              CodigoPergunta,
              CodigoTarefaAbs,
              CodigoTarefaInterno,
              CodigoEquipamento,
              CodigoEquipamentoApp,
              DescricaoResposta,
              Enviando,
              Data,
              Sync,
              Excluida,
              FoiEditada,
              Id,
              Observacao,
              PathFoto,
              PathFotoThumb,
              SequencialFoto,
              Rotacao,
              IdDoItem,
              DataExpiracaoEnviando,
              UrlThumb,
              Operacao,
              DataOperacao
           )
           VALUES (
              OLD.CodigoCheckList,
              OLD.CodigoPergunta,
              OLD.CodigoTarefaAbs,
              OLD.CodigoTarefaInterno,
              OLD.CodigoEquipamento,
              OLD.CodigoEquipamentoApp,
              OLD.DescricaoResposta,
              OLD.Enviando,
              OLD.Data,
              OLD.Sync,
              OLD.Excluida,
              OLD.FoiEditada,
              OLD.Id,
              OLD.Observacao,
              OLD.PathFoto,
              OLD.PathFotoThumb,
              OLD.SequencialFoto,
              OLD.Rotacao,
              OLD.IdDoItem,
              OLD.DataExpiracaoEnviando,
              OLD.UrlThumb,
              'DELETE',
              CURRENT_TIMESTAMP
           );
        END;
    ";
                db.Execute(triggerDelete);
             }
          }
          catch (Exception ex)
          {
             // The failure is handed to TrateExcessao rather than discarded, but it is not
             // rethrown, so the caller carries on.
             UtilExcessao.TrateExcessao(ex, false);
          }
       }
    }
}
