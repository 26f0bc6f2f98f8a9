using System.Threading.Tasks;

namespace Galdetec.App.Pages
{
    /// <summary>
    /// Shows the next advice card on the first synchronization page.
    /// </summary>
    public interface IAdvicesHandler
    {
        Task SetNextAdviceElement(string imageUrl, string title, string text);
    }
}
