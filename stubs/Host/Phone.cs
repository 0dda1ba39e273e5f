// A stand-in for the phone: it does MainActivity's part (the platform, the app's start, sleep and
// resume), shows the screen as text and takes a person's (or a test's) commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Quality.Host
{
    public class Phone : IDisposable
    {
        private static readonly string NewLine = Environment.NewLine;
        private readonly List<Alert> _alerts = new List<Alert>();
        private readonly List<string> _notes = new List<string>();
        private readonly TextWriter _log;
        private readonly UiThread _ui;
        private List<Page> _shown = new List<Page>();
        private bool _asleep;

        /// <param name="log">Where crashes are written in full, and what the phone opens outside the app.</param>
        public Phone(TextWriter log = null)
        {
            _log = log ?? TextWriter.Null;
            Current = this;
            _ui = new UiThread(ex =>
            {
                Note("! crash: " + ex.GetType().Name + ": " + ex.Message);
                _log.WriteLine(ex);
            });
            Commands = new Dictionary<string, Func<string, string>>
            {
                ["tap"] = Tap,
                ["type"] = Type,
                ["answer"] = Answer,
                ["back"] = _ => Back(),
                ["sleep"] = _ => Sleep(true) ? "(the app went to the background)" : null,
                ["resume"] = _ => Sleep(false) ? "(the app came back)" : null,
                ["finger"] = Fingerprint.Set,
            };
        }

        /// <summary>The phone that is on, for the device stand-ins the app creates.</summary>
        public static Phone Current { get; private set; }

        public Application App { get; private set; }

        /// <summary>Set while a device stand-in waits for the user (the browser's page): the screen is then shown
        /// without waiting for the app.</summary>
        public bool WaitsForUser { get; set; }

        /// <summary>The commands besides wait and quit, by name: each gets the rest of the line and runs on
        /// the UI thread; what it returns is shown above the screen. Device actions are added here.</summary>
        public Dictionary<string, Func<string, string>> Commands { get; }

        /// <summary>How long a command may run before the screen is shown all the same.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        public bool Quit { get; private set; }

        /// <summary>Does what MainActivity does: sets up the platform, creates the app and starts it. Returns the screen.</summary>
        public string Start(Func<Application> createApp)
        {
            _ui.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(_ui, _log);
                Device.Info = new PhoneInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, a) => _alerts.Add(new Alert(
                    "alert: " + a.Title + ": " + a.Message + Buttons(a.Accept, a.Cancel) + "  (answer yes|no)",
                    s => a.Accept != null && (s == "yes" || Is(s, a.Accept)) ? a.Result.TrySetResult(true)
                        : (s == "no" || Is(s, a.Cancel)) && a.Result.TrySetResult(false),
                    () => a.SetResult(false))));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, a) => _alerts.Add(new Alert(
                    "action sheet: " + a.Title + Buttons(a.Buttons.Concat(new[] { a.Destruction, a.Cancel }).ToArray()) + "  (answer <button>)",
                    s => new[] { a.Cancel, a.Destruction }.Concat(a.Buttons).FirstOrDefault(b => Is(s, b)) is string b && a.Result.TrySetResult(b),
                    () => a.SetResult(a.Cancel))));
                App = createApp();
                Application.SetCurrentApplication(App);
                PdfRenderer.AddTo(this);
                App.SendStart();
                return 0;
            });
            return Show(null);
        }

        /// <summary>Starts the app, then runs the input's lines until quit or its end, writing each screen to the output.</summary>
        public void Run(Func<Application> createApp, TextReader input, TextWriter output, bool echo)
        {
            output.Write(Start(createApp));
            while (!Quit)
            {
                var line = input.ReadLine();
                if (echo && line != null)
                    output.WriteLine("> " + line);
                output.Write(Execute(line));
                output.Flush();
            }
        }

        /// <summary>Runs one command line and returns the screen after it.</summary>
        public string Execute(string line)
        {
            var parts = (line ?? "quit").Trim().Split(' ', 2);
            var name = parts[0].ToLowerInvariant();
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            if (name == "quit")
            {
                Dispose();
                return "(the phone is off)" + NewLine;
            }
            if (name == "wait")
                return Wait(argument);
            if (name.Length > 0 && !Commands.ContainsKey(name))
                return "unknown command: " + name + " (" + string.Join(", ", Commands.Keys.Concat(new[] { "wait", "quit" })) + ")" + NewLine;
            try
            {
                if (name.Length > 0)
                    Note(_ui.Invoke(() => Commands[name](argument)));
            }
            catch (InvalidOperationException ex)
            {
                Note("! " + name + " failed: " + ex.Message);
                _log.WriteLine(ex.InnerException);
            }
            return Show(null);
        }

        /// <summary>Shows the screen again until it holds the text, or the timeout passes.</summary>
        public string Wait(string text)
        {
            var end = DateTime.UtcNow + Timeout;
            while (true)
            {
                var screen = Show(end);
                if (screen.Contains(text, StringComparison.OrdinalIgnoreCase))
                    return screen;
                if (DateTime.UtcNow >= end)
                    return screen + "(" + text + " did not appear in " + Timeout.TotalSeconds + " s)" + NewLine;
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits until the app is idle or shows an alert, then draws the screen.</summary>
        private string Show(DateTime? until)
        {
            var end = until ?? DateTime.UtcNow + Timeout;
            var settled = false;
            while (!settled && DateTime.UtcNow < end)
            {
                settled = _ui.Invoke(Platform, quiet: true) || _ui.IsIdle(100);
                if (!settled)
                    Thread.Sleep(10);
            }
            return _ui.Invoke(() =>
            {
                var notes = string.Concat(_notes.Select(n => n + NewLine));
                _notes.Clear();
                return notes + Screen.Draw(App).Text + string.Concat(_alerts.Select(a => a.Text + NewLine))
                    + (settled ? "" : "(still working: wait, or press enter to look again)" + NewLine);
            }, quiet: true);
        }

        /// <summary>What a platform does for the pages it shows: enables them (so that their alerts come
        /// through) and tells them when they appear and disappear. Returns whether an alert is open.</summary>
        private bool Platform()
        {
            foreach (var page in Screen.Pages(App).Where(p => !p.IsPlatformEnabled))
                page.IsPlatformEnabled = true;
            var shown = Screen.Shown(App);
            foreach (var page in _shown.Except(shown).Reverse())
                page.SendDisappearing();
            foreach (var page in shown.Except(_shown))
                page.SendAppearing();
            _shown = shown;
            return _alerts.Count > 0 || WaitsForUser;
        }

        private string Tap(string key)
        {
            if (_alerts.Count > 0)
                return Answer(key);
            var target = Screen.Draw(App).Find(key);
            while (target != null && target.Tap == null)
                target = target.Parent;
            target?.Tap();
            return target == null ? "nothing to tap is called " + key : null;
        }

        private string Type(string argument)
        {
            var parts = argument.Split(' ', 2);
            if (_alerts.Count > 0 || Screen.Draw(App).Find(parts[0])?.Element is not InputView input)
                return "no entry is called " + parts[0];
            if (input.IsReadOnly)
                return parts[0] + " is read-only";
            input.Text = parts.Length > 1 ? parts[1] : "";
            return null;
        }

        /// <summary>Answers the open alert with a button's text, or yes / no.</summary>
        private string Answer(string answer)
        {
            if (_alerts.Count == 0)
                return "no alert is open";
            if (!_alerts[0].Answer(answer.ToLowerInvariant()))
                return "the alert has no button " + answer;
            _alerts.RemoveAt(0);
            return null;
        }

        /// <summary>The hardware back button: closes an alert or the side menu, else goes to the page on top,
        /// then pops a modal page.</summary>
        private string Back()
        {
            if (_alerts.Count > 0)
            {
                _alerts[0].Dismiss();
                _alerts.RemoveAt(0);
                return null;
            }
            var withMenu = Screen.Shown(App).FirstOrDefault(p => Screen.Split(p) is var (_, _, open) && (bool)p.GetValue(open));
            if (withMenu != null)
            {
                withMenu.SetValue(Screen.Split(withMenu).Value.Open, false);
                return null;
            }
            var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null && !modal.SendBackButtonPressed())
                App.MainPage.Navigation.PopModalAsync().ContinueWith(t => Note("! " + t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
            return modal == null && !App.MainPage.SendBackButtonPressed() ? "(back on the first page: the app would close)" : null;
        }

        /// <summary>Sends the app to sleep or resumes it, as leaving and returning to it does. Returns whether that changed anything.</summary>
        private bool Sleep(bool sleep)
        {
            if (App == null || _asleep == sleep)
                return false;
            _asleep = sleep;
            if (sleep)
                App.SendSleep();
            else
                App.SendResume();
            return true;
        }

        private static bool Is(string answer, string button) => !string.IsNullOrEmpty(button) && string.Equals(answer, button, StringComparison.OrdinalIgnoreCase);

        private static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => b != null).Select(b => " [" + b + "]"));

        /// <summary>Shows a line above the next screen.</summary>
        public void Note(string note)
        {
            if (note != null)
                _ui.Post(() => _notes.Add(note), quiet: true);
        }

        /// <summary>Turns the phone off: the app goes to sleep first, as when it is closed.</summary>
        public void Dispose()
        {
            if (Quit)
                return;
            Quit = true;
            _ui.Invoke(() =>
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                return Sleep(true);
            });
            _ui.Dispose();
        }

        /// <summary>An open alert or action sheet: its text, its answer by a button's text, and its dismissal by back.</summary>
        private class Alert
        {
            public Alert(string text, Func<string, bool> answer, Action dismiss)
            {
                Text = text;
                Answer = answer;
                Dismiss = dismiss;
            }

            public string Text { get; }

            public Func<string, bool> Answer { get; }

            public Action Dismiss { get; }
        }
    }
}
