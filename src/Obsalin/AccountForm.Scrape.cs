/*
 * Works through the pending targets one at a time, loading each page in the embedded browser,
 * reading its fields through CSS selectors into a Lead, normalizing its phone numbers and storing
 * it. Session.Targets serves as the work queue: a target leaves it once it is found empty, found a
 * duplicate, or saved, so a saved session resumes with only the unhandled ones. Result.Datas
 * gathers the leads, and every save also writes the session through SaveSession.
 * Session.IsProcessing is the stop flag, checked between page loads and after each save.
 * detailProgress records the last step reached, so an exception's log line shows where it failed.
 */
using AngleSharp;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core.DevToolsProtocolExtension;
using Sunny.UI;
using System.Security.Cryptography;
using Mapster;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using WebView2.DevTools.Dom;
using System.Text.RegularExpressions;
using CustomExControl;
using Newtonsoft.Json;
using WebView2Element = WebView2.DevTools.Dom.Element;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class AccountForm : FrmWithCallBack
    {
        private async Task ScrapeStart()
        {
            // Step marker, reported only by the catch block at the end; its numbers label steps
            // and do not follow their order.
            int detailProgress = 0;
            Session.LastProcess = "";
            // Holds the URL of the last target visited, so the browser can be sent back to it
            // after the loop.
            string url = "";
            try
            {
                detailProgress = 1;
                int progres = 0;
                Lead d;

                int total = Session.Targets.Count;
                // Runs the Progres update through Invoke so the control is touched on the thread
                // that owns it.
                Invoke(new Action(() =>
                {
                    Progres.Maximum = total;
                }));
                detailProgress = 2;

                // Enumerates a copy, because the loop removes handled entries from
                // Session.Targets, which would break a live enumeration of that list.
                List<LeadTarget> DetailHandle = Session.Targets.ToList();
                foreach (LeadTarget lt in DetailHandle)
                {
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    detailProgress = 3;
                    // Mapster maps the target's ExtId, Url and Name into a new Lead, which then
                    // collects the scraped fields.
                    d = lt.Adapt<Lead>();
                    progres++;
                    url = d.Url;

                    AddLog($"{BaseConfig<TranslationText>.Current.GetDetail} {progres}/{total}: {d.Name}", "", true);

                    // Navigate to a page and wait until it is fully loaded
                    await Browser.NavigateAndWaitAsync(d.Url, 30000);

                    // NavigateAndWaitAsync also returns when its 30-second limit passes, so the
                    // page may still be loading; this short pause comes before any element is
                    // queried.
                    await Task.Delay(500);

                    // A stop during navigation ends the run here, skipping the idle reset, the
                    // final save and the completion dialog.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    detailProgress = 4;
                    string extId = d.ExtId;

                    HtmlElement el = await Driver.FindElementSafe("ﷵﷵﶩﶪﶻﶴﶁﶮﶿﶢﶮﷲﷳ\uFDE7﷽\uFDEE\uFDEA\uFDEEﷺﶉﶟﶟﷺﶖﶟﶒﶎﷺﶟﶓﷺﶟﶖﶛﷺﶟﶔﶛﶗﷺﶉﶓﶓﶔﷴﷴﷴ﷽ﶇ", true);
                    // When the first selector matches, the page is taken to have no detail data:
                    // the target is logged and dropped without being saved.
                    if (el != null)
                    {
                        AddLog($"Row {detailProgress}: {d.Url}; {BaseConfig<TranslationText>.Current.DetailDataNotFound}", "ﴃﴤﴬﴥ", true);
                        Session.Targets.RemoveAll(t => t.ExtId == extId);
                    }
                    else
                    {
                        detailProgress = 5;
                        string detailUrl = "";

                        // Reads the text of the third definition list of the information block as
                        // the URL of a second page, which is loaded after the main fields are
                        // read; it stays empty when the element is missing.
                        el = await Driver.FindElementSafe("div.information > dl:nth-child(3)", true);
                        if (el != null)
                        {
                            await el.ScrollIntoViewIfNeededAsync();
                            detailUrl = await el.EvaluateFunctionAsync<string>("(e) => e.textContent", el);
                        }

                        detailProgress = 6;
                        detailProgress = 7;

                        // Lead.Equals compares ExtId alone, so a target whose ExtId is already
                        // among the results is dropped as a duplicate.
                        if (Result.Datas.Where(t => t.Equals(d)).FirstOrDefault() != null)
                        {
                            AddLog($"Row {detailProgress}: {d.Url}; {BaseConfig<TranslationText>.Current.DuplicateData}", "\uEB01\uEB26\uEB2E\uEB27", true);
                            Session.Targets.RemoveAll(t => t.ExtId == extId);
                        }
                        else
                        {
                            detailProgress = 9;

                            // Waits up to 30 seconds for the phone link; with isSafe set, a
                            // timeout gives null and the phone stays unset.
                            el = await Driver.WaitElementSafe("a[data-phone]", true, 30000);
                            if (el != null)
                            {
                                d.Phone = await el.EvaluateFunctionAsync<string>("(e) => e.getAttribute('data-phone')", el);
                                // Keeps digits only, so "+33 6 12" becomes "33612".
                                d.Phone = d.Phone.ExtractNumber();
                            }
                            detailProgress = 10;

                            el = await Driver.FindElementSafe("p[data-rawsrc]", true);
                            if (el != null)
                            {
                                d.Phone2 = await el.EvaluateFunctionAsync<string>("(e) => e.getAttribute('data-rawsrc')", el);
                            }

                            detailProgress = 12;
                            el = await Driver.FindElementSafe("div > h3.h3.page-wrapper__headline", true);
                            if (el != null)
                            {
                                d.Name = await el.EvaluateFunctionAsync<string>("(x)=> x.textContent", el);
                            }

                            detailProgress = 55;

                            el = await Driver.FindElementSafe("ﳴﳴﲿﲲﲭﲀﲛﲸﲷﲺﲨﲨﳦﳼﲸﲴﲶﲫﲺﲵﲢﳶﲲﲵﲽﲴﳼﲆﳴﳴﲲﲶﲼ", true);
                            if (el != null)
                            {
                                d.Username = await el.GetAttributeAsync("傸傥傸傠傩");
                            }

                            detailProgress = 13;

                            el = await Driver.FindElementSafe("div.information > dl:nth-child(2) > dd", true);
                            if (el != null)
                            {
                                d.OpenHours = await el.EvaluateFunctionAsync<string>("(e) => e.textContent", el);
                                d.OpenHours = d.OpenHours.Replace("⮏", "\uF271\uF27D");
                            }

                            detailProgress = 14;

                            el = await Driver.FindElementSafe("a.external-link-wrapper", true);
                            if (el != null)
                            {
                                d.Website = await el.EvaluateFunctionAsync<string>("(e) => e.href", el);
                            }

                            detailProgress = 40;

                            el = await Driver.FindElementSafe("meta[itemprop='geo']", true);
                            if (el != null)
                            {
                                string cad = await el.EvaluateFunctionAsync<string>("ῩᾬᾱᾲᾬῩᾢῤ῾ῩῪ", el);
                                cad = StringEx.SplitLast(cad, "™", false);
                                d.Latitude = cad.GetBefore("㱨");
                                d.Longitude = cad.GetAfter("燈");
                            }

                            detailProgress = 8;
                            el = await Driver.FindElementSafe("img.single-element__main-image.hover-effect", true);
                            if (el != null)
                            {
                                d.Photo = await el.EvaluateFunctionAsync<string>("el => el.src", el);
                            }

                            // Second page, from detailUrl read above; its content supplies the
                            // address, email and website.
                            await Browser.NavigateAndWaitAsync(detailUrl, 30000);

                            await Task.Delay(3000);

                            detailProgress = 11;
                            el = await Driver.FindElementSafe("", true);
                            if (el != null)
                            {
                                string content = await el.EvaluateFunctionAsync<string>("", el);
                                d.Address = StringHelper.GetBetween(content, "", "볖");
                                d.Email = StringHelper.GetBetween(content, "ញ១ឡឭឥហ៶", "㵍");
                                d.Website = content.GetAfter("");
                            }

                            detailProgress = 15;
                            // Country is blank, while the search keyword and category come from
                            // the session rather than the page.
                            d.Country = "";
                            d.Search = Session.SearchKeyword;
                            d.Category = Session.Category;

                            if (!string.IsNullOrEmpty(d.Phone))
                            {
                                d.Phone = d.Phone.ReplaceByEmpty(new string[] { "Ŧ", "Ⅶ", "ꓨ", "\u0A44", "㭋", "᫆" });
                                string phonePrefix = StringHelper.GetBetween(Session.Cfg.PhoneFormat, "凁", "ꕘ");
                                string phonePattern = "﯒" + phonePrefix;
                                d.Phone = Regex.Replace(d.Phone, phonePattern, "馗");
                            }

                            if (!string.IsNullOrEmpty(d.Phone2))
                            {
                                d.Phone2 = d.Phone2.ReplaceByEmpty(new string[] { "୯", "Ⴈ", "묄", "胹", "국", "鋝" });
                                string phonePrefix2 = StringHelper.GetBetween(Session.Cfg.PhoneFormat, "琅", "⁷");
                                string phonePattern2 = "昨" + phonePrefix2;
                                d.Phone2 = Regex.Replace(d.Phone2, phonePattern2, "쮠");
                            }

                            detailProgress = 16;
                            if (!string.IsNullOrEmpty(d.Phone))
                            {
                                // FormatPhone example: "0612345678" with format "+33" and initial
                                // digits "6 7" drops the leading 0, finds that "612345678" starts
                                // with 6 and gives "+33612345678"; with initial digits "1" the
                                // result is empty.
                                d.Phone = StringHelper.FormatPhone(d.Phone, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                            }
                            if (!string.IsNullOrEmpty(d.Phone2))
                            {
                                d.Phone2 = StringHelper.FormatPhone(d.Phone2, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                            }
                            // A second phone equal to the first is dropped; then an empty first
                            // phone takes the second one's value, so Phone is filled whenever
                            // either number survived.
                            if (d.Phone == d.Phone2)
                            {
                                d.Phone2 = null;
                            }
                            if (string.IsNullOrEmpty(d.Phone))
                            {
                                d.Phone = d.Phone2;
                                d.Phone2 = null;
                            }

                            // The target leaves the queue before the session is saved, so a
                            // resumed run skips it. FrmMenu is typed as Form, so the count update
                            // after the save is bound at run time to FrmMenu.SetAccountText.
                            detailProgress = 19;
                            Session.Targets.RemoveAll(t => t.ExtId == extId);
                            Result.AddData(d);
                            Session.LastUpdate = DateTime.UtcNow;
                            SaveSession(false);

                            ((dynamic)FrmMenu).SetAccountText(Account, Result.Datas.Count.ToString());

                            detailProgress = 20;
                            Invoke(new Action(() =>
                            {
                                AdvanceProgress();
                            }));

                            detailProgress = 21;
                            if (Session.IsDebug)
                            {
                                AddLog(JsonConvert.SerializeObject(d), "ﴃﴤﴬﴥ", true);
                            }

                            if (!Session.IsProcessing)
                            {
                                return;
                            }
                        }
                    }

                    detailProgress = 22;
                    // RandomNumber includes both ends and the value is in seconds: with 3 and 5
                    // the pause is 3, 4 or 5 seconds.
                    int wait = new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax);
                    ShowWaiting(wait);
                    await Task.Delay(wait * 1000);
                }

                detailProgress = 23;
                // Reached only when the loop ran out of targets, not after a stop.
                ResetToIdleState();

                timerSaveSetting.Enabled = false;

                // Clears the last process and saves, marking the session as finished.
                Session.LastProcess = "";

                Session.LastUpdate = DateTime.UtcNow;

                SaveSession(false);

                detailProgress = 24;
                // Polls every 100 ms, 100 times, so at most 10 seconds, until no lead has Progres
                // below 2, which Lead describes as not yet saved.
                int timeout = 10000;
                for (int i = 0; i < timeout / 100; i++)
                {
                    if (Result.Datas.Count(r => r.Progres < 2) == 0)
                    {
                        break;
                    }
                    await Task.Delay(100);
                }

                detailProgress = 25;
                // Returns the browser to the last target's page; url stays empty when there were
                // no targets.
                if (url != "")
                {
                    Browser.WebView.CoreWebView2.Navigate(url);
                }
                string completed = BaseConfig<TranslationText>.Current.Completed.Replace("{0}", ToolName);
                AddLog(completed, "", true);
                ShowSuccessDialog(completed, true);
            }
            catch (Exception ex)
            {
                // The step marker shows how far the current target got before the exception; the
                // state is reset so a new run can start.
                AddLog($"Step {detailProgress}: {ex.Message}", "冈冿冿冢冿", true);
                ResetToIdleState();
            }
        }
    }
}
