namespace Galdetec.App.Interfaces
{
    /// <summary>
    /// This interface is to get configurations defined in manifest on Android.
    /// </summary>
    public interface IAppConfig
    {
        /// <summary>
        /// Gets the config from key.
        /// </summary>
        /// <returns>The config.</returns>
        /// <param name="configurationKey">Key.</param>
        string GetConfiguration(string configurationKey);
    }
}
