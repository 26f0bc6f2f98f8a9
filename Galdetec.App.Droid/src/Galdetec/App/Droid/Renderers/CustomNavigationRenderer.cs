/*
 * Switches the hosting activity's action bar between two looks as Xamarin.Forms navigation changes
 * the page stack. The root page gets a custom bar with a logo and the menu indicator, and any
 * deeper page gets a bar showing that page's title and icon. Each push or pop decides which bar
 * the page left visible will need and sets it before the base navigation runs. A notification
 * alert service, resolved from the container, is given DrawMenuIcon as its draw callback, and
 * _isCustomNavigationBar limits icon swaps to the root bar. Every bar takes its background from
 * the PrincipalColor application resource.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Galdetec.App.Droid.Renderers
{
    public class CustomNavigationRenderer : NavigationRenderer, IContainerHost
    {
        /// <summary>
        /// This is set only in SetContainer, and SetCustomActionBar calls Refresh on it, so the
        /// container must be supplied before the first root bar is built.
        /// </summary>
        private INotificationsAlert _notificationAlert;

        /// <summary>
        /// This is evaluated once per renderer and is true from API 17 upward. The native
        /// up-indicator setup is used when it is true, and the app_bar_main_custom_bottom layout
        /// replaces it on older versions.
        /// </summary>
        private bool isSupported = (int)Build.VERSION.SdkInt > 16;
        /// <summary>
        /// SetCustomActionBar sets this to true and SetDefaultActionBar sets it to false.
        /// DrawMenuIcon reads it so notification icon changes only reach the root bar.
        /// </summary>
        private bool _isCustomNavigationBar;

        public CustomNavigationRenderer(Context context) : base(context)
        {
            // Registers this instance as a container host, and _notificationAlert stays null until
            // SetContainer is called with the container.
            Bootstrapper.InjectContainerToHost(this);
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _notificationAlert = container.Resolve<INotificationsAlert>();
            // Assigning the callback lets the alert service redraw the menu icon, and the service
            // then holds a reference to this renderer.
            _notificationAlert.OnDraw = DrawMenuIcon;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
        }

        protected async override Task<bool> OnPushAsync(Page view, bool animated)
        {
            // A stack count of one is treated as the root page, so its title is cleared and the
            // custom bar is shown. Any other push shows the pushed page's title and icon.
            if (view.Navigation.NavigationStack.Count == 1)
            {
                view.Title = string.Empty;
                SetCustomActionBar();
            }
            else
            {
                SetDefaultActionBar(view);
            }

            var result = await base.OnPushAsync(view, animated);

            return result;
        }

        protected async override Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            // Popping from a stack of two or fewer leaves only the root, so the custom bar
            // returns. Otherwise the page at Count - 2 becomes visible: with four pages, index 2
            // supplies the title.
            if (page.Navigation.NavigationStack.Count <= 2)
            {
                page.Title = string.Empty;
                SetCustomActionBar();
            }
            else
            {
                SetDefaultActionBar(page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 2]);
            }

            var result = await base.OnPopViewAsync(page, animated);

            return result;
        }

        protected async override Task<bool> OnPopToRootAsync(Page page, bool animated)
        {
            // Popping to root always ends on the root page, so the custom bar is shown without
            // checking the stack.
            page.Title = string.Empty;
            SetCustomActionBar();

            var result = await base.OnPopToRootAsync(page, animated);
            return result;
        }

        private void SetCustomActionBar()
        {
            _isCustomNavigationBar = true;

            Activity activity = Context as Activity;
            ActionBar actionBar = activity.ActionBar;

            if (isSupported)
            {
                actionBar.Title = string.Empty;
                actionBar.SetHomeButtonEnabled(true);
                actionBar.SetDisplayHomeAsUpEnabled(true);

                // The custom home-as-up indicator is set only from API 18. On API 17 the
                // platform's default up indicator remains.
                if ((int)Build.VERSION.SdkInt >= 18)
                {
                    actionBar.SetHomeAsUpIndicator(Resource.Drawable.menu);
                }

                // _isCustomNavigationBar is already true here, so a DrawMenuIcon callback raised
                // during Refresh would update the icon.
                _notificationAlert.Refresh();

                Android.Views.View view = activity.LayoutInflater.Inflate(Resource.Layout.app_bar_main_custom, null);
                ImageView ivLogo = (ImageView)view.FindViewById(Resource.Id.ivLogo);
                // The logo resource is optional and is stored as a Base64 string. A missing key,
                // an empty value or a missing ivLogo view leaves the layout's own image in place.
                if (ivLogo != null && Xamarin.Forms.Application.Current.Resources.ContainsKey("logo"))
                {
                    object _logo = Xamarin.Forms.Application.Current.Resources["logo"];

                    if (!string.IsNullOrEmpty(_logo.ToString()))
                    {
                        byte[] decodedString = Base64.Decode(_logo.ToString(), Base64Flags.Default);
                        ivLogo.SetImageBitmap(Android.Graphics.BitmapFactory.DecodeByteArray(decodedString,
                            0, decodedString.Length));
                    }
                }

                // PrincipalColor must be a Xamarin.Forms Color, because the cast throws for any
                // other type.
                view.SetBackgroundColor(((Color)Xamarin.Forms.Application.Current.Resources["PrincipalColor"]).ToAndroid());
                actionBar.SetCustomView(view, new ActionBar.LayoutParams(GravityFlags.Center));
                actionBar.SetDisplayShowCustomEnabled(true);
            }
            else
            {
                // On API 16 and below the native home, title and up parts are hidden. A full-width
                // inflated layout draws the menu icon and an empty title in their place.
                actionBar.SetDisplayShowHomeEnabled(false);
                actionBar.SetDisplayShowTitleEnabled(false);
                actionBar.SetDisplayHomeAsUpEnabled(false);

                Android.Views.View view = activity.LayoutInflater.Inflate(Resource.Layout.app_bar_main_custom_bottom, null);
                ImageView imgLeft = view.FindViewById<ImageView>(Resource.Id.IcLeft);
                imgLeft.Visibility = ViewStates.Visible;
                ImageView imgBack = view.FindViewById<ImageView>(Resource.Id.IcBack);
                imgBack.SetImageResource(Resource.Drawable.menu);

                TextView textTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
                textTitle.Text = string.Empty;

                view.SetBackgroundColor(((Color)Xamarin.Forms.Application.Current.Resources["PrincipalColor"]).ToAndroid());
                actionBar.SetCustomView(view, new ActionBar.LayoutParams(GravityFlags.Fill));
                actionBar.SetDisplayShowCustomEnabled(true);
            }

            // The bar's background is set to the same colour in both branches so it matches the
            // custom view.
            actionBar.SetBackgroundDrawable(new ColorDrawable(((Color)Xamarin.Forms.Application.Current.Resources["PrincipalColor"]).ToAndroid()));
        }

        private void SetDefaultActionBar(Page page)
        {
            _isCustomNavigationBar = false;

            Activity activity = Context as Activity;
            ActionBar actionBar = activity.ActionBar;

            if (isSupported)
            {
                actionBar.Title = page.Title;
                actionBar.SetHomeButtonEnabled(true);
                actionBar.SetDisplayHomeAsUpEnabled(true);

                if ((int)Build.VERSION.SdkInt >= 18)
                {
                    actionBar.SetHomeAsUpIndicator(Resource.Drawable.menu);
                }

                // page.Icon is looked up by name among the package's drawables, and Appicon is
                // used when the page has no icon.
                int id = page.Icon != null ? Resources.GetIdentifier(page.Icon, "drawable", Context.PackageName) : Resource.Drawable.Appicon;

                actionBar.SetIcon(id);
                // The custom view is switched off so the native title and icon set above are
                // shown.
                actionBar.SetDisplayShowCustomEnabled(false);
            }
            else
            {
                actionBar.SetDisplayShowHomeEnabled(false);
                actionBar.SetDisplayShowTitleEnabled(false);
                actionBar.SetDisplayHomeAsUpEnabled(false);

                Android.Views.View view = activity.LayoutInflater.Inflate(Resource.Layout.app_bar_main_custom_bottom, null);
                ImageView imgLeft = view.FindViewById<ImageView>(Resource.Id.IcLeft);
                // The IcLeft view is hidden on inner pages and is shown only on the root bar.
                imgLeft.Visibility = ViewStates.Gone;
                ImageView imgBack = view.FindViewById<ImageView>(Resource.Id.IcBack);
                imgBack.SetImageResource(Resource.Drawable.Appicon);

                TextView textTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
                textTitle.Text = page.Title;

                view.SetBackgroundColor(((Color)Xamarin.Forms.Application.Current.Resources["PrincipalColor"]).ToAndroid());
                actionBar.SetCustomView(view, new ActionBar.LayoutParams(GravityFlags.Fill));
                actionBar.SetDisplayShowCustomEnabled(true);
            }

            actionBar.SetBackgroundDrawable(new ColorDrawable(((Color)Xamarin.Forms.Application.Current.Resources["PrincipalColor"]).ToAndroid()));
        }

        void DrawMenuIcon(bool includeNotificationAlert)
        {
            // Icon swaps happen only while the root custom bar is shown, and any exception raised
            // while setting the icon is swallowed.
            if (_isCustomNavigationBar)
            {
                try
                {
                    Activity activity = Context as Activity;
                    ActionBar actionBar = activity.ActionBar;

                    if (includeNotificationAlert)
                    {
                        actionBar.SetIcon(Resource.Drawable.menu_tiene_nd);
                    }
                    else
                    {
                        actionBar.SetIcon(Resource.Drawable.menu);
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
