using Xunit;

namespace QuaroTro.Tests
{
    // The login sends the password as UtilCriptografia makes it, and reads it back stored the same way.
    public class CriptografiaTests
    {
        [Fact]
        public void SenhaCriptografadaVoltaIgualEDiferenteDoTexto()
        {
            var cifrada = UtilCriptografia.Criptografe("senha123");

            Assert.NotEqual("senha123", cifrada);
            Assert.Equal("senha123", UtilCriptografia.Descriptografe(cifrada));
            Assert.Equal(string.Empty, UtilCriptografia.Criptografe(null));
        }
    }
}
