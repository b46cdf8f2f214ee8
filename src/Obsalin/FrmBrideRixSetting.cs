/*
 * A settings dialog that shows one AppSession's configuration and writes changes back to it. On
 * load SetCfg fills the controls from Session.Cfg, then SdhInit is set so the phone-prefix
 * handlers start working. The phone format, the save-only-with-phone option and the phone prefixes
 * are written to Session.Cfg as soon as they change. Login and interval fields are copied only
 * when OK is clicked. Reset refills the controls from a new AppSettings. TranslateForm sets the
 * captions and is registered with App.TranslateForms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmBrideRixSetting : UIEditForm
    {
        /// <summary>
        /// The shared configuration holder; this form reads and writes its Cfg directly rather than
        /// editing a copy.
        /// </summary>
        private AppSession Session;
        /// <summary>
        /// Stays false until SetCfg has filled the controls on load. This keeps the change events
        /// that SetCfg raises from running SetFilterPhoneInitial on half-filled controls.
        /// </summary>
        private bool SdhInit = false;

        private IContainer components = null;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmBrideRixSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;

            // Makes the tab pages use the form's background colour.
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes through immediately, so a format picked here, or set by Reset, is in
            // Session.Cfg even if OK is never clicked.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;

            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmZooplaCoUkSetting_Load(object sender, EventArgs e)
        {
            // Assigning control values here raises the change handlers, which write the same
            // values back into Session.Cfg; SetFilterPhoneInitial is still skipped because SdhInit
            // is false.
            SetCfg(Session.Cfg);
            SdhInit = true;

            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // A new AppSettings holds the defaults. Only the controls change here, apart from the
            // fields whose handlers write through at once.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            Session.Cfg.Username = Username.Text;
            // The password is stored encrypted with the same key that SetCfg uses to decrypt it.
            Session.Cfg.Password = Password.Text.EncryptRSA(Module1.SERT("0", 1356048463));
            // int.Parse throws FormatException on text that is not an integer. The fields assigned
            // above have then already been updated and the rest are left unchanged.
            Session.Cfg.IntervalListMin = int.Parse(IntervalListMin.Text);
            Session.Cfg.IntervalListMax = int.Parse(IntervalListMax.Text);
            Session.Cfg.IntervalNextPageMin = int.Parse(IntervalNextPageMin.Text);
            Session.Cfg.IntervalNextPageMax = int.Parse(IntervalNextPageMax.Text);
            Session.Cfg.IntervalDetailMin = int.Parse(IntervalDetailMin.Text);
            Session.Cfg.IntervalDetailMax = int.Parse(IntervalDetailMax.Text);
            Session.Cfg.FilterUrls = FilterUrls.Text;
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // The field is cleared first, so an empty stored password leaves it blank instead of
            // keeping the previous text.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;

            // FindStringExact returns -1 when the stored format is not in the list, which leaves
            // no item selected.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            if (!string.IsNullOrEmpty(cfg.Password))
            {
                Password.Text = cfg.Password.DecryptRSA(Module1.SERT("0", 1356048463));
            }

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;

            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();

            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            // Reads the current translation table each call, so calling again after a language
            // change updates every caption.
            var tr = BaseConfig<TranslationText>.Current;
            Text = tr.Options;
            TabOptions.Text = tr.Options;
            TabFilters.Text = tr.Filters;

            LblLogin.Text = tr.Login;
            LblUsername.Text = tr.Username;
            LblPassword.Text = tr.Password;

            LblOptions.Text = tr.Options;
            IsSaveOnlyHasPhone.Text = tr.IsSaveOnlyHasPhone;
            LblInterval.Text = tr.Interval;

            LblIntervalList.Text = tr.GetList;
            LblIntervalNextPage.Text = tr.NextPage;
            LblIntervalDetail.Text = tr.GetDetail;
            LblSecond1.Text = tr.Seconds;
            LblSecond2.Text = tr.Seconds;
            LblSecond3.Text = tr.Seconds;

            LblFilterUrls.Text = tr.FilterBlockedUrls;
            BtnReset.Text = tr.ResetDefault;
        }

        /// <summary>
        /// Builds the preview label from the prefix text and the selected phone format, and saves
        /// the cleaned prefix text into Session.Cfg.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            string info = Module1.SERT("❙❄❀❊✊✊", 1151149938);
            try
            {
                // Removes one fixed character from the prefix text before it is saved.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace(Module1.SERT("۫", 1391789772), "");

                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;

                if (!string.IsNullOrEmpty(PhoneFormat.Text)
                    && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // Takes the part of the format text between two fixed markers; it goes in
                    // front of every prefix.
                    string between = StringHelper.GetBetween(PhoneFormat.Text, Module1.SERT("㧬", 566180292), Module1.SERT("ᑵ", 1739658332));
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // For each separated prefix the result gets one entry: the extracted
                        // format part, then that prefix, then a fixed suffix. Two prefixes give
                        // two entries joined by a fixed separator.
                        string[] arr = FilterPhoneInitial.Text.Split(Module1.SERT("Ꮽ", 601691094), StringSplitOptions.None);
                        List<string> result = new List<string>();
                        foreach (string str in arr)
                        {
                            result.Add(between + str + Module1.SERT("ἎἎ", 871047030));
                        }
                        info = string.Join(Module1.SERT("\uDE80\uDE8C", 811982508), result);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; info keeps its initial value and the label is still
                // updated below.
                App.Debug(Module1.SERT("", 834245174) + ex.Message, Module1.SERT("岾岉岉岔岉", 2046450939));
            }

            // Runs on success and on failure: the label is always info followed by a fixed
            // separator and the translated PhoneInitial caption.
            FilterPhoneInitialInfo.Text = info + Module1.SERT("濩濧", 2062315463) + BaseConfig<TranslationText>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container only when disposing from code, then lets
            // the base form release the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
