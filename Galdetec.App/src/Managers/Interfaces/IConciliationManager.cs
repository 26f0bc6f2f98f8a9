/*
 * Declares handling of justificant images: adding one to an expense with entity id, entity type
 * and state, reading a pending one as an ImageSource, and assigning it to an entity.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IConciliationManager
    {
        Expense AddJustificantImage(Expense expense, int entityId, int entityType, ImageState state, byte[] image);
        ImageSource GetPendingJustificantImage(int entityId);
        void AssignJustificantImage(int entityId);
    }
}
