/*
 * Declares an empty class with no members or behavior.
 */
namespace ClsModel
{
    public class ClsProductLevelModel
    {
    }
}
