/*
 * Database configurator contract exposing one parameterless Init method.
 */
namespace Galdetec.App.Data
{
    public interface IGaldetecDbConfigurator
    {
        void Init();
    }
}
