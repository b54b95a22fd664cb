/*
 * Reads products through ServiceQuery.Read and maps each row to a ClsProductsModel, ordered by
 * ProductID.
 */
using System;
using System.Collections.Generic;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using ClsModel;

namespace ClsService
{
    public class ProductsService
    {
        /// <summary>
        /// The product productID, or every product when productID is -1.
        /// </summary>
        public List<ClsProductsModel> getProductsByID(CDBUtil db, MySqlConnection conn, int productID)
        {
            // With -1 the first test is true for every row, so all products come back. Any other
            // id, such as 2, returns only the rows with that ProductID.
            MySqlCommand cmd = new MySqlCommand("SELECT ProductID, ProductCode, ProductName FROM products " +
                "WHERE @ProductID = -1 OR ProductID = @ProductID ORDER BY ProductID", conn);
            cmd.Parameters.AddWithValue("@ProductID", productID);

            return ServiceQuery.Read(cmd, reader =>
            {
                ClsProductsModel productModel = new ClsProductsModel();
                productModel.ProductID = Convert.ToInt32(reader["ProductID"]);
                // A NULL code or name becomes "" through DBNull's ToString.
                productModel.ProductCode = reader["ProductCode"].ToString();
                productModel.ProductName = reader["ProductName"].ToString();
                return productModel;
            });
        }
    }
}
