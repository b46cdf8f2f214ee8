/*
 * Hosts the program's forms on one STA thread that runs queued test bodies in turn; parallel tests
 * are off for the assembly since they share that thread, the session files and the modal timer.
 * Run hands a body over and rethrows its failure; Open, WhenModal, Until and Saved then drive an
 * account window and read back its session.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>
    /// Runs the program's forms on a thread of their own, pumps their messages and writes test pages.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A fresh temp folder per test run holds every page that Page writes.
        /// </summary>
        private static readonly string PageFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-" + Guid.NewGuid())).FullName;

        /// <summary>
        /// One thread for every test's forms: a second thread's forms don't get their messages under Mono.
        /// </summary>
        private static readonly BlockingCollection<Action> Work = StartThread();

        /// <summary>
        /// WinForms needs an STA thread, and the WindowsFormsSynchronizationContext makes awaits in
        /// the forms resume on it; the background flag lets the process end while the loop waits.
        /// </summary>
        private static BlockingCollection<Action> StartThread()
        {
            var work = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in work.GetConsumingEnumerable()) action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            // Cleanup runs even when the body throws: disposing the pending timer keeps a dialog
            // handler from acting in the next test, and disposing the forms leaves none for the
            // next Open.
            Work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                Waiting?.Dispose();
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                done.Set();
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Until(Func<bool> done, int timeoutMs = 60000)
        {
            // done is checked before the deadline, so a condition already true returns at once;
            // DoEvents lets timers, dialogs and posted work run between checks.
            for (DateTime end = DateTime.Now.AddMilliseconds(timeoutMs); !done(); Thread.Sleep(20))
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Application.DoEvents();
            }
        }

        private static System.Windows.Forms.Timer Waiting;

        /// <summary>
        /// Act once on the next modal form that opens.
        /// </summary>
        public static void WhenModal(Action<Form> act)
        {
            var timer = Waiting = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form == null) return;
                // Disposing first keeps the timer from firing again while act runs; ticks come
                // through the message loop, so they also fire inside ShowDialog.
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        public static T Get<T>(object owner, string name)
        {
            // Only fields declared on the object's own type are found, since private base-class
            // fields are not returned; an unknown name ends in a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string button) => Get<Button>(owner, button).PerformClick();

        private static string SessionFile(string account) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions", account + ".json");

        /// <summary>
        /// Write the account's session file (unless null), start the menu as Program.Main does and wait for the account window.
        /// </summary>
        public static AccountForm Open(string account, AppSession session = null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SessionFile(account)));
            if (session != null) File.WriteAllText(SessionFile(account), JsonConvert.SerializeObject(session));
            new FrmMenu(account).Show();
            // Open waits until the account window's Driver field is set, and Single fails if more
            // than one account window is open.
            Until(() => Application.OpenForms.OfType<AccountForm>().Any(f => Get<object>(f, "Driver") != null));
            return Application.OpenForms.OfType<AccountForm>().Single();
        }

        public static AppSession Saved(string account) => JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile(account)));

        public static string MenuText() => Application.OpenForms.OfType<FrmMenu>().Single().Controls[0].Text;

        public static string Page(string name, string body)
        {
            string path = Path.Combine(PageFolder, name + ".html");
            File.WriteAllText(path, $"<html><body>{body}</body></html>");
            return new Uri(path).AbsoluteUri;
        }

        /// <summary>
        /// A target page with a name, a phone, a raw phone when given, a website, a photo and the dl naming its second page.
        /// </summary>
        public static LeadTarget Target(string id, string phone, string rawPhone = null)
        {
            // The third dl holds the detail page's address as text, and the img src is relative,
            // so the scraped photo ends in /id.jpg.
            string url = Page(id, $"<div><h3 class='h3 page-wrapper__headline'>Shop {id}</h3></div><a data-phone='{phone}'>call</a>"
                + (rawPhone == null ? "" : $"<p data-rawsrc='{rawPhone}'></p>")
                + $"<a class='external-link-wrapper' href='https://{id}.example/'>site</a><img class='single-element__main-image hover-effect' src='{id}.jpg'>"
                + $"<div class='information'><dl></dl><dl></dl><dl>{Page(id + "-detail", "detail")}</dl></div>");
            return new LeadTarget { ExtId = id, Url = url, Name = "target " + id };
        }
    }
}
