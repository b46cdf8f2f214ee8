/*
 * Loads an account's session from a per-account JSON file beside the executable, or starts a new
 * one, and copies its stored leads into a working result list. It then starts the embedded
 * browser, opens a DevTools context on it and loads the filter URLs. The button handlers toggle
 * the processing state or open a settings dialog, then save the session and reload filters. A
 * countdown timer drives the waiting indicator, and every log entry is kept in the session.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class AccountForm
    {
        private AppSession Session;
        private LeadResult Result;
        private int WaitingSeconds;
        private WebView2DevToolsContext Driver;

        private string ToolName => Session.Name;

        /// <summary>
        /// The path is rebuilt from Account on each access, so each account gets its own file under
        /// a Sessions folder.
        /// </summary>
        private string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions", Account + ".json");

        public AccountForm()
        {
            InitializeComponent();
        }

        private async void AccountForm_Load(object sender, EventArgs e)
        {
            Text = Account;
            // A missing file yields a new session with default settings; an existing file is
            // deserialized as stored.
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(Account, Application.ProductName, new AppSettings());
            Result = new LeadResult();
            // Copying the stored results means the count sent to the menu includes leads from
            // earlier runs.
            Result.Datas.AddRange(Session.Results);
            Category.Text = Session.Category;
            ((dynamic)FrmMenu).SetAccountText(Account, Result.Datas.Count.ToString());

            await Browser.StartAsync();
            // Driver stays null until StartAsync has finished.
            Driver = await Browser.WebView.CoreWebView2.CreateDevToolsContextAsync();
            LoadFilterUrls();
        }

        private void BtnProses_Click(object sender, EventArgs e)
        {
            if (Session.IsProcessing) ResetToIdleState();
            else RefreshControlStates();
        }

        private void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmBrideRixSetting(Session))
            {
                frm.ShowDialog(this);
            }
            // Saving after the dialog closes persists any settings it changed on the shared
            // Session before the filter URLs are rebuilt from them.
            SaveSession(false);
            LoadFilterUrls();
        }

        private void Category_TextChanged(object sender, EventArgs e)
        {
            Session.Category = Category.Text;
        }

        private void TimerWaiting_Tick(object sender, EventArgs e)
        {
            // Counts down once per tick, so ShowWaiting(3) shows 3, then 2, 1, 0, and hides at 0.
            WaitingSeconds--;
            Waiting.Text = WaitingSeconds.ToString();
            if (WaitingSeconds <= 0) HideWaitingIndicator();
        }

        private void ShowWaiting(int seconds)
        {
            WaitingSeconds = seconds;
            Waiting.Text = seconds.ToString();
            Waiting.Visible = true;
            TimerWaiting.Start();
        }

        private void AddLog(string message, string type, bool isShow)
        {
            var log = new Log { Time = DateTime.Now, Type = type, Message = message };
            // Each log is stored in the session, whether or not it is shown.
            Session.Logs.Add(log);
            if (isShow) LogBox.AppendText($"{log.Time:HH:mm:ss} {type} {message}{Environment.NewLine}");
        }

        /// <summary>
        /// Write the session with the leads found to the account's session file and mark those leads saved.
        /// </summary>
        private void SaveSession(bool isForce)
        {
            // With IsSaveOnlyHasPhone set, leads whose Phone is null or empty are left out of the
            // saved data, yet all leads in Result are still marked afterwards.
            Session.SetData(Result.Datas.Where(d => !Session.Cfg.IsSaveOnlyHasPhone || !string.IsNullOrEmpty(d.Phone)).ToList(), Session.Logs);
            Result.Datas.ForEach(d => d.Progres = 2);
            // Creates the Sessions folder if it is absent, so the first write does not fail.
            Directory.CreateDirectory(Path.GetDirectoryName(SessionFile));
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
        }
    }
}
