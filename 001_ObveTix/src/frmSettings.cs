/*
 * Settings dialog that lists DirectShow video input devices and their supported frame sizes,
 * preselecting the device and size the ScopeViewController currently holds. Load fills the device
 * list and a parallel _camSettList of names and monikers. Selecting a device creates a
 * VideoCaptureDevice and refills the resolution list. OK copies the chosen name and size into
 * public fields and sets FormAccepted for reading after the dialog closes. Advanced opens an
 * exclusions dialog and stores the chosen monikers in application settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

namespace ObveTix
{
    public partial class frmSettings : Form
    {
        private FilterInfoCollection videoDevices;
        public VideoCaptureDevice videoDevice;
        private VideoCapabilities[] videoCapabilities;
        private VideoCapabilities[] snapshotCapabilities;
        /// <summary>
        /// One entry per enumerated device, in the same order as the device list box.
        /// </summary>
        public List<CameraSettingData> _camSettList = new List<CameraSettingData>();
        /// <summary>
        /// Only OK sets this true; Cancel or closing the window leaves it false.
        /// </summary>
        public bool FormAccepted = false;
        public bool RemCaptExclusionsSet = false;
        public string SelectedVideoDeviceName;
        public int SelectedFrameHeight = 0;
        public int SelectedFrameWidth = 0;
        /// <summary>
        /// Only the first resolution fill tries to reselect the controller's saved size; later
        /// device changes start at the first entry.
        /// </summary>
        private Boolean _intitalStartup = true;
        private ScopeViewController _scopeViewController;

        public frmSettings(ScopeViewController ScopeViewControllerObject)
        {
            InitializeComponent();
            _scopeViewController = ScopeViewControllerObject;
        }

        private void frmSettings_Load(object sender, EventArgs e)
        {
            // enumerate video devices
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            int foundIndex = 0;
            Boolean foundMatch = false;

            if (videoDevices.Count != 0)
            {
                // add all devices to list
                for(int i = 0; i < videoDevices.Count; i++)
                {
                    CameraSettingData camSettingData = default(CameraSettingData);
                    camSettingData.CameraName = videoDevices[i].Name;
                    camSettingData.Moniker = videoDevices[i].MonikerString;
                    _camSettList.Add(camSettingData);

                    lbVideoDeviecs.Items.Add(videoDevices[i].Name);
                    
                    // If several devices share the saved name, the last one wins.
                    if(videoDevices[i].Name == _scopeViewController.VideoDeviceName)
                    {
                       foundIndex = i;
                       foundMatch = true;
                    }
                }

                lbResolution.Enabled = true;
            }
            else
            {
                // The placeholder keeps index 0 valid for the selection below; the change handler
                // then sees zero devices and does nothing.
                lbVideoDeviecs.Items.Add("No video devices found");
            }

            if(foundMatch)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which creates the device and
                // fills the resolutions.
                lbVideoDeviecs.SelectedIndex = foundIndex;
            }
            else
            {
                lbVideoDeviecs.SelectedIndex = 0;
            }
        }

        private void lbVideoDeviecs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (videoDevices.Count != 0)
            {
                // create video device
                videoDevice = new VideoCaptureDevice(videoDevices[lbVideoDeviecs.SelectedIndex].MonikerString);
                EnumeratedSupportedFrameSizes(videoDevice);
            }
        }

        // Enumeration of supported frame sizes
        private void EnumeratedSupportedFrameSizes(VideoCaptureDevice videoDevice)
        {
            // Cleared so that switching devices does not pile up the old entries.
            lbResolution.Items.Clear();

            videoCapabilities = videoDevice.VideoCapabilities;
            snapshotCapabilities = videoDevice.SnapshotCapabilities;
            
            int foundIndex = 0;
            Boolean foundMatch = false;

            // List index i matches videoCapabilities[i], which bOk_Click relies on.
            for (int i = 0; i < videoCapabilities.Length; i++)
            {
                lbResolution.Items.Add(string.Format("{0} x {1}",
                    videoCapabilities[i].FrameSize.Width, videoCapabilities[i].FrameSize.Height));

                // Both dimensions must match: a saved 1280 by 720 selects only the "1280 x 720"
                // entry, and the last such entry wins.
                if(videoCapabilities[i].FrameSize.Height == _scopeViewController.VideoDeviceHeight)
                {
                   if(videoCapabilities[i].FrameSize.Width == _scopeViewController.VideoDeviceWidth)
                  {
                      foundIndex = i;
                      foundMatch = true;
                  }
                }
            }

            if (videoCapabilities.Length == 0)
            {
                // The placeholder is at index 0, so selecting index 0 stays valid while OK stays
                // disabled.
                lbResolution.Items.Add("Not supported");
            }

            if(_intitalStartup)
            {
                _intitalStartup = false;

                if(foundMatch)
               {
                    lbResolution.SelectedIndex = foundIndex;
                }
                else
                {
                    lbResolution.SelectedIndex = 0;
                }
            }
            else
            {
                lbResolution.SelectedIndex = 0;
            }

            // OK becomes usable only once a device has listed resolutions, not for "Not supported".
            bOk.Enabled = videoCapabilities.Length != 0;
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            // Device list indexes line up with videoDevices because the items were added in the
            // same order.
            SelectedVideoDeviceName = videoDevices[lbVideoDeviecs.SelectedIndex].Name;
            videoDevice.VideoResolution = videoCapabilities[lbResolution.SelectedIndex];
            SelectedFrameHeight = videoDevice.VideoResolution.FrameSize.Height;
            SelectedFrameWidth = videoDevice.VideoResolution.FrameSize.Width;
            FormAccepted = true;
            this.Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
             FormAccepted = false;
             this.Close();
        }

        private void bAdvanced_Click(object sender, EventArgs e)
        {
            // The exclusions dialog receives every enumerated device.
            frmExclusions frmExclObject = new frmExclusions(_camSettList);
            frmExclObject.ShowDialog();

            if (frmExclObject.FormAccepted)
            {
                // Set before saving, so it stays true even if the save below fails.
                RemCaptExclusionsSet = true;

                try
                {
                    // Each moniker is followed by a comma: monikers A and B give "A,B,", and no
                    // exclusions give an empty string.
                    String excludeMonikers = "";

                    foreach (String excludeCam in frmExclObject.CamExclList)
                    {
                        excludeMonikers = excludeMonikers + excludeCam + ",";
                    }

                    ObveTix.Properties.Settings.Default.CamMonikerExclusions = excludeMonikers;
                    ObveTix.Properties.Settings.Default.Save();
                }
                catch
                {
                    // Any exception from building or saving the setting ends up here.
                    MessageBox.Show("Could not save remote capture exclusion settings");
                }
            }
        }
    }
}
