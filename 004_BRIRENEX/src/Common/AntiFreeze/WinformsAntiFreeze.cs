/*
 * Shows a borderless, topmost waiting window while cloud work runs and disables every other open
 * form until the work ends. BeginWork shows the window only when no work is already under way,
 * then calls BeginUpdate. EndWork calls EndUpdate and, once Updating is false, puts each form's
 * Enabled value back and disposes the window. WorkingProgress sizes the panel's bar to the share
 * of content transferred.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Common.AntiFreeze
{
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(WinFormsAntiFreeze))]
    public class WinFormsAntiFreeze : AntiFreezeBase
    {
        private bool transparentPanel;
        private Color panelColor = Color.Black;
        private double panelOpacity = 0.7;
        /// <summary>
        /// Each entry records a form and its Enabled value from before it was disabled, so
        /// RestoreForms leaves forms that were already disabled still disabled.
        /// </summary>
        private List<FormState> disabledForms = new List<FormState>();

        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; }
        }

        public double PanelOpacity
        {
            get { return panelOpacity; }
            set { panelOpacity = value; }
        }

        private Form WaitingForm { get; set; }

        private DefaultWaiting WaitingPanel { get; set; }

        private List<FormState> DisabledForms
        {
            get { return disabledForms; }
            set { disabledForms = value; }
        }

        public bool TransparentPanel
        {
            get { return transparentPanel; }
            set { transparentPanel = value; }
        }

        public override void DoEvents()
        {
            Application.DoEvents();
        }

        private void DisableForms()
        {
            // The waiting window is skipped so it stays usable; it is already open at this point
            // because DisableForms runs after Show.
            foreach (Form item in Application.OpenForms)
            {
                if (item != WaitingForm)
                {
                    var state = new FormState();
                    state.Enabled = item.Enabled;
                    state.Form = item;
                    DisabledForms.Add(state);
                    item.Enabled = false;
                }
            }
        }

        private void RestoreForms()
        {
            foreach (var item in DisabledForms)
            {
                item.Form.Enabled = item.Enabled;
            }
            // Cleared so the next busy period starts with a fresh record.
            DisabledForms.Clear();
        }

        private void ShowWaitingForm(CloudBase parent)
        {
            // Read before the waiting window is shown, since that window would otherwise become
            // the active form.
            Form activeForm = Form.ActiveForm;
            WaitingForm = WaitingForm ?? new Form();
            WaitingPanel = WaitingPanel ?? new DefaultWaiting();
            WaitingPanel.Parent = WaitingForm;
            WaitingPanel.Left = 0;
            WaitingPanel.Top = 0;
            WaitingForm.TopMost = true;
            WaitingForm.Width = 473;
            WaitingForm.Height = 43;
            WaitingForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WaitingForm.FormBorderStyle = FormBorderStyle.None;
            WaitingPanel.label.Text = parent.DisplayText;
            WaitingForm.StartPosition = FormStartPosition.Manual;
            WaitingPanel.label.BackColor = PanelColor;
            // With TransparentPanel, the panel's magenta background matches the form's
            // TransparencyKey, so only the image and label stay visible.
            if (TransparentPanel)
            {
                WaitingForm.AllowTransparency = true;
                WaitingForm.TransparencyKey = Color.Magenta;
                WaitingPanel.BackColor = Color.Magenta;
            }
            else
            {
                WaitingPanel.BackColor = PanelColor;
                WaitingForm.BackColor = PanelColor;
            }
            WaitingForm.Opacity = PanelOpacity;
            if (activeForm != null && activeForm != WaitingForm)
            {
                // Centers the 473 by 43 window over the active form's client area; for example, a
                // form at Left 100 with client width 873 gives 100 + 200 = 300.
                WaitingForm.Left = activeForm.Left + (activeForm.ClientSize.Width - 473)/2;
                WaitingForm.Top = activeForm.Top + (activeForm.ClientSize.Height - 43)/2;
            }
            else
            {
                WaitingForm.StartPosition = FormStartPosition.CenterScreen;
            }
            WaitingForm.Show();
            DisableForms();
        }

        public override void BeginWork(CloudBase parent)
        {
            if (ShowWaitingPanel && !Updating)
            {
                ShowWaitingForm(parent);
            }
            BeginUpdate();
        }

        public override void EndWork(CloudBase parent)
        {
            EndUpdate();
            // WaitingForm is null when BeginWork did not show the window, and in that case the
            // forms are not restored.
            if (WaitingForm != null && !Updating)
            {
                RestoreForms();
                WaitingPanel.Dispose();
                WaitingForm.Dispose();
                WaitingForm = null;
                WaitingPanel = null;
            }
        }

        public override void WorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount,
                                             long contentlength)
        {
            if (WaitingPanel != null)
            {
                if (contentlength > 0)
                {
                    // Invoke runs the change on the thread that owns the panel. The bar reaches
                    // 453 pixels at completion; for example, 500 of 2000 bytes gives
                    // 453.0/2000*500 = 113.
                    WaitingPanel.Invoke(new MethodInvoker(() =>
                                                                  {
                                                                      WaitingPanel.panel.Visible = true;
                                                                      WaitingPanel.panel.Width =
                                                                          (int)(453.0/contentlength*workcount);
                                                                  })
                        );
                }
                else
                {
                    // A content length of zero or less hides the bar.
                    WaitingPanel.Invoke(new MethodInvoker(() => { WaitingPanel.panel.Visible = false; })
                        );
                }
            }
        }
    }
}
