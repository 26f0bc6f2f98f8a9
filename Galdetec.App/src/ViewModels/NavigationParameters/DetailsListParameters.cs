/*
 * Describes a two-label details row: left and right text, each with its own style, the container
 * styles, and a line limit for the right label.
 */
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    public class DetailsListParameters
    {
        public Style BaseGridStyle { get; set; }
        public Style BaseStackLayoutStyle { get; set; }
        public string LeftString { get; set; }
        public Style LeftStyle { get; set; }
        public string RightString { get; set; }
        public Style RightStyle { get; set; }

        public int RightLabelMaxLine { get; set; }
    }
}
