using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Autofac;
using Galdetec.StandIn;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Starts the app as the device stand-in does, against the stand-in server started in-process on
    /// a free 127.0.0.1 port, with a fresh data folder (SQLite file, preferences) per instance.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        private static readonly object _serverPadlock = new object();
        private static WebApplication _server;

        public AppHarness()
        {
            StartServer();
            var folder = Path.Combine(Path.GetTempPath(), "galdetec-tests", Guid.NewGuid().ToString("N"));
            ActivityHost.DataDirectory = folder;
            Directory.CreateDirectory(folder);
            System.Environment.SetEnvironmentVariable("HOME", folder);
            Xamarin.Essentials.VersionTracking.SettingsFile = Path.Combine(folder, "VersionTracking.txt");
            StartProcess();
        }

        /// <summary>
        /// A new process starts the app: no connection, container or cached page of an earlier one.
        /// </summary>
        public void StartProcess()
        {
            ResetStatic("Galdetec.App.Core.Infrastructure.Database, Galdetec.App.Core", "_connection");
            ResetStatic("Galdetec.App.Core.Infrastructure.Ioc.Bootstrapper, Galdetec.App.Core", "_container");
            ((IDictionary)typeof(Galdetec.App.Core.Views.ViewFactory).GetField("CacheDictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            AndroidDevice.Start(page => { });
        }

        public static string ServerUrl { get; private set; }

        /// <summary>
        /// The stand-in server, for reading what reached it.
        /// </summary>
        public static WebApplication Server => _server;

        public Galdetec.App.App App => (Galdetec.App.App)Xamarin.Forms.Application.Current;

        public T Resolve<T>() => App.Container.Resolve<T>();

        public T OnUi<T>(Func<T> func) => Looper.MainLooper.Invoke(func);

        public Task OnUiAsync(Func<Task> func) => Looper.MainLooper.InvokeAsync(func);

        /// <summary>
        /// The page the user sees: the top modal, else the current page of the navigation (inside
        /// a main-detail page, of its detail).
        /// </summary>
        public Page CurrentPage => OnUi(() =>
        {
            var root = App.MainPage;
            if (root.Navigation.ModalStack.Count > 0)
            {
                return root.Navigation.ModalStack.Last();
            }
            if (root is MasterDetailPage masterDetail)
            {
                root = masterDetail.Detail;
            }
            return root is NavigationPage navigation ? navigation.CurrentPage : root;
        });

        public async Task WaitUntil(Func<bool> condition, int seconds = 60)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!OnUi(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The app did not reach the expected state; it shows " + CurrentPage?.GetType().Name + ".");
                }
                await Task.Delay(50);
            }
        }

        public async Task<TPage> WaitForPage<TPage>(int seconds = 60) where TPage : Page
        {
            await WaitUntil(() => CurrentPage is TPage, seconds);
            return (TPage)CurrentPage;
        }

        /// <summary>
        /// Waits for the dialog the app shows and taps its button with this text, as the user does;
        /// without a text, its first button (an alert's accept, or its only button). Returns the
        /// dialog.
        /// </summary>
        public async Task<ShownDialog> TapDialog(string button = null)
        {
            await WaitUntil(() => ActivityHost.Dialog != null);
            var dialog = ActivityHost.Dialog;
            ActivityHost.TapDialogButton(button ?? dialog.Buttons[0]);
            return dialog;
        }

        /// <summary>
        /// Runs the command and returns the new local expense once the server has given it its id.
        /// </summary>
        public async Task<Galdetec.App.DTO.Expense> Captured(Func<System.Windows.Input.ICommand> command)
        {
            var expenses = Resolve<Galdetec.App.Data.Repositories.Interfaces.IExpenseRepository>();
            var before = expenses.Select(e => true).Select(e => e.Id).ToList();
            OnUi(() => { command().Execute(null); return true; });
            await WaitUntil(() => expenses.Select(e => !before.Contains(e.Id) && e.ExternalId != null).Any(), 30);
            return expenses.Select(e => !before.Contains(e.Id)).Single();
        }

        /// <summary>
        /// Does what starts a first synchronization, on the UI thread, and waits until its page has
        /// been shown and the expense list follows it. The pages shown are recorded: a short
        /// synchronization may show its page between two looks at the screen.
        /// </summary>
        public async Task ThroughFirstSynchronization(Action start)
        {
            var shown = new List<Page>();
            EventHandler<Page> appearing = (sender, page) => shown.Add(page);
            App.PageAppearing += appearing;
            try
            {
                OnUi(() => { start(); return true; });
                await WaitUntil(() => shown.Any(p => p is Galdetec.App.Pages.FirstSynchronizationPage) && CurrentPage is Galdetec.App.Pages.SavedExpensesPage);
            }
            finally
            {
                App.PageAppearing -= appearing;
            }
        }

        /// <summary>
        /// Does what the user and the login web view do: opens the authorize page the login view
        /// asks for, submits the form, and hands the redirect the server answers to the login view.
        /// Returns the redirect, or null when the server showed the form again.
        /// </summary>
        public async Task<string> SignIn(string user, string password)
        {
            var page = await WaitForPage<Galdetec.App.Pages.IdentityLoginPage>();
            // The login view model listens for the web view's answer from 350 ms after the page
            // appears; a user takes longer than that to type.
            var subscriptions = (IDictionary)typeof(MessagingCenter).GetField("_subscriptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MessagingCenter.Instance);
            // A device shows one login page; view models of login pages made and left earlier in
            // this app answer no more.
            var model = OnUi(() => page.BindingContext);
            Func<object, bool> isModel = s => ((WeakReference)s.GetType().GetProperty("Subscriber").GetValue(s)).Target == model;
            var listeners = subscriptions.Keys.Cast<object>().Where(k => k.ToString().StartsWith("(AuthorizeResponse,"));
            await WaitUntil(() => listeners.SelectMany(k => ((IEnumerable)subscriptions[k]).Cast<object>()).Any(isModel));
            OnUi(() =>
            {
                foreach (var list in listeners.Select(k => (IList)subscriptions[k]).ToList())
                {
                    foreach (var other in list.Cast<object>().Where(s => !isModel(s)).ToList())
                    {
                        list.Remove(other);
                    }
                }
                return true;
            });
            var loginView = OnUi(() => page.FindByName<Galdetec.App.Components.CustomWebViewLogin>("wvLogin"));
            var authorizeUrl = OnUi(() => ((UrlWebViewSource)loginView.Source).Url);
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var form = await client.GetStringAsync(authorizeUrl);
                var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\">")
                    .ToDictionary(m => WebUtility.HtmlDecode(m.Groups[1].Value), m => WebUtility.HtmlDecode(m.Groups[2].Value));
                fields["username"] = user;
                fields["password"] = password;
                var action = WebUtility.HtmlDecode(Regex.Match(form, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
                var response = await client.PostAsync(new Uri(new Uri(authorizeUrl), action), new FormUrlEncodedContent(fields));
                var redirect = response.Headers.Location?.OriginalString;
                if (redirect != null)
                {
                    OnUi(() => { loginView.OnNavigated(redirect); return true; });
                }
                return redirect;
            }
        }

        /// <summary>
        /// Signs in and waits for the first synchronization to reach the menu.
        /// </summary>
        public async Task SignInAndSynchronize(string user, string password)
        {
            await WaitUntil(() => CurrentPage is Galdetec.App.Pages.IdentityLoginPage || CurrentPage is Galdetec.App.Pages.OnBoardingPage);
            if (CurrentPage is Galdetec.App.Pages.OnBoardingPage)
            {
                OnUi(() => { App.MainPage = new NavigationPage(App.Container.Resolve<Galdetec.App.Core.Views.IViewFactory>().CreatePage<Galdetec.App.ViewModels.IdentityLoginViewModel>()); return true; });
            }
            Assert.NotNull(await SignIn(user, password));
            await WaitUntil(() => App.MainPage is MasterDetailPage, 120);
            // A first sign-in loads the literals again and goes back to the start page when they
            // arrive; the user starts tapping once the menu has settled.
            var settled = DateTime.UtcNow.AddSeconds(30);
            var root = OnUi(() => App.MainPage);
            while (DateTime.UtcNow < settled)
            {
                await Task.Delay(2000);
                var now = OnUi(() => App.MainPage);
                if (now == root && now is MasterDetailPage)
                {
                    break;
                }
                root = now;
            }
        }

        /// <summary>
        /// The user leaves the app and the system ends its process.
        /// </summary>
        public void Dispose()
        {
            AndroidDevice.Stop();
            EndProcess();
        }

        /// <summary>
        /// The system ends the app's process, as before the next app starts on a device: its
        /// synchronizations, timers and connectivity handlers end with it.
        /// </summary>
        public void EndProcess()
        {
            // A page's view model starts its work 350 ms after the page appears; MessagingCenter is
            // process-wide, and a device runs one app per process.
            System.Threading.Thread.Sleep(400);
            Looper.MainLooper.WaitForIdle(TimeSpan.FromSeconds(30));
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ActivityHost.EndProcess();
            typeof(Xamarin.Essentials.Connectivity).GetField("ConnectivityChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (App?.Container == null)
            {
                return;
            }
            // The synchronization under way and those queued before it end first: a new app opens
            // the database that any later one of them would write to. The queue's loop is held in
            // the marker's turn until the queue is cancelled, so it takes no later turn (a failed
            // one put back, say) and ends there.
            var manager = (Galdetec.App.Core.Synchronization.SynchronizationManager)Resolve<Galdetec.App.Core.Synchronization.ISynchronizer>();
            using (var reached = new System.Threading.ManualResetEventSlim())
            using (var cancelled = new System.Threading.ManualResetEventSlim())
            {
                // A group no synchronizer belongs to: its turn syncs nothing and ends complete.
                manager.SynchronizeAll("end of queue", result =>
                {
                    reached.Set();
                    cancelled.Wait(TimeSpan.FromSeconds(10));
                });
                reached.Wait(TimeSpan.FromSeconds(60));
                ((Galdetec.App.Core.Synchronization.ISynchronizationModeContextAware)manager).ChangeSynchronizationContext(Galdetec.App.Core.Synchronization.SyncContextMode.NoSync);
                ((Galdetec.App.Core.Synchronization.SynchronizerQueue)Resolve<Galdetec.App.Core.Synchronization.ISynchronizerQueue>()).CancelPendingSynchronizations();
                cancelled.Set();
                // The loop leaves the marker's turn before the events go.
                System.Threading.Thread.Sleep(100);
            }
        }

        private static void StartServer()
        {
            lock (_serverPadlock)
            {
                if (_server != null)
                {
                    return;
                }
                _server = Galdetec.StandIn.StandInServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
                _server.StartAsync().GetAwaiter().GetResult();
                ServerUrl = _server.Urls.First().TrimEnd('/') + "/";
                System.Environment.SetEnvironmentVariable("GALDETEC_SERVER_URL", ServerUrl);
            }
        }

        private static void ResetStatic(string typeName, string fieldName)
        {
            Type.GetType(typeName, true).GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
