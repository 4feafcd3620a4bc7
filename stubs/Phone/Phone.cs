// Stand-in for the phone: there is no Android or iOS workload here, so this console program does
// the platform head's part (Forms init, alerts, focus, LoadApplication) and no more, and takes the
// user's actions from standard input, one a line: <x:Name> [value].
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SimpleBaseConverter
{
    public static class Phone
    {
        static void Main()
        {
            var page = Start().MainPage;
            Print(page);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Act(page, line);
            }
        }

        public static App Start()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            // Alerts are printed as one line and answered at once with false, as if Cancel were
            // pressed, where a phone would show a dialog and wait for the user's choice.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine(alert.Title + ": " + alert.Message);
                alert.SetResult(false);
            });

            var app = new App();
            foreach (var view in app.MainPage.Descendants().OfType<VisualElement>())
            {
                view.FocusChangeRequested += (sender, e) =>
                {
                    // As a renderer does: the view that had focus loses it, the asking view gets it.
                    foreach (var focused in app.MainPage.Descendants().OfType<VisualElement>().Where(v => v.IsFocused && v != sender))
                    {
                        focused.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    }
                    ((VisualElement)sender).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
                    e.Result = true;
                };
            }
            app.MainPage.IsPlatformEnabled = true;
            return app;
        }

        public static void Act(Page page, string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var value = parts.Length > 1 ? parts[1] : string.Empty;

            switch (page.FindByName(parts[0]))
            {
                case Picker picker:
                    picker.Focus();
                    if (!picker.Items.Contains(value))
                    {
                        Console.WriteLine("'" + value + "' is not in the list of " + parts[0]);
                        return;
                    }
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    break;
                case Editor editor:
                    // A line with no value is a tap alone.
                    editor.Focus();
                    if (parts.Length > 1)
                    {
                        editor.Text = value;
                    }
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case Button button:
                    if (!IsOnScreen(button))
                    {
                        Console.WriteLine(parts[0] + " is not on screen");
                        return;
                    }
                    button.SendClicked();
                    break;
                default:
                    Console.WriteLine("There is no " + parts[0] + " on the page");
                    return;
            }
            Print(page);
            if (parts[0].Contains("Copy"))
            {
                Console.WriteLine("clipboard: " + CrossShare.Current.ClipboardText);
            }
        }

        static bool IsOnScreen(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }

        static void Print(Page page)
        {
            foreach (var view in page.Descendants().OfType<View>().Where(v => v.StyleId != null && IsOnScreen(v)))
            {
                if (view is Label label)
                {
                    Console.WriteLine(label.StyleId + ": " + label.Text);
                }
                else if (view is Editor editor)
                {
                    Console.WriteLine(editor.StyleId + ": " + editor.Text);
                }
            }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            /// <summary>
            /// Posted work runs at once on the calling thread, unlike a phone, which queues it on
            /// the UI thread, so code after a BeginInvokeOnMainThread call finds it already done.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// No ticker can be made here, so an animation throws where a phone would play it.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }
    }
}
