/*
 * Holds a XAML-defined animation. When this layout's IsVisible changes, Play is queued on the main
 * thread after the base handling.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Runtime.CompilerServices;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefreshingReportsView : StackLayout
    {
        public RefreshingReportsView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The check reads the animation view's own IsVisible, not this layout's new value.
            if (propertyName.Equals(nameof(IsVisible)) && animationView.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() => { this.animationView.Play(); });
            }
        }
    }
}
