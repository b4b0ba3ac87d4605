namespace Script
{
    /// <summary>
    /// The event scripts' environment.
    /// </summary>
    public class Environment
    {
    }
}
