using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;

namespace obratia
{
    /// <summary>
    /// The program's database as the lists' queries map their rows: a context on the program's
    /// connection string.
    /// </summary>
    public static class SqlConn
    {
        public static webkalmarEntities fGetDBconnection()
        {
            return new webkalmarEntities(prgvar.EFConnectionString);
        }
    }

    /// <summary>
    /// Runs a list query on a background worker: the rows of the query, read on conn, become T's
    /// by column name through the context db (which is disposed here). Gives null when the query
    /// fails or the user cancels (then e.Cancel is set).
    /// </summary>
    public static class Adatlekero
    {
        public static IEnumerable<T> Lekerdez<T>(string query, SqlConnection conn, webkalmarEntities db, SqlParameter[] parameters, SqlTransaction tran, BackgroundWorker bw, DoWorkEventArgs e)
        {
            try
            {
                using (db)
                using (SqlCommand cmd = new SqlCommand(query, conn, tran))
                {
                    cmd.CommandTimeout = prgvar.Commandtimeout;
                    if (parameters != null) cmd.Parameters.AddRange(parameters);
                    using (SqlDataReader re = cmd.ExecuteReader())
                    {
                        List<T> sorok = new List<T>();
                        foreach (T sor in ((IObjectContextAdapter)db).ObjectContext.Translate<T>(re))
                        {
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                return null;
                            }
                            sorok.Add(sor);
                        }
                        return sorok;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
