/*
 * A slider that shows and sets the playback volume of wave-out device 0. Each repaint reads the
 * device level into the track bar. Any change of the track bar's value, by the user or by that
 * repaint, is written back to both channels through SetVolume.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Evolution.Synthesis;
using Evolution.Win32;
using DevExpress.XtraEditors;

namespace Voice_Analysis
{
    public class VolumeControl : XtraUserControl
    {
        private TrackBar trackBar1;
        private System.ComponentModel.Container components = null;

        public VolumeControl()
        {
            InitializeComponent();
            // Every Value change reaches the device, including changes made in OnPaint.
            trackBar1.ValueChanged += new EventHandler(UpdateVolume);            
        }

        private void UpdateVolume(object sender, EventArgs e)
        {
            SetVolume();
        }

        public void Init()
        {
        }

        uint GetVolume()
        {
            int intVol = 0;
            int result = MultiMediaInterface.waveOutGetVolume(0, ref intVol);
            byte[] vars = Conversion.ToBytes(intVol);
            // Keeps only the word built from bytes 2 and 3 of the packed value, so the slider
            // follows one channel. Byte 3 is the high byte, and the word is unsigned, 0 to 65535.
            return (ushort)Conversion.ToShort(vars[3], vars[2]);            
        }

        void SetVolume()
        {
            // Values above 32767 wrap to negative shorts but keep the same 16 bits; for example,
            // 40000 becomes -25536.
            int val = (short)trackBar1.Value;
            // The same level is given for both halves, so left and right end up equal.
            int setvol = Conversion.FromShorts((short)val, (short)val);
            int result = MultiMediaInterface.waveOutSetVolume(0, setvol);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // GetVolume returns 0 to 65535, which matches the track bar's Maximum, so Abs leaves
            // the value unchanged.
            trackBar1.Value = Math.Abs((int)GetVolume());
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBar1.LargeChange = 6500;
            this.trackBar1.Location = new System.Drawing.Point(0, 0);
            this.trackBar1.Maximum = 65535;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(435, 40);
            this.trackBar1.SmallChange = 3200;
            this.trackBar1.TabIndex = 0;
            this.trackBar1.TickFrequency = 32767;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // VolumeControl
            // 
            this.Controls.Add(this.trackBar1);
            this.Name = "VolumeControl";
            this.Size = new System.Drawing.Size(435, 40);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
