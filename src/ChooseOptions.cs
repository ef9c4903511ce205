/*
 * When the form first loads, reads every object of class user from the default directory root into
 * a tick-box list, with each row carrying its DirectoryEntry in Tag. Continue copies the ticked
 * entries into a shared static list and hands over to the one ConfirmNames form, which takes this
 * page's screen position and points back here. Back hands control to m_PreviousForm the same way.
 * The caller must set m_PreviousForm before the user can press Back or close the page, because
 * both use it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.DirectoryServices;

namespace GALHider
{
    /// <summary>
    /// Lists the directory's users with a tick box each. On Continue the ticked entries go to
    /// ConfirmNames through DirectoryEntryList.
    /// </summary>
    public class ChooseOptions : Form
    {
        /// <summary>
        /// HideOrShow assigns this before showing the page, and Back and FormClosing both
        /// dereference it.
        /// </summary>
        public Form m_PreviousForm;
        /// <summary>
        /// There is one ConfirmNames form per ChooseOptions, reused on every Continue.
        /// </summary>
        public ConfirmNames ConfirmNamesDlg = new ConfirmNames();
        /// <summary>
        /// Static so that ConfirmNames can read it. It holds the ticked DirectoryEntry items in
        /// list order.
        /// </summary>
        public static ArrayList DirectoryEntryList = new ArrayList();
        private System.ComponentModel.IContainer components;
        private Label label1;
        private PinkieControls.ButtonXP m_ContinueButton;
        private PinkieControls.ButtonXP m_BackButton;
        private GroupBox groupBox1;
        private Label m_VerifyText;
        private ListView m_Names;
        private ColumnHeader Name;
        private ColumnHeader Login;
        private System.Windows.Forms.PictureBox pictureBox1;

        public ChooseOptions()
        {
            InitializeComponent();
        }
        private void m_BackButton_Click(object sender, EventArgs e)
        {
            m_PreviousForm.DesktopLocation = this.DesktopLocation;
            m_PreviousForm.Show();
            this.Hide();
        }
        private void m_ContinueButton_Click(object sender, EventArgs e)
        {
            // With nothing ticked it stops after the prompt, and DirectoryEntryList keeps whatever
            // the previous Continue left in it.
            if (m_Names.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please tick at least one user.", "GALHider", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The list is static and ConfirmNamesDlg is reused, so without this Clear a second
            // Continue would add to the first batch. CheckedItems is walked in list order, so
            // ticking row 2 and then row 0 yields [row 0 entry, row 2 entry].
            DirectoryEntryList.Clear();
            foreach (ListViewItem i in m_Names.CheckedItems)
            {
                DirectoryEntryList.Add(i.Tag);
            }
            ConfirmNamesDlg.m_PreviousForm = this;
            // Copying the position makes the next page appear in the same place, which works
            // because StartPosition is Manual.
            ConfirmNamesDlg.DesktopLocation = this.DesktopLocation;
            ConfirmNamesDlg.Show();
            this.Hide();
        }
        private void ChooseOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing this page also closes the page before it, so the whole chain ends instead of
            // leaving a hidden first page running.
            m_PreviousForm.Close();
        }
        private void ChooseOptions_Activated(object sender, EventArgs e)
        {
            Start.RSetup(this);
        }
        /// <summary>
        /// Load fires once, before the form is first shown, so the directory is read once.
        /// </summary>
        private void ChooseOptions_Load(object sender, EventArgs e)
        {
            try
            {
                // A DirectoryEntry built with no path binds to the default directory root. The
                // filter matches every object whose objectClass includes user.
                DirectorySearcher ds = new DirectorySearcher(new DirectoryEntry(), "(objectClass=user)");
                foreach (SearchResult sr in ds.FindAll())
                {
                    DirectoryEntry de = sr.GetDirectoryEntry();
                    string[] LVS = new string[2];
                    LVS[0] = de.Properties["name"].Value.ToString();
                    // samAccountName can be absent, and then the Login cell is empty. For example,
                    // a Conference Room entry shows as ["Conference Room", ""].
                    if (de.Properties["samAccountName"].Value != null)
                    {
                        LVS[1] = de.Properties["samAccountName"].Value.ToString();
                    }
                    else
                    {
                        LVS[1] = "";
                    }
                    ListViewItem i = new ListViewItem(LVS);
                    i.Tag = de;
                    m_Names.Items.Add(i);
                }
            }
            catch (Exception ex)
            {
                // Any exception, even one midway through the results, discards the rows already
                // added, so the list is either complete or empty before the message appears.
                m_Names.Items.Clear();
                MessageBox.Show(ex.Message, "GALHider", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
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
            this.m_BackButton = new PinkieControls.ButtonXP();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_Names = new System.Windows.Forms.ListView();
            this.Name = new System.Windows.Forms.ColumnHeader();
            this.Login = new System.Windows.Forms.ColumnHeader();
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
            this.label1.Text = "Choose the Users to Modify";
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
            // m_BackButton
            // 
            this.m_BackButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.m_BackButton.DefaultScheme = true;
            this.m_BackButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_BackButton.Hint = "";
            this.m_BackButton.Location = new System.Drawing.Point(12, 304);
            this.m_BackButton.Name = "m_BackButton";
            this.m_BackButton.Scheme = PinkieControls.ButtonXP.Schemes.Silver;
            this.m_BackButton.Size = new System.Drawing.Size(72, 24);
            this.m_BackButton.TabIndex = 4;
            this.m_BackButton.Text = "&Back";
            this.m_BackButton.Click += new System.EventHandler(this.m_BackButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_Names);
            this.groupBox1.Controls.Add(this.m_VerifyText);
            this.groupBox1.Location = new System.Drawing.Point(12, 49);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(486, 249);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // m_Names
            // 
            this.m_Names.CheckBoxes = true;
            this.m_Names.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name,
            this.Login});
            this.m_Names.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_Names.Location = new System.Drawing.Point(40, 56);
            this.m_Names.MultiSelect = false;
            this.m_Names.Name = "m_Names";
            this.m_Names.Size = new System.Drawing.Size(439, 177);
            this.m_Names.TabIndex = 1;
            this.m_Names.UseCompatibleStateImageBehavior = false;
            this.m_Names.View = System.Windows.Forms.View.Details;
            // 
            // Name
            // 
            this.Name.Text = "Name";
            this.Name.Width = 250;
            // 
            // Login
            // 
            this.Login.Text = "Login";
            this.Login.Width = 150;
            // 
            // m_VerifyText
            // 
            this.m_VerifyText.Location = new System.Drawing.Point(36, 16);
            this.m_VerifyText.Name = "m_VerifyText";
            this.m_VerifyText.Size = new System.Drawing.Size(443, 17);
            this.m_VerifyText.TabIndex = 0;
            this.m_VerifyText.Text = "Tick the users to hide or show in the Exchange Global Address List.";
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
            // ChooseOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 341);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_BackButton);
            this.Controls.Add(this.m_ContinueButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GALHider v1.0";
            this.Activated += new System.EventHandler(this.ChooseOptions_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChooseOptions_FormClosing);
            this.Load += new System.EventHandler(this.ChooseOptions_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
