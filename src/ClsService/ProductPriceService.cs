/*
 * Reads the prices stored for one product. The list is empty when the product has no productprice
 * row, and holds one model per matching row otherwise.
 */
using System;
using System.Collections.Generic;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using ClsModel;

namespace ClsService
{
    public class ProductPriceService
    {
        public List<ClsProductPriceModel> getProductPriceByProductID(CDBUtil db, MySqlConnection conn, int productID)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT ProductPrice FROM productprice WHERE ProductID = @ProductID", conn);
            cmd.Parameters.AddWithValue("@ProductID", productID);

            return ServiceQuery.Read(cmd, reader =>
            {
                ClsProductPriceModel priceModel = new ClsProductPriceModel();
                priceModel.ProductPrice = Convert.ToDecimal(reader["ProductPrice"]);
                return priceModel;
            });
        }
    }
}
