using System.Drawing;
using System.Windows.Forms;
using CustomExControl;
using Sunny.UI;

namespace Obsalin
{
    public partial class AccountForm
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel PanelTop;
        private UITextBox Category;
        private UITextBox LimitResults;
        private UICheckBox SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private UISymbolButton BtnExportToExcel;
        private ProgressBar Progres;
        private UILabel Waiting;
        private BrowserControl Browser;
        private UITextBox LogBox;
        private Timer TimerWaiting;
        private Timer timerSaveSetting;
        private Timer timerSaveToDb;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PanelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            Category = new UITextBox { Width = 150 };
            LimitResults = new UITextBox { Width = 50 };
            SaveToList = new UICheckBox { Text = "Save to list", AutoSize = true };
            BtnAddList = new UISymbolButton { Text = "Add list", AutoSize = true };
            BtnRefreshList = new UISymbolButton { Text = "Refresh list", AutoSize = true };
            BtnProses = new UISymbolButton { Text = BaseConfig<TranslationText>.Current.Start, AutoSize = true };
            BtnContinue = new UISymbolButton { Text = "Continue", AutoSize = true, Visible = false };
            BtnOtherOptions = new UISymbolButton { Text = BaseConfig<TranslationText>.Current.Options, AutoSize = true };
            BtnActions = new UISymbolButton { Text = "Actions", AutoSize = true };
            BtnExportToExcel = new UISymbolButton { Text = "Export to Excel", AutoSize = true, Visible = false };
            Progres = new ProgressBar { Width = 150, Visible = false };
            Waiting = new UILabel { AutoSize = true, Visible = false };
            Browser = new BrowserControl { Dock = DockStyle.Fill };
            LogBox = new UITextBox { Dock = DockStyle.Bottom, Height = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            TimerWaiting = new Timer(components) { Interval = 1000 };
            timerSaveSetting = new Timer(components);
            timerSaveToDb = new Timer(components);
            SuspendLayout();

            PanelTop.Controls.AddRange(new Control[] { Category, LimitResults, SaveToList, BtnAddList, BtnRefreshList, BtnProses, BtnContinue, BtnOtherOptions, BtnActions, BtnExportToExcel, Progres, Waiting });
            Category.TextChanged += Category_TextChanged;
            BtnProses.Click += BtnProses_Click;
            BtnOtherOptions.Click += BtnOtherOptions_Click;
            TimerWaiting.Tick += TimerWaiting_Tick;

            ClientSize = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(Browser);
            Controls.Add(LogBox);
            Controls.Add(PanelTop);
            Load += AccountForm_Load;
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
