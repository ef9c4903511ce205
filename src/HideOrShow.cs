/*
 * The first page: Continue records the radio choice in the static bHide, then opens its single
 * ChooseOptions form with this page's position and itself as the page to return to. This page is
 * hidden rather than closed, so Back on ChooseOptions can show it again with the choice intact.
 */
using System;
using System.Windows.Forms;

namespace GALHider
{
    /// <summary>
    /// The first page: chooses whether the users picked next are hidden from or shown in the
    /// Global Address List.
    /// </summary>
    public class HideOrShow : Form
    {
        /// <summary>
        /// Read by ConfirmNames: true hides the chosen users, false shows them.
        /// </summary>
        public static bool bHide = true;
        /// <summary>
        /// There is one ChooseOptions form per HideOrShow, reused on every Continue.
        /// </summary>
        public ChooseOptions ChooseOptionsDlg = new ChooseOptions();
        private System.ComponentModel.IContainer components;
        private Label label1;
        private PinkieControls.ButtonXP m_ContinueButton;
        private GroupBox groupBox1;
        private RadioButton m_HideRadio;
        private RadioButton m_ShowRadio;
        private System.Windows.Forms.PictureBox pictureBox1;

        public HideOrShow()
        {
            InitializeComponent();
        }
        private void m_ContinueButton_Click(object sender, EventArgs e)
        {
            // Only the Hide radio is read. Both radios sit in groupBox1, so exactly one is checked
            // and false means Show. The value is taken again on each Continue, so going Back and
            // switching the radio takes effect.
            bHide = m_HideRadio.Checked;
            ChooseOptionsDlg.m_PreviousForm = this;
            ChooseOptionsDlg.DesktopLocation = this.DesktopLocation;
            ChooseOptionsDlg.Show();
            // Hide keeps the form alive, and closing the application later depends on
            // ChooseOptions' FormClosing closing this form.
            this.Hide();
        }
        private void HideOrShow_Activated(object sender, EventArgs e)
        {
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
            this.m_ContinueButton = new PinkieControls.ButtonXP();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_HideRadio = new System.Windows.Forms.RadioButton();
            this.m_ShowRadio = new System.Windows.Forms.RadioButton();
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
            this.label1.Size = new System.Drawing.Size(300, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Hide or Show Users in the Address List";
            // 
            // m_ContinueButton
            // 
            this.m_ContinueButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.m_ContinueButton.DefaultScheme = true;
            this.m_ContinueButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_ContinueButton.Hint = "";
            this.m_ContinueButton.Location = new System.Drawing.Point(426, 304);
            this.m_ContinueButton.Name = "m_ContinueButton";
            this.m_ContinueButton.Scheme = PinkieControls.ButtonXP.Schemes.Silver;
            this.m_ContinueButton.Size = new System.Drawing.Size(72, 24);
            this.m_ContinueButton.TabIndex = 3;
            this.m_ContinueButton.Text = "&Continue";
            this.m_ContinueButton.Click += new System.EventHandler(this.m_ContinueButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_HideRadio);
            this.groupBox1.Controls.Add(this.m_ShowRadio);
            this.groupBox1.Location = new System.Drawing.Point(12, 49);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(486, 249);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // m_HideRadio
            // 
            this.m_HideRadio.Checked = true;
            this.m_HideRadio.Location = new System.Drawing.Point(40, 40);
            this.m_HideRadio.Name = "m_HideRadio";
            this.m_HideRadio.Size = new System.Drawing.Size(439, 24);
            this.m_HideRadio.TabIndex = 0;
            this.m_HideRadio.TabStop = true;
            this.m_HideRadio.Text = "Hide users from the Exchange Global Address List";
            // 
            // m_ShowRadio
            // 
            this.m_ShowRadio.Location = new System.Drawing.Point(40, 72);
            this.m_ShowRadio.Name = "m_ShowRadio";
            this.m_ShowRadio.Size = new System.Drawing.Size(439, 24);
            this.m_ShowRadio.TabIndex = 1;
            this.m_ShowRadio.Text = "Show users in the Exchange Global Address List";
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
            // HideOrShow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 341);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_ContinueButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Text = "GALHider v1.0";
            this.Activated += new System.EventHandler(this.HideOrShow_Activated);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
