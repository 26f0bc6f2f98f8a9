/*
 * Hit counter keyed by text and an optional extra id.
 */
namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IIncreaseHits
    {
        void IncreaseHit(string text, int? extraId = null);
    }
}
