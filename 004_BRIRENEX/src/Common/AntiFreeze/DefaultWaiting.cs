/*
 * Lays out the waiting overlay: a progress image, a white label for the status text and a hidden
 * blue bar. The label and bar are public so WinFormsAntiFreeze can set the text and size the bar
 * to transfer progress.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRENEX.Common.AntiFreeze
{
    [DesignTimeVisible(false)]
    public class DefaultWaiting : UserControl
    {
        private IContainer components;
        private PictureBox pictureBox1;
        public Panel panel;
        public Label label;

        public DefaultWaiting()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pictureBox1 = new PictureBox();
            panel = new Panel();
            label = new Label();
            ((ISupportInitialize) (pictureBox1)).BeginInit();
            SuspendLayout();
            pictureBox1.Image = global::BRIRENEX.Cloud.Winforms.Properties.Resources.WindowsPhoneProgressbar;
            pictureBox1.Location = new System.Drawing.Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(470, 40);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            pictureBox1.UseWaitCursor = true;
            panel.BackColor = System.Drawing.Color.DodgerBlue;
            panel.Location = new System.Drawing.Point(12, 12);
            panel.Name = "panel";
            panel.Size = new System.Drawing.Size(117, 6);
            panel.TabIndex = 1;
            panel.Visible = false;
            label.AutoEllipsis = true;
            label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                 System.Drawing.GraphicsUnit.Point,
                                                 ((byte) (0)));
            label.ForeColor = System.Drawing.Color.White;
            label.Location = new System.Drawing.Point(12, 26);
            label.Name = "label";
            label.Size = new System.Drawing.Size(453, 14);
            label.TabIndex = 2;
            label.Text = "3123123";
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(label);
            Controls.Add(panel);
            Controls.Add(pictureBox1);
            Name = "DefaultWaiting";
            Size = new System.Drawing.Size(473, 43);
            ((ISupportInitialize) (pictureBox1)).EndInit();
            ResumeLayout(false);
        }
    }
}
