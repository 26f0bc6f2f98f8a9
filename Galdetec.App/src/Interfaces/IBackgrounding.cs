/*
 * Contract that takes a Task to start; StartTask returns void, so callers cannot await it through
 * this interface.
 */
using System.Threading.Tasks;

namespace Galdetec.App.Interfaces
{
    public interface IBackgrounding
    {
        void StartTask(Task task);
    }
}
