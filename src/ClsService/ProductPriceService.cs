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
            List<ClsProductPriceModel> priceList = new List<ClsProductPriceModel>();
            MySqlCommand cmd = new MySqlCommand("SELECT ProductPrice FROM productprice WHERE ProductID = @ProductID", conn);
            cmd.Parameters.AddWithValue("@ProductID", productID);

            conn.Open();
            try
            {
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ClsProductPriceModel priceModel = new ClsProductPriceModel();
                        priceModel.ProductPrice = Convert.ToDecimal(reader["ProductPrice"]);
                        priceList.Add(priceModel);
                    }
                }
            }
            finally
            {
                conn.Close();
            }
            return priceList;
        }
    }
}
