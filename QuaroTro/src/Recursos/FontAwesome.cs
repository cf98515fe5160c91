namespace QuaroTro.Recursos
{
    /// <summary>
    /// Ícones da fonte Font Awesome (ComponenteForms.FontAwesome), pelo código do glifo
    /// </summary>
    public static class FontAwesome
    {
        public const string FAAdjust = "\uf042";
        public const string FAArrowLeft = "\uf060";
        public const string FAArrowRight = "\uf061";
        public const string FABook = "\uf02d";
        public const string FACalendar = "\uf073";
        public const string FACamera = "\uf030";
        public const string FACheck = "\uf00c";
        public const string FACheckSquare = "\uf14a";
        public const string FAChevronRight = "\uf054";
        public const string FACircle = "\uf111";
        public const string FACloudDownload = "\uf0ed";
        public const string FACloudUpload = "\uf0ee";
        public const string FACog = "\uf013";
        public const string FACopyright = "\uf1f9";
        public const string FADotCircleO = "\uf192";
        public const string FADownload = "\uf019";
        public const string FAEnvelope = "\uf0e0";
        public const string FAExchange = "\uf0ec";
        public const string FAExclamation = "\uf12a";
        public const string FAExclamationCircle = "\uf06a";
        public const string FAExclamationTriangle = "\uf071";
        public const string FAFile = "\uf15b";
        public const string FAHandshakeO = "\uf2b5";
        public const string FAInfoCircle = "\uf05a";
        public const string FAMap = "\uf279";
        public const string FAMapMarker = "\uf041";
        public const string FAMinusCircle = "\uf056";
        public const string FAMoney = "\uf0d6";
        public const string FAPencil = "\uf040";
        public const string FAPencilSquare = "\uf14b";
        public const string FAPencilSquareO = "\uf044";
        public const string FAPictureO = "\uf03e";
        public const string FAShare = "\uf064";
        public const string FASquare = "\uf0c8";
        public const string FATasks = "\uf0ae";
        public const string FAThList = "\uf00b";
        public const string FATimes = "\uf00d";
        public const string FATimesCircle = "\uf057";
        public const string FATrash = "\uf1f8";
        public const string FATrashAlt = "\uf2ed";
        public const string FAUpload = "\uf093";
        public const string FAUser = "\uf007";
        public const string FAUsers = "\uf0c0";
        public const string FAWrench = "\uf0ad";
    }
}
