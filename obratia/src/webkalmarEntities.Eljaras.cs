namespace obratia
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.SqlClient;
    using System.Linq;

    public partial class webkalmarEntities : DbContext
    {
        /// <summary>
        /// Runs the stored procedure functionName on the context's own connection, in its current
        /// transaction: the model is built from the entity classes and holds no function imports,
        /// so ObjectContext.ExecuteFunction cannot. The procedure's parameters and their directions
        /// are read from the server. Each takes the value of the ObjectParameter of the same name
        /// (null as a database NULL); an ObjectParameter whose name the procedure does not declare
        /// (callers name the output slot themselves, e.g. Errid) takes the next parameter left
        /// without one, in order. Output values are copied back into the ObjectParameters. Returns
        /// the row count the command reports, as ExecuteFunction did.
        /// </summary>
        public int ExecuteFunction(string functionName, params ObjectParameter[] parameters)
        {
            SqlConnection con = (SqlConnection)Database.Connection;
            bool nyitva = con.State == ConnectionState.Open;
            if (!nyitva) con.Open();
            try
            {
                using (SqlCommand cmd = new SqlCommand(functionName, con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (Database.CurrentTransaction != null)
                        cmd.Transaction = (SqlTransaction)Database.CurrentTransaction.UnderlyingTransaction;
                    SqlCommandBuilder.DeriveParameters(cmd);

                    List<SqlParameter> eljpar = cmd.Parameters.Cast<SqlParameter>().Where(p => p.Direction != ParameterDirection.ReturnValue).ToList();
                    Func<ObjectParameter, SqlParameter, bool> egyezik = (o, p) => string.Equals("@" + o.Name, p.ParameterName, StringComparison.OrdinalIgnoreCase);
                    List<ObjectParameter> nevtelen = parameters.Where(o => !eljpar.Any(p => egyezik(o, p))).ToList();
                    Dictionary<SqlParameter, ObjectParameter> parok = new Dictionary<SqlParameter, ObjectParameter>();
                    foreach (SqlParameter p in eljpar)
                    {
                        ObjectParameter o = parameters.FirstOrDefault(x => egyezik(x, p));
                        if (o == null && nevtelen.Count > 0) { o = nevtelen[0]; nevtelen.RemoveAt(0); }
                        if (o == null) continue;
                        p.Value = o.Value ?? DBNull.Value;
                        parok.Add(p, o);
                    }

                    int res = cmd.ExecuteNonQuery();
                    foreach (KeyValuePair<SqlParameter, ObjectParameter> par in parok)
                    {
                        if (par.Key.Direction == ParameterDirection.Input) continue;
                        Type tipus = Nullable.GetUnderlyingType(par.Value.ParameterType) ?? par.Value.ParameterType;
                        par.Value.Value = par.Key.Value == DBNull.Value ? null : Convert.ChangeType(par.Key.Value, tipus);
                    }
                    return res;
                }
            }
            finally
            {
                if (!nyitva) con.Close();
            }
        }
    }
}
