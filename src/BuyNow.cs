/*
 * A fixed information dialog: InitializeComponent builds a heading, an icon, a text panel on the
 * trial limit and an OK button, and each activation passes the form to Start.RSetup, which may
 * replace the caption.
 */
using System;
using System.Windows.Forms;

namespace GALHider
{
    /// <summary>
    /// The purchase dialog that ConfirmNames opens after a trial run. It only tells what the full
    /// version offers: it takes no key and changes nothing.
    /// </summary>
    public class BuyNow : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        /// <summary>
        /// Its DialogResult is OK and it is the form's AcceptButton, so the button or Enter closes
        /// the dialog when it was opened with ShowDialog, with no Click handler.
        /// </summary>
        private PinkieControls.ButtonXP m_OKButton;
        private GroupBox groupBox1;
        private Label m_VerifyText;
        private System.Windows.Forms.PictureBox pictureBox1;

        public BuyNow()
        {
            InitializeComponent();
        }
        private void BuyNow_Activated(object sender, EventArgs e)
        {
            // Activated fires after InitializeComponent has set the caption, so the trial caption
            // replaces the designer's text rather than being overwritten by it.
            Start.RSetup(this);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_OKButton = new PinkieControls.ButtonXP();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_VerifyText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(49, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Purchase the Full Version";
            // 
            // m_OKButton
            // 
            this.m_OKButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.m_OKButton.DefaultScheme = true;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Hint = "";
            this.m_OKButton.Location = new System.Drawing.Point(426, 304);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.Scheme = PinkieControls.ButtonXP.Schemes.Silver;
            this.m_OKButton.Size = new System.Drawing.Size(72, 24);
            this.m_OKButton.TabIndex = 3;
            this.m_OKButton.Text = "&OK";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_VerifyText);
            this.groupBox1.Location = new System.Drawing.Point(12, 49);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(486, 249);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // m_VerifyText
            // 
            this.m_VerifyText.Location = new System.Drawing.Point(36, 16);
            this.m_VerifyText.Name = "m_VerifyText";
            this.m_VerifyText.Size = new System.Drawing.Size(443, 48);
            this.m_VerifyText.TabIndex = 0;
            this.m_VerifyText.Text = "GALHider Trial Version allows you to show or hide up to 10 users in the Exchange G" +
                "lobal Address List.\nThe full version removes the 10-user limitation.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GALHider.Properties.Resources.gear_yellow;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // BuyNow
            // 
            this.AcceptButton = this.m_OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 341);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Text = "GALHider v1.0";
            this.Activated += new System.EventHandler(this.BuyNow_Activated);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
