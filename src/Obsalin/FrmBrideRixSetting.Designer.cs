using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmBrideRixSetting
    {
        private void InitializeComponent()
        {
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage();
            TabFilters = new TabPage();

            LblLogin = new UILabel { Location = new Point(10, 10), AutoSize = true };
            LblUsername = new UILabel { Location = new Point(20, 40), AutoSize = true };
            Username = new UITextBox { Location = new Point(170, 37), Width = 220 };
            LblPassword = new UILabel { Location = new Point(20, 70), AutoSize = true };
            Password = new UITextBox { Location = new Point(170, 67), Width = 220, UseSystemPasswordChar = true };

            LblOptions = new UILabel { Location = new Point(10, 105), AutoSize = true };
            IsSaveOnlyHasPhone = new UICheckBox { Location = new Point(20, 130), AutoSize = true };
            LblPhoneFormat = new UILabel { Location = new Point(20, 163), AutoSize = true, Text = "Phone format" };
            PhoneFormat = new UIComboBox { Location = new Point(170, 160), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            PhoneFormat.Items.AddRange(new object[] { "+1", "+33", "+44", "+49", "+62" });
            LblFilterPhoneInitial = new UILabel { Location = new Point(20, 193), AutoSize = true, Text = "Phone initial digits" };
            FilterPhoneInitial = new UITextBox { Location = new Point(170, 190), Width = 220 };
            FilterPhoneInitialInfo = new UILabel { Location = new Point(170, 215), AutoSize = true };

            LblInterval = new UILabel { Location = new Point(10, 250), AutoSize = true };
            LblIntervalList = new UILabel { Location = new Point(20, 280), AutoSize = true };
            IntervalListMin = new UITextBox { Location = new Point(170, 277), Width = 50 };
            uiLabel11 = new UILabel { Location = new Point(225, 280), AutoSize = true, Text = "-" };
            IntervalListMax = new UITextBox { Location = new Point(240, 277), Width = 50 };
            LblSecond1 = new UILabel { Location = new Point(300, 280), AutoSize = true };
            LblIntervalNextPage = new UILabel { Location = new Point(20, 310), AutoSize = true };
            IntervalNextPageMin = new UITextBox { Location = new Point(170, 307), Width = 50 };
            uiLabel7 = new UILabel { Location = new Point(225, 310), AutoSize = true, Text = "-" };
            IntervalNextPageMax = new UITextBox { Location = new Point(240, 307), Width = 50 };
            LblSecond2 = new UILabel { Location = new Point(300, 310), AutoSize = true };
            LblIntervalDetail = new UILabel { Location = new Point(20, 340), AutoSize = true };
            IntervalDetailMin = new UITextBox { Location = new Point(170, 337), Width = 50 };
            uiLabel1 = new UILabel { Location = new Point(225, 340), AutoSize = true, Text = "-" };
            IntervalDetailMax = new UITextBox { Location = new Point(240, 337), Width = 50 };
            LblSecond3 = new UILabel { Location = new Point(300, 340), AutoSize = true };
            BtnReset = new UISymbolButton { Location = new Point(20, 380), AutoSize = true };

            LblFilterUrls = new UILabel { Location = new Point(10, 10), AutoSize = true };
            FilterUrls = new UITextBox { Location = new Point(10, 35), Size = new Size(440, 360), Multiline = true, ScrollBars = ScrollBars.Vertical };

            SuspendLayout();
            TabOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblOptions, IsSaveOnlyHasPhone,
                LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, FilterPhoneInitialInfo, LblInterval,
                LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1,
                LblIntervalNextPage, IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2,
                LblIntervalDetail, IntervalDetailMin, uiLabel1, IntervalDetailMax, LblSecond3, BtnReset });
            TabFilters.Controls.AddRange(new Control[] { LblFilterUrls, FilterUrls });
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });

            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
            btnOK.Click += BtnOK_Click;

            ClientSize = new Size(480, 490);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(Tab1);
            Tab1.BringToFront();
            Load += FrmZooplaCoUkSetting_Load;
            ResumeLayout(false);
        }
    }
}
