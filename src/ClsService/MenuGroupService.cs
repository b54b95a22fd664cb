/*
 * Declares an empty class with no members or behavior.
 */
namespace ClsService
{
    public class MenuGroupService
    {
    }
}
