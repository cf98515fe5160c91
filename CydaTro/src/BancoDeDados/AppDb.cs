using CydaTro;
using SQLite;
using System;
using System.Linq;

/// <summary>
/// Connection to the app database (UtilBD.ArquivoBDFull); each `using (var db = new AppDb())` opens its own.
/// </summary>
public class AppDb : SQLiteConnection
{
    public static readonly ProvedorDeBanco dbProvider = new ProvedorDeBanco();

    public AppDb() : base(UtilBD.ArquivoBDFull)
    {
    }

    public void CommitTransaction()
    {
        Commit();
    }

    public void RollbackTransaction()
    {
        Rollback();
    }

    /// <summary>
    /// First row of the query (default when none); a scalar type reads the first column.
    /// </summary>
    public T QuerySingle<T>(string sql, params object[] args)
    {
        var tipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime) || tipo == typeof(Guid))
        {
            return ExecuteScalar<T>(sql, args);
        }
        return (T)Query(GetMapping(typeof(T)), sql, args).FirstOrDefault();
    }

    public class ProvedorDeBanco
    {
        public void Start()
        {
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
        }
    }
}
