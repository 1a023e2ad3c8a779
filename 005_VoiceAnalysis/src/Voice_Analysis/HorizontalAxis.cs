/*
 * Provides a user control sized 748 by 43 and scaled by font, whose code does no drawing or layout
 * beyond that.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Voice_Analysis
{
    public class HorizontalAxis : UserControl
    {
        private string unitString;
        private float origin, max;
        private int tickCount;

        public HorizontalAxis()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer component container when disposing. InitializeComponent never
        /// assigns it, so only the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HorizontalAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HorizontalAxis";
            this.Size = new System.Drawing.Size(748, 43);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
