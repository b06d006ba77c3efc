/*
 * Runs a named MySQL stored procedure, binding each Hashtable key as a parameter name, on a new
 * connection per call from the "PolInsured" connection string; both public methods share run,
 * which picks scalar or non-query execution.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace PolInsured_Wrapper
{
    public class DAL
    {
        public int execute_sprc_with_return(string sprcName, Hashtable param)
        {
            // A procedure returning no rows gives null, which Convert.ToInt32 turns into 0.
            return Convert.ToInt32(run(sprcName, param, true));
        }

        public void execute_sprc(string sprcName, Hashtable param)
        {
            run(sprcName, param, false);
        }

        private object run(string sprcName, Hashtable param, bool scalar)
        {
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["PolInsured"].ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sprcName, con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (DictionaryEntry entry in param)
                {
                    // Each key must be a string, or this cast throws.
                    cmd.Parameters.AddWithValue((string)entry.Key, entry.Value);
                }
                con.Open();
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
        }
    }
}
