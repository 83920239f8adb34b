/*
 * Shows a dialog that loads the saved license key into a text box, lets the user edit it and saves
 * it on OK. The constructor reads the stored key and remembers it. OnLoad may recentre the window
 * and swaps in different wording when a key is already set. The click handler writes only when the
 * text differs from the remembered value. A write failure keeps the dialog open with an error
 * message instead of closing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RF1LicenseKeyTool
{
    public class LicenseKeyTool : Form
    {
        private const string LicenseKeySuccessfullySet =
            "ライセンス・キーを設定しました。MetaTrader を起動している場合はいったん終了させてもう一度起動してください。\r\n" +
            "RF1が正式版として動作しない場合は、ライセンス・キーが誤っていないか、今一度ご確認願います。\r\n" +
            "\r\nYour license key has been successfully saved.\r\n" +
            "You need to restart your MetaTrader if it is running now.\r\n" +
            "If RF1 still runs in trial mode, double-check if the license key is correct.";
        
        private const string SettingLicenseKeyFailed =
            "ライセンス・キーを設定できませんでした。開発元にお問い合わせください。\r\n" +
            "\r\nFailed to save your license key. Please contact the support.";

        private IContainer components;
        private Label label1;
        private Label label2;
        private readonly bool installerMode;
        private readonly int centerX;
        private readonly int centerY;

        /// <summary>
        /// Snapshot taken at construction; comparing the text box against it decides whether OK
        /// writes anything.
        /// </summary>
        private string licenseKeyBeforeChange;
        private TextBox textBoxLicenseKey;
        private Button buttonSetLicenseKey;
        
        public LicenseKeyTool(bool installerMode, int centerX, int centerY)
        {
            InitializeComponent();

            licenseKeyBeforeChange = LicenseKeyReaderWriter.Read();
            textBoxLicenseKey.Text = licenseKeyBeforeChange;

            this.installerMode = installerMode;
            this.centerX = centerX;
            this.centerY = centerY;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Centring happens only in installer mode when both coordinates are set, with
            // Int32.MinValue marking an unset axis. For example, with a Width of 600 and a centerX
            // of 800, Left becomes 500.
            if (this.installerMode && (this.centerX != Int32.MinValue) && (this.centerY != Int32.MinValue))
            {
                this.Left = this.centerX - this.Width / 2;
                this.Top = this.centerY - this.Height / 2;
            }

            // Whitespace-only text counts as no key, so the default first-run instructions stay.
            if (!String.IsNullOrWhiteSpace(this.textBoxLicenseKey.Text))
            {
                this.label1.Text =
                    "ライセンス・キーは既に入力されています。このままでよろしければOKをクリックしてください。\n" +
                    "変更する場合は以下の入力欄に新しいライセンス・キーを入力してOKをクリックしてください。";
                this.label2.Text =
                    "The license key is already set. Just click OK if you continue using this license key. \n" +
                    "Enter a new license key if you want to change.";
            }

            base.OnLoad(e);
        }

        private void buttonSetLicenseKey_Click(object sender, EventArgs e)
        {
            try
            {
                var licenseKeyNew = this.textBoxLicenseKey.Text;
                // Unchanged text, including a box left empty for trial use, skips both the write
                // and the confirmation and just closes.
                if (licenseKeyNew != this.licenseKeyBeforeChange)
                {
                    LicenseKeyReaderWriter.Write(licenseKeyNew);

                    using (MyMessageBox msgBox = new MyMessageBox(this, LicenseKeySuccessfullySet, SystemIcons.Information))
                    {
                        msgBox.ShowDialog();
                    }
                }
                // Close is inside the try, so it is reached only after a successful write or when
                // nothing changed.
                Close();
            }
            catch
            {
                using (MyMessageBox msgBox = new MyMessageBox(this, SettingLicenseKeyFailed, SystemIcons.Exclamation))
                {
                    msgBox.ShowDialog();
                }
            }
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxLicenseKey = new System.Windows.Forms.TextBox();
            this.buttonSetLicenseKey = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 10F);
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(381, 36);
            this.label1.TabIndex = 0;
            this.label1.Text = "RF1のライセンス・キーを入力して OK をクリックしてください。\r\nRF1を試用される場合は、何も入力せずにOKをクリックしてください。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label2.Location = new System.Drawing.Point(11, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(332, 38);
            this.label2.TabIndex = 0;
            this.label2.Text = "Please enter your RF1 license key here and click OK.\r\nFor trial use, just click " +
    "OK leaving the following blank.";
            // 
            // textBoxLicenseKey
            // 
            this.textBoxLicenseKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLicenseKey.Font = new System.Drawing.Font("Consolas", 12F);
            this.textBoxLicenseKey.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxLicenseKey.Location = new System.Drawing.Point(16, 104);
            this.textBoxLicenseKey.Name = "textBoxLicenseKey";
            this.textBoxLicenseKey.Size = new System.Drawing.Size(541, 26);
            this.textBoxLicenseKey.TabIndex = 1;
            // 
            // buttonSetLicenseKey
            // 
            this.buttonSetLicenseKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetLicenseKey.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.buttonSetLicenseKey.Location = new System.Drawing.Point(396, 136);
            this.buttonSetLicenseKey.Name = "buttonSetLicenseKey";
            this.buttonSetLicenseKey.Size = new System.Drawing.Size(161, 38);
            this.buttonSetLicenseKey.TabIndex = 2;
            this.buttonSetLicenseKey.Text = "OK";
            this.buttonSetLicenseKey.UseVisualStyleBackColor = true;
            this.buttonSetLicenseKey.Click += new System.EventHandler(this.buttonSetLicenseKey_Click);
            // 
            // LicenseKeyTool
            // 
            this.AcceptButton = this.buttonSetLicenseKey;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 187);
            this.Controls.Add(this.buttonSetLicenseKey);
            this.Controls.Add(this.textBoxLicenseKey);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "LicenseKeyTool";
            this.ShowIcon = false;
            this.Text = "RF1 for MT4 License Key Tool";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
