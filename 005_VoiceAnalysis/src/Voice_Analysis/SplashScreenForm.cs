/*
 * Borderless startup form that shows a status line and a block bouncing inside a panel. After a
 * short delay it either opens license activation or opens MainForm, and then closes itself. A 20
 * ms timer moves the block's position and invalidates the panel, and the panel's Paint handler
 * draws the block at that position. Callers set Status and IsLoading before the form loads; with
 * IsLoading set the form only displays and stays open.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Frameworks;
namespace Voice_Analysis;

public class SplashScreenForm : Form
{
    /// <summary>
    /// Read only once, in the Load handler.
    /// </summary>
    public bool IsLoading;

    private Timer timer;
    private int progressValue;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panel;
    private System.Windows.Forms.Label LabelStatus;
    
    /// <summary>
    /// Copied to the label only at Load, so changes made after that have no effect.
    /// </summary>
    public string Status = string.Empty;
    private int blockWidth = 40;
    private int stepSize = 4;
    private bool movingRight = true;
    public SplashScreenForm()
    {
        InitializeComponent();
        DoubleBuffered = true;
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        panel.Paint += Panel_Paint!;
        // 20 ms gives about 50 animation steps per second.
        timer = new Timer { Interval = 20 };
        timer.Tick += Timer_Tick!;
        timer.Start();
        this.Load += SplashScreenForm_Load!;
        this.Resize += SplashScreenForm_Resize!;
    }
    private void SplashScreenForm_Resize(object sender, EventArgs e)
    {
        // Both controls are centred horizontally. At the designed 440 px width, the panel lands at
        // 115 and the 300 px label at 70.
        panel.Left = (ClientSize.Width - panel.Width) / 2;
        LabelStatus.AutoSize = false;
        LabelStatus.Width = 300;
        LabelStatus.TextAlign = ContentAlignment.MiddleCenter;
        LabelStatus.Left = (ClientSize.Width - LabelStatus.Width) / 2;
    }

    private async void SplashScreenForm_Load(object sender, EventArgs e)
    {
        // Without a status from the caller the designer's text stays.
        if (Status != string.Empty)
            LabelStatus.Text = Status;

        // Should Not Chek licence in case of load
        if (IsLoading)
        {
            return;
        }

        try
        {
            // Awaiting returns control to the message loop, so the form can paint and animate
            // before the check runs.
            await Task.Delay(500);

            if (!LicenseProvider.Instance.IsActivated)
            {
                // In both branches the splash is hidden before the next window appears and closed
                // afterwards.
                Hide();
                LicenseProvider.Instance.ShowActivation();
                Close();
            }
            else
            {
                Hide();
                new MainForm().Show();
                Close();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            // The splash may already be hidden; closing it ends the program instead of leaving it
            // running with no window.
            Close();
        }
    }

   
    private void Timer_Tick(object sender, EventArgs e)
    {
        // With a 210 px panel and a 40 px block, the block reverses at 170 or beyond. Stepping by
        // 4 from 0, it reaches 172 before turning back, and the panel clips the overhang.
        if (progressValue >= panel.Width - blockWidth)
        {
            movingRight = false;
        }
        else if (progressValue <= 0)
        {
            movingRight = true;
        }

        if (movingRight)
        {
            progressValue += stepSize;
        }
        else
        {
            progressValue -= stepSize;
        }

        panel.Invalidate();
    }

    private void Panel_Paint(object sender, PaintEventArgs e)
    {
        // The whole background is repainted first, which erases the block's previous position.
        using (var back = new SolidBrush(panel.BackColor))
            e.Graphics.FillRectangle(back, new Rectangle(0, 0, panel.Width, panel.Height));
        using (var block = new SolidBrush(panel.ForeColor))
            e.Graphics.FillRectangle(block, new Rectangle(progressValue, 0, blockWidth, panel.Height));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The timer is not in components, so it is disposed here on its own.
        if (disposing)
            timer.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Voice_Analysis.SplashScreenForm));
        this.panel = new System.Windows.Forms.Panel();
        this.LabelStatus = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // panel
        // 
        this.panel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
        this.panel.Location = new System.Drawing.Point(117, 57);
        this.panel.Name = "panel";
        this.panel.Size = new System.Drawing.Size(210, 24);
        this.panel.TabIndex = 1;
        // 
        // LabelStatus
        // 
        this.LabelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
        this.LabelStatus.Location = new System.Drawing.Point(12, 23);
        this.LabelStatus.Name = "LabelStatus";
        this.LabelStatus.Size = new System.Drawing.Size(416, 20);
        this.LabelStatus.TabIndex = 2;
        this.LabelStatus.Text = "Checking Activation Status - Please wait";
        this.LabelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // SplashScreenForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(440, 100);
        this.Controls.Add(this.LabelStatus);
        this.Controls.Add(this.panel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.Name = "SplashScreenForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Quantum Sound Therapy - Loading";
        this.ResumeLayout(false);
	}
}
