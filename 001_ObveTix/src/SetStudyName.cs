/*
 * Dialog for entering a study name: Load shows any preset StudyNameText in the text box, OK stores
 * the typed text and sets FormAccepted, and Cancel closes without changing StudyNameText.
 */
using System;
using System.Windows.Forms;

namespace ObveTix
{
    //set study name form
    public partial class SetStudyName : Form
    {
        /// <summary>
        /// Stays false when the form is closed any way other than OK, so callers should check it
        /// before reading StudyNameText.
        /// </summary>
        public bool FormAccepted = false;
        public string StudyNameText = "";
        private void bOk_Click(object sender, EventArgs e)
        {
            FormAccepted = true;
            StudyNameText = tbStudyName.Text;
            this.Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            FormAccepted = false;
            this.Close();

        }

        public SetStudyName()
        {
            InitializeComponent();
        }

        private void SetStudyName_Load(object sender, EventArgs e)
        {
            tbStudyName.Text = StudyNameText;
        }
    }
}
