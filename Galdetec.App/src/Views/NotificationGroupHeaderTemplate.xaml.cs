/*
 * List-view cell for a notification group header, built from its paired XAML markup.
 */
using System;
using Xamarin.Forms;

namespace Galdetec.App.Views
{
    public partial class NotificationGroupHeaderTemplate : ViewCell
    {
        public NotificationGroupHeaderTemplate()
        {
            // Loads the XAML-defined layout; named elements are not set until this call runs.
            InitializeComponent();
        }

        private void SwipeGestureGrid_SwipeLeft(object sender, System.EventArgs e)
        {

        }
    }
}
