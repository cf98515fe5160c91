namespace QuaroTro.Telas.Models
{
    /// <summary>
    /// Enum responsável por controlar itens do menu principal
    /// </summary>
    public enum ItemDeMenu
    {
        /// <summary>
        /// Item "Minhas Tarefas"
        /// </summary>
        Agenda,

        /// <summary>
        /// Item "Minhas Despesas"
        /// </summary>
        Despesas,

        /// <summary>
        /// Item "Meus clientes"
        /// </summary>
        Clientes,

        /// <summary>
        /// Item "Meus Produtos"
        /// </summary>
        Produtos,

        /// <summary>
        /// Item "Meus Equipamentos"
        /// </summary>
        Equipamentos,
        /// <summary>
        /// Item "Meus Orcamentos"
        /// </summary>
        Orcamentos,

        /// <summary>
        /// Item "Perfil"
        /// </summary>
        Perfil,

        /// <summary>
        /// Item "Nova tarefa"
        /// </summary>
        NovaTarefa,

        /// <summary>
        /// Item "Nova despesa"
        /// </summary>
        NovaDespesa,

        /// <summary>
        /// Item "Configurações"
        /// </summary>
        Configuracoes,

        /// <summary>
        /// Item "Mapa"
        /// </summary>
        Mapa,

        /// <summary>
        /// Item "Colaboradores"
        /// </summary>
        Colaboradores,

        /// <summary>
        /// Item "IndiqueGanhe"
        /// </summary>
        IndiqueGanhe,

        /// <summary>
        /// Item "Servicos"
        /// </summary>
        Servicos
    }
}
