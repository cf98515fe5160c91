using System;
using System.Collections.Generic;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.WebServiceSoap;
using Xamarin.Forms;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Local storage of chat groups and their members through MapeadorDeGrupo. A new instance is
    /// created on each ObtenhaServico call.
    /// </summary>
    public class ServicoDeGrupo
    {
        MapeadorDeGrupo Mapeador { get; set; }

        public static ServicoDeGrupo ObtenhaServico()
        {
            return new ServicoDeGrupo();
        }


        public void SalveGrupo(Grupo G, List<UsuarioGrupo> Users)
        {
            ObtenhaMapeador().SalveGrupo(G, Users);
        }

        public Grupo ObtenhaGrupo(long CodigoGrupo)
        {
            return ObtenhaMapeador().ObtenhaGrupo(CodigoGrupo);
        }


        /// <summary>
        /// New group and added member are treated the same way: the group and its full member list
        /// are saved again. NovoUsuarioAdd does not change what is saved.
        /// </summary>
        public void TrateNovoGrupoOuNovoUsuarioAdicionado(int CodigoGrupo, string NomeGrupo, string FotoGrupo, 
		List<int> Usuarios, int NovoUsuarioAdd)
        {
            SalveDadosGrupo(CodigoGrupo, NomeGrupo, FotoGrupo, Usuarios);
        }

        private void SalveDadosGrupo(int CodigoGrupo, string NomeGrupo, string FotoGrupo,
        List<int> Usuarios)
        {
            // A null photo is stored as an empty string so the group record always holds text.
            FotoGrupo = FotoGrupo == null ? "" : FotoGrupo;

            Objetos.Grupo G = new Objetos.Grupo(CodigoGrupo, NomeGrupo, FotoGrupo);

            //Monta os grupos por usuário 
            List<UsuarioGrupo> UsersGrupo = new List<UsuarioGrupo>();

            // Each user code gets one UsuarioGrupo link; duplicate codes in the list produce
            // duplicate links.
            foreach (int U in Usuarios)
            {
                UsersGrupo.Add(new UsuarioGrupo(CodigoGrupo, U));
            }

            //Salva o grupo
            SalveGrupo(G, UsersGrupo);
        }

        /// <summary>
        /// Removes the group locally whatever the value of ExclusaoGeral.
        /// </summary>
        public void TrateExclusaoDeGrupo(long Codigogrupo, bool ExclusaoGeral)
        {
            ObtenhaMapeador().RemovaGrupo(Codigogrupo);
        }


        /// <summary>
        /// When the removed member is the logged-in user, the whole group is dropped locally, since
        /// that user no longer belongs to it.
        /// </summary>
        public void TrateUsuarioDoGrupoRemovido(int CodigoGrupo, int CodigoUsuario)
        {
            // Se for outro usuario, remove o usuario do grupo
            if (CodigoUsuario != UtilAmbiente.UserLogado.Codigo) { ObtenhaMapeador().RemovaUsuarioDoGrupo(CodigoGrupo, CodigoUsuario); }
            else { TrateExclusaoDeGrupo(CodigoGrupo, false); } // Se NAO for outro usuario, remove o grupo
        }

        public void TrateAlteracaoFotoGrupo(int CodigoGrupo, string Foto64)
        {
            ObtenhaMapeador().AltereFotoDoGrupo(CodigoGrupo, Foto64);
        }

        public void TrateAlteracaoNomeGrupo(int CodigoGrupo, string NovoNome)
        {
            ObtenhaMapeador().AltereNomeDoGrupo(CodigoGrupo, NovoNome);
        }


        public void AtualizeDataUltimaMensagem(long CodigoGrupo, DateTime Data)
        {
            ObtenhaMapeador().AtualizeDataUltimaMensagem(CodigoGrupo, Data);
        }




        public List<Grupo> ObtenhaGrupos(int indexInicio, int count, string filtro = "")
        {
            return ObtenhaMapeador().ObtenhaGrupos(indexInicio, count, filtro);
        }

        /// <summary>
        /// Fetches at most one group, which is enough to tell whether any exists.
        /// </summary>
        public bool TemGrupo()
        {
            return ObtenhaGrupos(0, 1, "").Count > 0;
        }

        public List<Usuario> ObtenhaUsersDoGrupo(long CodigoGrupo)
        {
            return ObtenhaMapeador().ObtenhaUsersDoGrupo(CodigoGrupo);
        }


        MapeadorDeGrupo ObtenhaMapeador()
        {
            if (Mapeador == null) { Mapeador = new MapeadorDeGrupo(); }
            return Mapeador;
        }

    }
}
