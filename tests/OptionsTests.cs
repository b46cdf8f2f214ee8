/*
 * Drives the options dialog behind BtnOtherOptions: values confirmed with OK must reach the
 * session file and come back on reopening, Reset must restore defaults, and a saved URL filter
 * must make the browser refuse matching pages. Handlers are registered with Ui.WhenModal before
 * the click, since the click returns only once the dialog closes.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CustomExControl;
using WebView2.DevTools.Dom;
using Xunit;

namespace Obsalin.Tests
{
    public class OptionsTests
    {
        private static void SetFields(Form dialog, params (string Field, string Text)[] fields)
        {
            foreach (var (field, text) in fields) Ui.Get<TextBox>(dialog, field).Text = text;
        }

        [Fact]
        public void OkKeepsTheSettingsAndResetShowsTheDefaults() => Ui.Run(() =>
        {
            AccountForm form = Ui.Open("options", new AppSession("options", "Options", new AppSettings()));
            Ui.WhenModal(dialog =>
            {
                SetFields(dialog, ("IntervalDetailMin", "0"), ("IntervalDetailMax", "3"), ("FilterUrls", "ads.example"), ("Password", "s3cret"));
                dialog.AcceptButton.PerformClick();
            });
            Ui.Click(form, "BtnOtherOptions");

            AppSettings cfg = Ui.Saved("options").Cfg;
            Assert.Equal((0, 3, "ads.example"), (cfg.IntervalDetailMin, cfg.IntervalDetailMax, cfg.FilterUrls));
            // The password is not stored as typed, yet the reopened dialog shows s3cret again.
            Assert.NotEqual("s3cret", cfg.Password);

            // Closing every form first lets the second Open find a single account window and menu.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList()) open.Dispose();
            form = Ui.Open("options");
            string password = null, infoWithInitials = null, infoWithout = null;
            string[] reset = null;
            Ui.WhenModal(dialog =>
            {
                password = Ui.Get<TextBox>(dialog, "Password").Text;
                Ui.Get<ComboBox>(dialog, "PhoneFormat").SelectedItem = "+44";
                // With format +44 and initial 7 the hint mentions 7; once the field is cleared it
                // no longer does.
                SetFields(dialog, ("FilterPhoneInitial", "7"));
                infoWithInitials = Ui.Get<Label>(dialog, "FilterPhoneInitialInfo").Text;
                SetFields(dialog, ("FilterPhoneInitial", ""));
                infoWithout = Ui.Get<Label>(dialog, "FilterPhoneInitialInfo").Text;
                Ui.Click(dialog, "BtnReset");
                // Reset gives 1 and 5 for the intervals, the default filter list and an empty
                // password.
                reset = new[] { "IntervalDetailMin", "IntervalDetailMax", "FilterUrls", "Password" }.Select(f => Ui.Get<TextBox>(dialog, f).Text).ToArray();
                dialog.CancelButton.PerformClick();
            });
            Ui.Click(form, "BtnOtherOptions");

            Assert.Equal("s3cret", password);
            Assert.Contains("7", infoWithInitials);
            Assert.DoesNotContain("7", infoWithout);
            Assert.Equal(new[] { "1", "5", new AppSettings().FilterUrls, "" }, reset);
        });

        [Fact]
        public void AfterTheDialogTheBrowserRefusesPagesOfTheFilterUrls() => Ui.Run(() =>
        {
            AccountForm form = Ui.Open("filters", new AppSession("filters", "Filters", new AppSettings()));
            Ui.WhenModal(dialog =>
            {
                SetFields(dialog, ("FilterUrls", "blocked"));
                dialog.AcceptButton.PerformClick();
            });
            Ui.Click(form, "BtnOtherOptions");

            var browser = Ui.Get<BrowserControl>(form, "Browser");
            WebView2.DevTools.Dom.HtmlElement Headline(string url)
            {
                // Until pumps messages while the navigation runs, so work it posts back to this
                // thread can go on.
                Task navigation = browser.NavigateAndWaitAsync(url, 5000);
                Ui.Until(() => navigation.IsCompleted);
                return Ui.Get<WebView2DevToolsContext>(form, "Driver").FindElementSafe("h3", true).Result;
            }
            // The blocked page's address contains the filter text, so no headline is found, while
            // the allowed page still yields one.
            Assert.Null(Headline(Ui.Target("blocked-page", "1").Url));
            Assert.NotNull(Headline(Ui.Target("allowed-page", "1").Url));
        });
    }
}
