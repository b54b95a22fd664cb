/*
 * Reads and writes rows of the menuitem table. Its column lists and parameters are built by
 * reflection from ClsMenuItemModel's properties. Reads go through ServiceQuery.Read, which opens
 * and closes the connection around the query, and saves do the same in saveMenuItems. Because Open
 * throws on a connection that is already open, the connection passed to any method must be closed
 * when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using ClsModel;

namespace ClsService
{
    public class MenuItemService
    {
        //each field of the model is the menuitem column of the same name
        private static readonly PropertyInfo[] fields = typeof(ClsMenuItemModel).GetProperties();
        /// <summary>
        /// Same order as fields, so the column list and the @-parameter list of the INSERT line up
        /// one for one.
        /// </summary>
        private static readonly string[] columns = fields.Select(f => f.Name).ToArray();

        /// <summary>
        /// One model whose MenuItemID is the highest stored, 0 when there is none.
        /// </summary>
        public List<ClsMenuItemModel> getMaxMenuItemID(CDBUtil db, MySqlConnection conn)
        {
            // IFNULL turns the NULL of an empty table into 0, so the list always has exactly one
            // model, for example MenuItemID 0 with no rows or 41 when 41 is the highest.
            MySqlCommand cmd = new MySqlCommand("SELECT IFNULL(MAX(MenuItemID), 0) FROM menuitem", conn);

            return ServiceQuery.Read(cmd, reader =>
            {
                ClsMenuItemModel menuItemModel = new ClsMenuItemModel();
                menuItemModel.MenuItemID = Convert.ToInt32(reader[0]);
                return menuItemModel;
            });
        }

        /// <summary>
        /// Gives an empty list when no row has the id.
        /// </summary>
        public List<ClsMenuItemModel> getMenuItemByID(CDBUtil db, MySqlConnection conn, int menuItemID)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM menuitem WHERE MenuItemID = @MenuItemID", conn);
            cmd.Parameters.AddWithValue("@MenuItemID", menuItemID);

            return ServiceQuery.Read(cmd, reader =>
            {
                ClsMenuItemModel menuItemModel = new ClsMenuItemModel();
                foreach (PropertyInfo field in fields)
                {
                    // Every property needs a column of its name in the SELECT * result. A
                    // non-string column must not be NULL, since Convert.ChangeType cannot turn
                    // DBNull into int or DateTime.
                    object value = reader[field.Name];
                    //a NULL text column reads as ""
                    field.SetValue(menuItemModel, field.PropertyType == typeof(string)
                        ? value.ToString() : Convert.ChangeType(value, field.PropertyType));
                }
                return menuItemModel;
            });
        }

        public void insertMenuItem(CDBUtil db, MySqlConnection conn, List<ClsMenuItemModel> menuItemList)
        {
            // Builds, for example, "INSERT INTO menuitem (MenuItemID, ProductID, ...) VALUES
            // (@MenuItemID, @ProductID, ...)".
            this.saveMenuItems(conn, menuItemList, "INSERT INTO menuitem (" + String.Join(", ", columns) +
                ") VALUES (@" + String.Join(", @", columns) + ")");
        }

        public void updateMenuItem(CDBUtil db, MySqlConnection conn, List<ClsMenuItemModel> menuItemList)
        {
            // MenuItemID is also in the SET list, assigned the same @MenuItemID that the WHERE
            // uses, so the key itself never changes.
            this.saveMenuItems(conn, menuItemList, "UPDATE menuitem SET " +
                String.Join(", ", columns.Select(c => c + " = @" + c)) + " WHERE MenuItemID = @MenuItemID");
        }

        /// <summary>
        /// Run sql once for each model of the list, with the model's fields as its parameters.
        /// </summary>
        private void saveMenuItems(MySqlConnection conn, List<ClsMenuItemModel> menuItemList, string sql)
        {
            // One open covers the whole list. There is no transaction, so when one row fails the
            // loop stops, rows already written stay, and finally still closes. An empty list
            // writes nothing.
            conn.Open();
            try
            {
                foreach (ClsMenuItemModel menuItemModel in menuItemList)
                {
                    // A fresh command for each model keeps the parameters of one row from piling
                    // onto the next.
                    MySqlCommand cmd = new MySqlCommand(sql, conn);
                    foreach (PropertyInfo field in fields)
                    {
                        cmd.Parameters.AddWithValue("@" + field.Name, field.GetValue(menuItemModel));
                    }
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
