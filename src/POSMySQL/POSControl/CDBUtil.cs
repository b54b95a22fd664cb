using System.Configuration;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        /// <summary>
        /// Make the connection to database DBName on serverName with the user and password in Web.config.
        /// It is handed back unopened: each service call opens and closes it.
        /// </summary>
        public MySqlConnection EstablishConnection(string serverName, string DBName)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = serverName;
            builder.Database = DBName;
            builder.UserID = ConfigurationManager.AppSettings["DBUser"];
            builder.Password = ConfigurationManager.AppSettings["DBPassword"];
            builder.CharacterSet = "utf8mb4";
            return new MySqlConnection(builder.ConnectionString);
        }
    }
}
