using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    /// <summary>
    /// A form opened from the menu for one account, with the way back to the menu.
    /// </summary>
    public class FrmWithCallBack : UIForm
    {
        public Form FrmMenu { get; set; }

        public string Account { get; set; }
    }
}
