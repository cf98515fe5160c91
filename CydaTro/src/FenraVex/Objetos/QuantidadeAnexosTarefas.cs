/*
 * Pairs a task code with its count of attachments.
 */
namespace FenraVex.Objetos
{
  public class QuantidadeAnexosTarefas
  {
    public long CodigoTarefa { get; set; }
    public int QuantidadeDeAnexos { get; set; }
  }
}
