namespace ASP
{
    /// <summary>
    /// The application class that the pages' ApplicationInstance names.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
