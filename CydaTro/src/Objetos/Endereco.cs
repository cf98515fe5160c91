namespace CydaTro.Objetos
{
    /// <summary>
    /// An address found by a search or typed by the user.
    /// </summary>
    public class Endereco
    {
        public string NomeLocal { get; set; }
        public string DescricaoEndereco { get; set; }
        public string Complemento { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool ehSugestaoDeLocalizacaoAtual { get; set; }

        public string EnderecoFormatado => string.IsNullOrWhiteSpace(DescricaoEndereco) ? NomeLocal : DescricaoEndereco;

        public string EnderecoToSave => EnderecoFormatado;
    }
}
