/*
 * Builds a fixed dialog with an icon, an auto-sized message label and an OK button, then fills it
 * from the owner form and resizes it to fit the message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RF1LicenseKeyTool
{
    /// <summary>
    /// A message box owned by the given form and centred on it: the given icon, the whole given
    /// text and one OK button.
    /// </summary>
    public class MyMessageBox : Form
    {
        private IContainer components;
        private PictureBox pictureBoxIcon;
        private Label labelMessage;
        private Button buttonOK;

        public MyMessageBox(Form owner, string text, Icon icon)
        {
            InitializeComponent();

            this.Owner = owner;
            // The title is copied from the owner, so owner must not be null.
            this.Text = owner.Text;
            this.pictureBoxIcon.Image = icon.ToBitmap();
            // Because the label is auto-sized, setting its text sets Right and Bottom. For
            // example, a 200-pixel-wide label at x 56 gives a width of max(256, 120) + 12 = 268. A
            // label 20 pixels high at y 12 gives a height of 32 + 12 + 38 + 12 = 94.
            this.labelMessage.Text = text;

            // The label has grown to its text; the box grows around it, and OK, anchored to the
            // bottom right, stays below it.
            this.ClientSize = new Size(
                Math.Max(this.labelMessage.Right, this.buttonOK.Width) + 12,
                this.labelMessage.Bottom + 12 + this.buttonOK.Height + 12);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.TabIndex = 0;
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Font = new System.Drawing.Font("Meiryo UI", 10F);
            this.labelMessage.Location = new System.Drawing.Point(56, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(0, 20);
            this.labelMessage.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.buttonOK.Location = new System.Drawing.Point(128, 58);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 38);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // MyMessageBox
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 108);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.pictureBoxIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MyMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
