/*
 * Holds one text line for a notification's information list.
 */
namespace Galdetec.App.Helpers
{
    public class InformationListItem
    {
        public string Item { get; set; }
    }
}
