namespace Cyrodor.Access.Beacon
{
    /// <summary>
    /// The services the beacon layer uses, set by the program at its start.
    /// </summary>
    public static class ServiceLocator
    {
        public static Logger LogService { get; set; }
    }

    /// <summary>
    /// The beacon layer's log, written through the SDK's log service.
    /// </summary>
    public class Logger
    {
        public void Info(string tag, string message) => Cyteno.Core.Logger.Info(tag, message);

        public void Error(string tag, string message) => Cyteno.Core.Logger.Error(tag, message);
    }
}
