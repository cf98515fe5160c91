using System;
using System.IO;
using CydaTro;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xunit;

namespace QuaroTro.Tests
{
    // The app creates its database in its data folder; a service saves an expense and a Mapeador reads it back.
    public class AppDbTests
    {
        [Fact]
        public async System.Threading.Tasks.Task DespesaSalvaPeloServicoVoltaPeloMapeador()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "quarotro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            UtilBD.ArquivoBDFull = Path.Combine(pasta, "velnevia.db3");
            UtilDiretorio.DiretorioRaiz = pasta;
            AppDb.dbProvider.Start();
            UtilBD.CrieBanco();

            var despesa = new Despesa(0, 7, new DateTime(2026, 3, 10, 9, 30, 0), "Almoço", 42.5, false);
            Assert.True(await ServicoDeDespesa.Instancia.SalveDespesaAsync(despesa));

            var lida = new MapeadorDeDespesa().ObtenhaDespesa(despesa.Codigointerno);
            Assert.Equal("Almoço", lida.Descricao);
            Assert.Equal(7, lida.Tipo);
            Assert.Equal(42.5, lida.Valor);
            Assert.False(lida.Sync);
        }
    }
}
