/*
 * Runs an account's scraper over local test pages and checks the saved session: targets are
 * scraped once and removed, duplicates logged, phones formatted and filtered, and the rest left
 * after Stop. Clicking BtnProses returns while the run goes on, so each test waits through
 * Ui.Until.
 */
using System.Linq;
using System.Windows.Forms;
using Sunny.UI;
using Xunit;

namespace Obsalin.Tests
{
    public class ScrapeTests
    {
        private static AppSession NewSession(params LeadTarget[] targets)
        {
            var session = new AppSession("scrape", "Scraper", new AppSettings { IntervalDetailMin = 0, IntervalDetailMax = 0 });
            session.Targets.AddRange(targets);
            return session;
        }

        [Fact]
        public void StartScrapesEachTargetOnceAndKeepsTheSession() => Ui.Run(() =>
        {
            LeadTarget first = Ui.Target("a1", "07700 900001"), second = Ui.Target("a2", "07700 900002");
            // first appears twice, so the run meets one duplicate: two results and a single
            // DuplicateData log entry.
            AccountForm form = Ui.Open("scrape", NewSession(first, second, first));
            string message = null;
            Ui.WhenModal(dialog => { message = dialog.Controls.OfType<Label>().Single().Text; dialog.Close(); });

            Ui.Click(form, "BtnProses");
            Ui.Until(() => message != null);

            AppSession saved = Ui.Saved("scrape");
            Assert.Empty(saved.Targets);
            Assert.Equal(new[] { "Shop a1", "Shop a2" }, saved.Results.Select(d => d.Name));
            Lead lead = saved.Results[0];
            // Spaces are dropped from the phone, and the relative img src a1.jpg comes back
            // resolved against the page address.
            Assert.Equal(("07700900001", "https://a1.example/", true), (lead.Phone, lead.Website, lead.Photo.EndsWith("/a1.jpg")));
            Assert.Single(saved.Logs, log => log.Message.EndsWith(BaseConfig<TranslationText>.Current.DuplicateData));
            // The menu label shows the account and a count, 2 here because the duplicate is not
            // counted.
            Assert.Equal("scrape: 2", Ui.MenuText());
            Assert.Equal("Scraper has completed.", message);
            Assert.Equal(BaseConfig<TranslationText>.Current.Start, Ui.Get<Button>(form, "BtnProses").Text);
        });

        [Fact]
        public void PhonesAreFormattedFilteredAndOnlyLeadsWithAPhoneSaved() => Ui.Run(() =>
        {
            AppSession session = NewSession(
                Ui.Target("same", "07700 900123", "+44 7700 900123"),
                Ui.Target("rawonly", "", "07700 900456"),
                Ui.Target("landline", "020 7946 0000"));
            // Here the raw number of same matches once formatted, so Phone2 stays null; rawonly
            // has an empty phone and falls back to its raw one; landline, 20 after the prefix,
            // fails initial 7 and is not saved.
            session.Cfg.PhoneFormat = "+44";
            session.Cfg.FilterPhoneInitial = "7";
            session.Cfg.IsSaveOnlyHasPhone = true;
            AccountForm form = Ui.Open("phones", session);
            bool completed = false;
            Ui.WhenModal(dialog => { completed = true; dialog.Close(); });

            Ui.Click(form, "BtnProses");
            Ui.Until(() => completed);

            Assert.Equal(new[] { ("same", "+447700900123", (string)null), ("rawonly", "+447700900456", null) },
                Ui.Saved("phones").Results.Select(d => (d.ExtId, d.Phone, d.Phone2)));
            // The count is 3 though two leads are saved, so the dropped landline target still
            // counts.
            Assert.Equal("phones: 3", Ui.MenuText());
        });

        [Fact]
        public void StopEndsTheRunAndLeavesTheRestOfTheTargets() => Ui.Run(() =>
        {
            AppSession session = NewSession(Ui.Target("s1", "1"), Ui.Target("s2", "2"), Ui.Target("s3", "3"));
            // Two-second intervals leave time to press Stop after the first target.
            session.Cfg.IntervalDetailMin = session.Cfg.IntervalDetailMax = 2;
            AccountForm form = Ui.Open("stop", session);
            bool completed = false;
            Ui.WhenModal(dialog => completed = true);

            Ui.Click(form, "BtnProses");
            Ui.Until(() => Ui.MenuText() == "stop: 1");
            Ui.Click(form, "BtnProses");
            // Four seconds spans two intervals, enough for s2 to finish had Stop not taken effect.
            System.DateTime later = System.DateTime.Now.AddSeconds(4);
            Ui.Until(() => System.DateTime.Now > later);

            Assert.Equal(new[] { "s2", "s3" }, Ui.Saved("stop").Targets.Select(t => t.ExtId));
            Assert.Single(Ui.Saved("stop").Results);
            Assert.False(completed);
        });
    }
}
