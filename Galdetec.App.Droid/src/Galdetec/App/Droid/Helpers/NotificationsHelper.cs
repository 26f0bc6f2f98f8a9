/*
 * Rebuilds a notification DTO from the string extras on an Intent, in the form
 * FirebaseNotificationService puts them there. Each extra is copied only when present, and numeric
 * or boolean ones only when they parse.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galdetec.App.Core;
using Galdetec.App.DTO;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;
using Notification = Galdetec.App.DTO.Notification;

namespace Galdetec.App.Droid.Helpers
{
    public class NotificationsHelper
    {
        public static Notification ProcessNotificationWithClosedApp(Intent intent)
        {
            if (intent != null)
            {
                if (intent.Extras != null)
                {
                    // Counts only accepted Id, Title and Message values; the other extras are
                    // copied but never make the result non-null.
                    var validData = 0;
                    var notification = new Notification();
                    // Stamped with local time at parsing, not the time the push was sent.
                    notification.Created = DateTime.Now;

                    var tmpId = intent.Extras.GetString("Id");
                    if (tmpId != null)
                    {
                        var id = -1;
                        // An Id that fails to parse, such as "abc", leaves Id at its default and
                        // adds nothing to validData.
                        if (int.TryParse(tmpId, out id))
                        {
                            notification.Id = id;
                            validData++;
                        }
                    }

                    var title = intent.Extras.GetString("Title");
                    if (title != null)
                    {
                        notification.Title = title;
                        validData++;
                    }

                    var message = intent.Extras.GetString("Message");
                    if (message != null)
                    {
                        notification.Message = message;
                        validData++;
                    }

                    var tmpIsRead = intent.Extras.GetString("IsRead");
                    if (tmpIsRead != null)
                    {
                        var isRead = false;
                        // bool.TryParse accepts "true" or "false" in any letter case; anything
                        // else leaves IsRead unchanged.
                        if (bool.TryParse(tmpIsRead, out isRead))
                        {
                            notification.IsRead = isRead;
                        }
                    }

                    var action = intent.Extras.GetString("Action");
                    if (action != null)
                    {
                        notification.Action = action;
                    }

                    var header = intent.Extras.GetString("Header");

                    if (header != null)
                    {
                        notification.Header = header;
                    }

                    var parameters = intent.Extras.GetString("Parameters");
                    if (parameters != null)
                    {
                        notification.Parameters = parameters;
                    }

                    var profileId = intent.Extras.GetString("ProfileId");
                    if (profileId != null)
                    {
                        var id = -1;
                        // FirebaseNotificationService sends an empty ProfileId when no profile is
                        // logged in; that fails to parse, so IdProfile keeps its default.
                        if (int.TryParse(profileId, out id))
                        {
                            notification.IdProfile = id;
                        }
                    }

                    // Example: extras holding only Action and Header give validData 0 and a null
                    // result, so callers must handle null.
                    if (validData == 0)
                        return null;
                    else
                        return notification;
                }
            }
            return null;
        }
    }
}
