using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;

namespace ClsService
{
    internal static class ServiceQuery
    {
        /// <summary>
        /// Open the command's connection, make one model of each row with readRow, and close it again.
        /// </summary>
        public static List<T> Read<T>(MySqlCommand cmd, Func<MySqlDataReader, T> readRow)
        {
            List<T> rows = new List<T>();

            cmd.Connection.Open();
            try
            {
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(readRow(reader));
                    }
                }
            }
            finally
            {
                cmd.Connection.Close();
            }
            return rows;
        }
    }
}
