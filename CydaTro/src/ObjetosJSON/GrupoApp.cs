/*
 * Holds a chat or user group from JSON with its member user codes. It converts into a local Grupo
 * and into UsuarioGrupo membership rows.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class GrupoApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public string UrlAvatar { get; set; }

        public List<int> Users { get; set; }

        public static GrupoApp JsonToGrupoApp(string Json)
        {
            return JsonConvert.DeserializeObject<GrupoApp>(Json);
        }

        /// <summary>
        /// Passes an empty string as the third argument, so UrlAvatar is not carried into the
        /// Grupo.
        /// </summary>
        public Grupo ToGrupo()
        {
            return new Grupo(Codigo, Descricao, "");
        }

        /// <summary>
        /// Looks up each member code and skips codes the user service cannot find, as well as the
        /// logged-in user. For example, with Users [2, 5, 9], logged-in user 5, and 9 unknown, the
        /// result is one row for user 2. A null Users list throws.
        /// </summary>
        public List<UsuarioGrupo> ToListUsersGrupo()
        {
            List<UsuarioGrupo> Lista = new List<UsuarioGrupo>();
            foreach(int i in Users)
            {
                Usuario user = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(i);
                if(user != null && !object.Equals(user.Codigo, UtilAmbiente.UserLogado.Codigo))
                    Lista.Add(new UsuarioGrupo(Codigo, user.Codigo));
            }

            return Lista;
        }
    }
}
