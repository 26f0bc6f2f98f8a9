/*
 * Plain data classes hold, as strings, what HelperModal applies to one modal control, and group
 * several button descriptions with an orientation and optional height.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Galdetec.App.Views.Modals
{
    public class ModalItemProperty
    {
        public string Value { get; set; }
        public string Url { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// A binding path to a command, or to the text of entries and editors.
        /// </summary>
        public string Command { get; set; }
        public string CommandParameter { get; set; }
        public string StyleId { get; set; }
        public string AutomationId { get; set; }
        public string KeyboardType { get; set; }
        /// <summary>
        /// A binding path, not a boolean.
        /// </summary>
        public string IsEnabled { get; set; }
        public ModalItemTypeEnum ModalItemType { get; set; }
        public string PlaceHolder { get; set; }
    }
    public class ModalButtonsItemProperty
    {
        public List<ModalItemProperty> Buttons { get; set; }
        public StackOrientation Orientation { get; set; }
        public int? HeightRequest { get; set; }
    }
}
