/*
 * Holds the id, code and name of one row of the products table.
 */
namespace ClsModel
{
    public class ClsProductsModel
    {
        public int ProductID { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
    }
}
