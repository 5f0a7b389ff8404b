/*
 * Shows each camera from the given list as a tickable item, ticked at load when its moniker
 * appears in the comma-separated exclusion setting. OK copies the ticked cameras' monikers into
 * CamExclList and sets FormAccepted, while Cancel clears it. The form never writes the setting, so
 * the caller reads both fields after it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObveTix
{
    //choose the cameras that remote capture skips
    public partial class frmExclusions : Form
    {
        /// <summary>
        /// Stays false when the window is closed without either button.
        /// </summary>
        public bool FormAccepted = false;
        /// <summary>
        /// The monikers of the cameras chosen when OK was pressed.
        /// </summary>
        public List<string> CamExclList = new List<string>();
        private List<CameraSettingData> _camSettList;

        public frmExclusions(List<CameraSettingData> camSettList)
        {
            InitializeComponent();
            _camSettList = camSettList;
        }

        private void frmExclusions_Load(object sender, EventArgs e)
        {
            // cameras already excluded in the settings start chosen
            List<string> excluded = new List<string>(Properties.Settings.Default.CamMonikerExclusions.Split(','));
            foreach (CameraSettingData cam in _camSettList)
            {
                // A setting of "a,b" splits to ["a","b"], so only cameras with moniker a or b
                // start ticked.
                clbCameras.Items.Add(cam.CameraName, excluded.Contains(cam.Moniker));
            }
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            // Cleared so a repeated OK holds only the current ticks.
            CamExclList.Clear();
            foreach (int index in clbCameras.CheckedIndices)
            {
                // Checked indices line up with _camSettList only because Load added one item per
                // camera in list order.
                CamExclList.Add(_camSettList[index].Moniker);
            }
            FormAccepted = true;
            this.Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            FormAccepted = false;
            this.Close();
        }
    }
}
