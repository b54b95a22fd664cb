/*
 * Holds a single product price read from the productprice table.
 */
namespace ClsModel
{
    public class ClsProductPriceModel
    {
        public decimal ProductPrice { get; set; }
    }
}
