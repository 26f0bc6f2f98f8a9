/*
 * Serves as the Android entry activity for a Xamarin.Forms app. OnCreate builds the App from the
 * launching intent's notification, runs the bootstrapper, initialises the platform plugins and
 * loads the app. OnStart passes a PDF shared through a send intent to the app, then asks for
 * notification permission. Photo results are reported through two handler properties. Both back
 * paths defer to the current page's CustomBackButtonAction when one is set. Recents previews are
 * hidden with the Secure window flag below Android 13 and with SetRecentsScreenshotEnabled from 13
 * on.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.SplashScreen;
using Galdetec.App.Core;
using Galdetec.App.Droid.Helpers;
using Galdetec.App.Interfaces;
using Firebase;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Path = System.IO.Path;

namespace Galdetec.App.Droid
{
	[Activity(Label = "Galdetec", Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = true)]
	[IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.ActionView, Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "galdetec.expenses")]
	public partial class MainActivity : FormsApplicationActivity
	{
		// OnOptionsItemSelected compares the selected item's id with this value to send the
		// toolbar back arrow through the page's custom back action.
		private const int BACK_BUTTON_ID = 16908332;

		protected override void OnCreate(Bundle savedInstanceState)
		{			
			if ((int)Build.VERSION.SdkInt >= 31) //31 is android 12.0
			{
				// The AndroidX splash screen is installed only on SDK 31 and later.
				AndroidX.Core.SplashScreen.SplashScreen.InstallSplashScreen(this).SetKeepOnScreenCondition(new KeepOnScreenCondition());
			}
						
			Forms.Init(this, savedInstanceState);
			
			// The App is built from the intent that launched the activity, so a notification
			// tapped while the app was closed reaches it at startup.
			App app = new App(NotificationsHelper.ProcessNotificationWithClosedApp(Intent));
			new AndroidAppBootstrapper().Run(app);
			
			AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
			{
			};

			TaskScheduler.UnobservedTaskException += (sender, e) =>
			{
			};

			base.OnCreate(savedInstanceState);
			Xamarin.Forms.Internals.Registrar.Registered.Register(typeof(Xamarin.Forms.CheckBox), typeof(CheckBoxRenderer));

			Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			Popup.Init(this);
			Forms.Init(this, savedInstanceState);
			FormsMaterial.Init(this, savedInstanceState);
			CrossCurrentActivity.Current.Init(this, savedInstanceState);

			Forms.ViewInitialized += (object sender, ViewInitializedEventArgs e) =>
			{
				// The Forms StyleId becomes the native content description. Views with a blank
				// StyleId keep their existing description.
				if (!string.IsNullOrWhiteSpace(e.View.StyleId))
				{
					e.NativeView.ContentDescription = e.View.StyleId;
				}
			};

			// The isTablet resource fixes the orientation: landscape on tablets, portrait
			// otherwise.
			RequestedOrientation = Resources.GetBoolean(Resource.Boolean.isTablet) ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
			Xamarin.FormsGoogleMaps.Init(this, savedInstanceState);
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
			{
				SetRecentsScreenshotEnabled(false);
			}
			LoadApplication(app);
			// The native window and the Forms application are both set to resize, so the layout
			// shrinks when the keyboard opens.
			Window.SetSoftInputMode(SoftInput.AdjustResize);
			Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
			FirebaseApp.InitializeApp(this);
		}



		protected override void OnStart()
		{
			var app = (App)Xamarin.Forms.Application.Current;

			// This runs before base.OnStart on every start, not only the first.
			LoadSharedPDFToGaldetec(app);

			base.OnStart();

			EnableNotificationsPermission();
		}

		private void LoadSharedPDFToGaldetec(App app)
		{
			byte[] pdfFile = null;

			if (Intent?.Action == Intent.ActionSend)
			{
				var item = Intent.ClipData.GetItemAt(0);
				// Clearing Intent makes the ActionSend check fail on later OnStart calls, so the
				// same share is not uploaded twice.
				Intent = null;

				// Only the first ClipData item is read. Its whole content is copied into memory
				// before being handed to UploadPdf.
				var stream = ContentResolver.OpenInputStream(item.Uri);

				var memoryStream = new MemoryStream();
				stream.CopyTo(memoryStream);

				pdfFile = memoryStream.ToArray();
			}

			if (pdfFile != null)
			{
				app.UploadPdf(pdfFile);
			}
		}

		private void EnableNotificationsPermission()
		{
			string[] permissions = new string[] { Android.Manifest.Permission.PostNotifications };

			var enableNotificationsPermission = CheckSelfPermission(permissions[0]) == Permission.Granted;

			// The runtime request is made only from Android 13 on, and only while the permission
			// is not granted. Request code 0 comes back through OnRequestPermissionsResult.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu && !enableNotificationsPermission)
			{
				RequestPermissions(permissions, 0);
			}			
		}

		// A result other than Ok is reported as a cancelled capture. An Ok result is handled as a
		// captured photo at Documents/.crop/temporaryImage.jpg. The media scanner is told about
		// the file before subscribers receive its path.
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode != Result.Ok)
			{
				OnPictureCancelled?.Invoke(null, new MediaPickerArgs());
				return;
			}

			var documentsDirectory = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), ".crop");
			if (!documentsDirectory.Exists())
			{
				documentsDirectory.Mkdirs();
			}

			// requestCode and data are not consulted. Every Ok result points at this fixed file.
			var file = new Java.IO.File(documentsDirectory, "temporaryImage.jpg");

			Intent intentScan = new Intent(Intent.ActionMediaScannerScanFile);
			var picUri = Android.Net.Uri.FromFile(file);
			intentScan.SetData(picUri);
			SendBroadcast(intentScan);

			OnPictureCaptured?.Invoke(null, new MediaPickerArgs { FileResultPath = file.Path } );
		}

		// Both handlers are invoked with a null sender.
		public EventHandler<MediaPickerArgs> OnPictureCaptured { get; set; }

		public EventHandler<MediaPickerArgs> OnPictureCancelled { get; set; }

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			// Results go to Xamarin.Essentials first so its pending permission requests can
			// complete.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == BACK_BUTTON_ID)
			{
				var page = GetCurrentPage();

				if (page?.CustomBackButtonAction != null)
				{
					page?.CustomBackButtonAction();
					// Returning false without calling base keeps the default up navigation from
					// also running after the page's own action.
					return false;
				}
				else
				{
					return base.OnOptionsItemSelected(item);
				}
			}
			else
			{
				return base.OnOptionsItemSelected(item);
			}
		}

		public override void OnBackPressed()
		{
			var page = GetCurrentPage();

			// The hardware back button follows the same rule as the toolbar arrow. Without a
			// custom action, the default back behaviour applies.
			if (page?.CustomBackButtonAction != null)
			{
				page?.CustomBackButtonAction();
			}
			else
			{
				base.OnBackPressed();
			}
		}

		protected override void OnResume()
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
			{
				// The Secure flag set in OnPause is cleared here, so screenshots work while the
				// app is in the foreground.
				Window.ClearFlags(WindowManagerFlags.Secure);
			}
			
			base.OnResume();
		}

		protected override void OnPause()
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
			{
				// Below Android 13, setting Secure before pausing keeps the screen contents out of
				// the recents preview.
				Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
			}

			base.OnPause();
		}
	}
}
