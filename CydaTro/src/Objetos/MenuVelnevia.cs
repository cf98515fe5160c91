/*
 * SQLite row for tbMenu recording the current menu, submenu, a key, a date, an app status and a
 * chat screen status.
 */
using System;
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbMenu")]
    public class MenuVelnevia
    {
        public MenuVelnevia(int Menu, int SubMenu, long Chave, DateTime Data, int StatusTelaChat)
        {
            // The Menu parameter is stored in MenuAtual.
            MenuAtual = Menu;
            this.SubMenu = SubMenu;
            this.Chave = Chave;
            this.Data = Data;
            // StatusApp is not a parameter: this constructor always sets it to 1, while the
            // parameterless constructor leaves it 0.
            this.StatusApp = 1;
            this.StatusTelaChat = StatusTelaChat;
        }
        public MenuVelnevia()
        {

        }

        public int MenuAtual { get; set; }
        public int SubMenu { get; set; }
        public long Chave { get; set; }
        public DateTime Data { get; set; }
        public int StatusApp { get; set; }
        public int StatusTelaChat { get; set; }

    }
}
