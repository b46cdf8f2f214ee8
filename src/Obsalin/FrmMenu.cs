/*
 * Program.Main starts the application on a FrmMenu for the account given as the first argument, or
 * "default" when none is given. When the menu loads, it opens an AccountForm holding a reference
 * back to the menu and the account name, and that form reports its lead count back through
 * SetAccountText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public class FrmMenu : UIForm
    {
        private readonly string Account;
        private readonly UILabel LblAccount = new UILabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public FrmMenu(string account)
        {
            Account = account;
            Text = Application.ProductName;
            Size = new Size(300, 120);
            Controls.Add(LblAccount);
            Load += FrmMenu_Load;
        }

        private void FrmMenu_Load(object sender, EventArgs e)
        {
            // The menu passes itself so the account form can update the label as leads are saved.
            new AccountForm { FrmMenu = this, Account = Account }.Show();
        }

        /// <summary>
        /// Show the number of leads of an account.
        /// </summary>
        public void SetAccountText(string account, string text)
        {
            LblAccount.Text = $"{account}: {text}";
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmMenu(args.Length > 0 ? args[0] : "default"));
        }
    }
}
