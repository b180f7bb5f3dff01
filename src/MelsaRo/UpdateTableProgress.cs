/*
 * Shows a progress form that, once displayed, moves itself up, runs the table update held in
 * TableUpdater, and then closes. TableUpdater must be assigned before the form is shown. Cancelled
 * is set only by the Cancel button and is read after the update returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace MelsaRo
{
    public class UpdateTableProgress : Form
    {
        internal UpdateTable.UpdateTable TableUpdater;
        internal bool Cancelled;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        internal System.Windows.Forms.Label taskLabel;
        internal System.Windows.Forms.ProgressBar TaskProgress;
        public UpdateTableProgress()
        {

            InitializeComponent();


        }
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            this.Cancelled = true;
        }
        private void UpdateTableProgress_Shown(object sender, System.EventArgs e)
        {
            Rectangle bounds = base.Bounds;
            // Moves the window up by twice its height; for example, Y=300 with height 120 becomes
            // Y=60.
            base.SetDesktopLocation(base.Bounds.X, base.Bounds.Y - 2 * (bounds.Bottom - bounds.Top));
            this.TaskProgress.Value = 3;
            this.taskLabel.Text = StringDecoder.DecodeBase64Text("TABvAGEAZABpAG4AZwAgAHMAeQBtAGIAbwBsAHMA");
            this.Refresh();
            // Runs synchronously in the Shown handler, so the form closes only after this returns.
            this.TableUpdater.UpdateSelectedTable();
            if (!this.Cancelled)
            {
                this.TaskProgress.Value = 100;
            }
            base.Close();

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.taskLabel = new System.Windows.Forms.Label();
            this.TaskProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Location = new Point(348, 28);
            this.cancelButton.Name = StringDecoder.DecodeBase64Text("YgB1AHQAdABvAG4AMQA=");
            this.cancelButton.Size = new Size(88, 28);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = StringDecoder.DecodeBase64Text("");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(CancelButton_Click);
            this.taskLabel.AutoSize = true;
            this.taskLabel.Location = new Point(4, 9);
            this.taskLabel.Name = StringDecoder.DecodeBase64Text("");
            this.taskLabel.Size = new Size(43, 16);
            this.taskLabel.TabIndex = 6;
            this.taskLabel.Text = StringDecoder.DecodeBase64Text("VABhAHMAawA6AA==");
            this.TaskProgress.Location = new Point(7, 35);
            this.TaskProgress.Name = StringDecoder.DecodeBase64Text("cAByAG8AZwByAGUAcwBzAEIAYQByAF8AdABhAHMAawA=");
            this.TaskProgress.Size = new Size(315, 21);
            this.TaskProgress.TabIndex = 4;
            base.AutoScaleDimensions = new SizeF(7f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(446, 80);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.taskLabel);
            base.Controls.Add(this.TaskProgress);
            base.Name = StringDecoder.DecodeBase64Text("VQBwAGQAYQB0AGUAVABhAGIAbABlAFAAcgBvAGcAcgBlAHMAcwA=");
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringDecoder.DecodeBase64Text("VQBwAGQAYQB0AGUAVABhAGIAbABlAFAAcgBvAGcAcgBlAHMAcwA=");
            base.Shown += new System.EventHandler(UpdateTableProgress_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
