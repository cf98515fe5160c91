// Stand-in for the web service's database: one SQLite file in the server's data folder, seeded from dados.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace Servidor
{
    // A login: the password in the form the app sends it (UtilCriptografia), the account flags and the
    // device that holds the login; Json is the UsuarioApp answered to the app.
    public class Conta
    {
        [PrimaryKey]
        public long Codigo { get; set; }
        [Indexed]
        public string Login { get; set; }
        public string Senha { get; set; }
        public bool Bloqueado { get; set; }
        public string Aparelho { get; set; }
        public string Token { get; set; }
        public string TokenAcesso { get; set; }
        public DateTime ExpiracaoTokenAcesso { get; set; }
        public string Json { get; set; }
    }

    // Any other object the service keeps, as the JSON of its data class (Tipo = class name).
    public class Registro
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        [Indexed]
        public string Tipo { get; set; }
        [Indexed]
        public long Codigo { get; set; }
        public long Usuario { get; set; }
        public string Json { get; set; }
    }

    // Files PUT on /arquivos/...
    public class Arquivo
    {
        [PrimaryKey]
        public string Chave { get; set; }
        public string TipoConteudo { get; set; }
        public byte[] Conteudo { get; set; }
    }

    public class Banco : IDisposable
    {
        private readonly SQLiteConnection db;
        private readonly object trava = new object();

        public Banco( string pasta, string arquivoSemente )
        {
            Directory.CreateDirectory( pasta );
            db = new SQLiteConnection( Path.Combine( pasta, "servidor.db3" ) );
            db.CreateTable<Conta>();
            db.CreateTable<Registro>();
            db.CreateTable<Arquivo>();
            if( db.Table<Conta>().Count() == 0 )
            {
                Semeie( JObject.Parse( File.ReadAllText( arquivoSemente ) ) );
            }
        }

        // Dates in the seed are written "@dia+N HH:mm", N days from the day of seeding.
        private static readonly Regex dataRelativa = new Regex( @"^@dia([+-]\d+) (\d\d):(\d\d)$" );

        private void Semeie( JObject semente )
        {
            foreach( var valor in semente.Descendants().OfType<JValue>().Where( v => v.Type == JTokenType.String ).ToList() )
            {
                var m = dataRelativa.Match( (string)valor );
                if( m.Success )
                {
                    valor.Value = DateTime.Today.AddDays( int.Parse( m.Groups[1].Value ) ).AddHours( int.Parse( m.Groups[2].Value ) ).AddMinutes( int.Parse( m.Groups[3].Value ) );
                }
            }

            lock( trava )
            {
                foreach( JObject c in semente["Contas"] )
                {
                    var u = (JObject)c["Usuario"];
                    db.Insert( new Conta { Codigo = (long)u["Codigo"], Login = (string)u["Login"], Senha = (string)c["Senha"], Bloqueado = (bool?)c["Bloqueado"] ?? false, Aparelho = (string)c["Aparelho"] ?? "", Json = u.ToString( Formatting.None ) } );
                }
            }

            foreach( JProperty tipo in ((JObject)semente["Registros"]).Properties() )
            {
                foreach( JObject o in tipo.Value )
                {
                    Salve( tipo.Name, o );
                }
            }
        }

        // Codigo is the object's Codigo (or CodigoAlteracao, Tipo); Usuario the user it belongs to (0: everyone of the company).
        private static Registro NovoRegistro( string tipo, JObject o )
        {
            return new Registro { Tipo = tipo, Codigo = Numero( o["Codigo"] ?? o["CodigoAlteracao"] ?? o["Tipo"] ), Usuario = Numero( o["CodigoPara"] ?? o["CodigoUsuario"] ?? o["CodigoUser"] ?? o["CodUsuario"] ?? o["codusuario"] ), Json = o.ToString( Formatting.None ) };
        }

        private static long Numero( JToken t ) => t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.String) && long.TryParse( (string)t, out long n ) ? n : 0;

        public T Leia<T>( string json ) => (T)Preencha( JsonConvert.DeserializeObject<T>( json ) );

        // Lists the data classes hold go out empty, never missing, as the service sends them: the app walks them unchecked.
        private static object Preencha( object o )
        {
            if( o == null || o.GetType().Namespace != "CydaTro.Velnevia_WebService" || o.GetType().IsEnum )
            {
                return o;
            }
            foreach( var p in o.GetType().GetProperties().Where( p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 ) )
            {
                var valor = p.GetValue( o );
                if( p.PropertyType.IsArray )
                {
                    if( valor == null )
                    {
                        p.SetValue( o, Array.CreateInstance( p.PropertyType.GetElementType(), 0 ) );
                    }
                    else
                    {
                        foreach( var item in (Array)valor )
                        {
                            Preencha( item );
                        }
                    }
                }
                else if( p.PropertyType.IsClass )
                {
                    Preencha( valor );
                }
            }
            return o;
        }

        public Conta ObtenhaConta( string login )
        {
            lock( trava ) return db.Query<Conta>( "select * from Conta where lower(Login) = lower(?)", login ?? "" ).FirstOrDefault();
        }

        public Conta ObtenhaConta( long codigo )
        {
            lock( trava ) return db.Find<Conta>( codigo );
        }

        public List<Conta> Contas()
        {
            lock( trava ) return db.Table<Conta>().ToList();
        }

        public void Atualize( Conta c )
        {
            lock( trava ) db.Update( c );
        }

        // Objects of one class, those of the user (and those of everyone when todos), by Codigo.
        public List<T> Liste<T>( long usuario = 0, bool todos = true )
        {
            lock( trava )
            {
                return db.Query<Registro>( "select * from Registro where Tipo = ? and (? = 0 or Usuario = ? or (? and Usuario = 0)) order by Codigo", typeof( T ).Name, usuario, usuario, todos )
                    .Select( r => Leia<T>( r.Json ) ).ToList();
            }
        }

        public T Obtenha<T>( long codigo ) where T : class
        {
            lock( trava )
            {
                var r = db.Query<Registro>( "select * from Registro where Tipo = ? and Codigo = ?", typeof( T ).Name, codigo ).FirstOrDefault();
                return r == null ? null : Leia<T>( r.Json );
            }
        }

        // Saves the object under its Codigo; codigo 0 takes the next free one. Returns the code.
        // usuario -1: the one the object names, else the one it had.
        public long Salve<T>( T objeto, long codigo = -1, long usuario = -1 ) => Salve( typeof( T ).Name, JObject.FromObject( objeto ), codigo, usuario );

        public long Salve( string tipo, JObject o, long codigo = -1, long usuario = -1 )
        {
            lock( trava )
            {
                var r = NovoRegistro( tipo, o );
                if( codigo >= 0 )
                {
                    r.Codigo = codigo;
                }
                if( usuario >= 0 )
                {
                    r.Usuario = usuario;
                }
                if( r.Codigo == 0 )
                {
                    r.Codigo = db.ExecuteScalar<long>( "select ifnull(max(Codigo), 0) + 1 from Registro where Tipo = ?", r.Tipo );
                    if( o["Codigo"] != null )
                    {
                        o["Codigo"] = r.Codigo;
                        r.Json = o.ToString( Formatting.None );
                    }
                }
                var antigo = db.Query<Registro>( "select * from Registro where Tipo = ? and Codigo = ?", r.Tipo, r.Codigo ).FirstOrDefault();
                if( antigo != null )
                {
                    r.Id = antigo.Id;
                    r.Usuario = usuario < 0 && r.Usuario == 0 ? antigo.Usuario : r.Usuario;
                    db.Update( r );
                }
                else
                {
                    db.Insert( r );
                }
                return r.Codigo;
            }
        }

        public List<JObject> Liste( string tipo, long usuario = 0 )
        {
            lock( trava )
            {
                return db.Query<Registro>( "select * from Registro where Tipo = ? and (? = 0 or Usuario = ? or Usuario = 0) order by Codigo", tipo, usuario, usuario )
                    .Select( r => JObject.Parse( r.Json ) ).ToList();
            }
        }

        // The code an object known by its Id (Guid) is kept under; 0 when none.
        public long CodigoPorId<T>( Guid id )
        {
            lock( trava )
            {
                return db.Query<Registro>( "select * from Registro where Tipo = ?", typeof( T ).Name ).FirstOrDefault( r => (Guid?)JObject.Parse( r.Json )["Id"] == id )?.Codigo ?? 0;
            }
        }

        public void Exclua<T>( long codigo ) => Exclua( typeof( T ).Name, codigo );

        public void Exclua( string tipo, long codigo )
        {
            lock( trava ) db.Execute( "delete from Registro where Tipo = ? and Codigo = ?", tipo, codigo );
        }

        public void SalveArquivo( string chave, string tipoConteudo, byte[] conteudo )
        {
            lock( trava ) db.InsertOrReplace( new Arquivo { Chave = chave, TipoConteudo = tipoConteudo, Conteudo = conteudo } );
        }

        public Arquivo ObtenhaArquivo( string chave )
        {
            lock( trava ) return db.Find<Arquivo>( chave );
        }

        /// <summary>Keys of the stored files under a folder, such as "1/bdapp/".</summary>
        public List<string> ChavesDeArquivos( string pasta )
        {
            lock( trava ) return db.Table<Arquivo>().Where( a => a.Chave.StartsWith( pasta ) ).Select( a => a.Chave ).ToList();
        }

        public void Dispose()
        {
            lock( trava ) db.Dispose();
        }
    }
}
