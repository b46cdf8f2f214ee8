/*
 * Switches the form's controls between a running scrape and an idle state. RefreshControlStates
 * locks the options, turns the process button into a stop button, enables both save timers and
 * then calls ScrapeStart. ResetToIdleState reverses those settings, records Session.LastUpdate and
 * saves the session. Both methods set the shared Session flags IsProcessing and IsStopScroll.
 */
using Microsoft.Web.WebView2.Core;
using Obsalin;
using Sunny.UI;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static Module1;

namespace Obsalin
{
    public partial class AccountForm : FrmWithCallBack
    {
        private void RefreshControlStates()
        {
            // The continue button is hidden in every case, even when the rest of the method is
            // skipped.
            BtnContinue.Visible = false;
            // The scrape starts only when Session.LastProcess is empty; otherwise the controls are
            // left as they were.
            if (Session.LastProcess == "")
            {
                Category.Enabled = false;
                LimitResults.Enabled = false;
                SaveToList.Enabled = false;
                BtnOtherOptions.Enabled = false;
                BtnActions.Enabled = false;
                Progres.Visible = false;
                BtnExportToExcel.Visible = false;
                Session.IsProcessing = true;
                Session.IsStopScroll = true;
                BtnProses.Text = BaseConfig<TranslationText>.Current.Stop;
                BtnProses.Enabled = true;
                timerSaveSetting.Enabled = true;
                timerSaveToDb.Enabled = true;
                ScrapeStart();
            }
        }

        private void HideWaitingIndicator()
        {
            // The timer is stopped as well as the indicator hidden, so it does not keep firing in
            // the background.
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void LoadFilterUrls()
        {
            if (string.IsNullOrEmpty(Session.Cfg.FilterUrls) == false)
            {
                // The split keeps empty entries, so two adjacent separators pass an empty URL to
                // Browser.InitFilterUrl.
                string[] arr = Session.Cfg.FilterUrls.Split(SERT("⪛", 14306275), StringSplitOptions.None);
                Browser.InitFilterUrl(arr);
            }
        }

        private void ResetToIdleState()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled          = true;
            LimitResults.Enabled      = true;
            SaveToList.Enabled        = true;
            BtnAddList.Enabled        = true;
            BtnRefreshList.Enabled    = true;
            BtnOtherOptions.Enabled   = true;
            BtnActions.Enabled        = true;
            BtnProses.Text            = BaseConfig<TranslationText>.Current.Start;
            BtnProses.Enabled         = true;
            Progres.Visible           = false;
            // Export is offered only when at least one row is held in Result.Datas.
            BtnExportToExcel.Visible  = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled    = false;
            // The UTC timestamp is set before SaveSession is called.
            Session.LastUpdate   = DateTime.UtcNow;
            this.SaveSession(false);
        }

        private void AdvanceProgress()
        {
            // Each call advances the progress bar by exactly one step.
            Progres.Value += 1;
        }
    }
}
