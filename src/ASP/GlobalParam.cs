namespace ASP
{
    /// <summary>
    /// The site's application class, named by Global.asax.
    /// </summary>
    public class GlobalParam : System.Web.HttpApplication
    {
    }
}
