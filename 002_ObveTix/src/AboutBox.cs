/*
 * Fills the product and version labels from the running assembly when the dialog is built, and OK
 * closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ObveTix
{
    //about box: the program's name and version
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            Assembly program = typeof(AboutBox).Assembly;
            labProduct.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(program, typeof(AssemblyProductAttribute))).Product;
            labVersion.Text = "Version " + program.GetName().Version.ToString(3);
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
