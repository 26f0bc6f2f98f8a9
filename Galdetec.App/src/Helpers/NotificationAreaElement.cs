/*
 * Describes one entry of a notification area: title, tap command, type, optional animation flag
 * and a list of information lines. Equals lets two entries compare as the same notification
 * without comparing the command.
 */
using Galdetec.App.Enum;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Galdetec.App.Helpers
{
    public class NotificationAreaElement
    {
        public string Title { get; set; }

        public ICommand TapActionCommand { get; set; }

        public IEnumerable<InformationListItem> InformationList { get; set; }

        public NotificationAreaType NotificationType { get; set; }

        public bool? HasAnimation { get; set; }

        public NotificationAreaElement()
        {
            // Starts as a List because Equals casts both lists to List<InformationListItem>.
            InformationList = new List<InformationListItem> { };
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NotificationAreaElement notification)
                || Title != notification.Title
                || NotificationType != notification.NotificationType
                || HasAnimation != notification.HasAnimation)
            {
                return false;
            }

            // Passes when every item of the other list has a matching Item text here. Order and
            // counts are ignored, and extra items here are not checked. For example, this {A,B}
            // against other {A} returns true.
            var newInfo = InformationList as List<InformationListItem>;
            foreach (var item in notification.InformationList as List<InformationListItem>)
            {
                if (!(newInfo).Any(x => x.Item.Equals(item.Item)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
