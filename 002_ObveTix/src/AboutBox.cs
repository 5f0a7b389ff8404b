using System;
using System.Windows.Forms;

namespace ObveTix
{
    //about box: the program's name and version
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            labProduct.Text = Application.ProductName;
            labVersion.Text = "Version " + Application.ProductVersion;
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
