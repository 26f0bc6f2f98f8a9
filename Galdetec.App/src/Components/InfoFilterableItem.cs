/*
 * Subclass of FilterableItem that adds no members of its own.
 */
namespace Galdetec.App.Components
{
    public class InfoFilterableItem: FilterableItem
    {
         
    }
}
