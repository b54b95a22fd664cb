namespace ClsService
{
    /// <summary>
    /// Has no members, so it offers no queries.
    /// </summary>
    public class ProductLevelService
    {
    }
}
