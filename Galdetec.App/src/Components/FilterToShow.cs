/*
 * Holds an id and a name for one filter entry.
 */
namespace Galdetec.App.Components
{
    public class FilterToShow
    {
        public int Id { get; set; }
        public string FilterName { get; set; }

        public FilterToShow()
        {
        }
    }
}
