namespace Quariza.Utils
{
    /// <summary>
    /// Gives the object built from one section of a configuration file.
    /// </summary>
    public interface IConfiguration
    {
        object GetConfig(string path);
    }
}
