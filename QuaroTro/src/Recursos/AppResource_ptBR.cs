namespace QuaroTro.Recursos
{
    /// <summary>
    /// Textos da tela de questionário (pt-BR)
    /// </summary>
    public static class AppResource_ptBR
    {
        public static string Add_Image => "Adicionar imagem";
        public static string Cancel_text => "Cancelar";
        public static string Clean_text => "Limpar";
        public static string Eqto_not_client_task => "O equipamento não pertence ao cliente da tarefa";
        public static string Erro_in_task_detail => "Erro ao carregar os detalhes da tarefa";
        public static string Inf_Save_Sucess => "Informações salvas com sucesso";
        public static string List_all_eqto_in_task => "Listando todos os equipamentos da tarefa";
        public static string Not_download_select_image => "Não foi possível baixar a imagem selecionada";
        public static string Reply_text => "Responda";
        public static string Save => "Salvar";
        public static string To_sign => "Assinar";
        public static string Unknown => "Desconhecido";
        public static string Unlink_eqto_task => "Deseja desvincular o equipamento da tarefa?";
        public static string Unlink_text => "Desvincular";
        public static string Voice_recognition => "Reconhecimento de voz";
        public static string Wait_finish => "Aguarde a finalização";
        public static string Wait_text => "Aguarde";
        public static string What_want => "O que deseja fazer?";
    }
}
