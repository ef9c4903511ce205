/*
 * Shows the directory entries in ChooseOptions.DirectoryEntryList for the user to confirm, then on
 * Continue sets each entry's msExchHideFromAddressLists attribute to "TRUE" or "FALSE" according
 * to HideOrShow.bHide. Each entry's outcome goes into the static m_ResultsList as an
 * m_ErrorStruct, and any failure sets the static bErrors; the Results form reads both when it
 * activates. Back re-shows m_PreviousForm, Continue hands over to the shared ResultsDlg, and
 * closing this form also closes the previous one, so a close travels back through the whole chain
 * of steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.DirectoryServices;

namespace GALHider
{
    public class ConfirmNames : Form
    {
        /// <summary>
        /// Form that Back re-shows and that this form's closing also closes; whoever shows this
        /// form must set it first, or Back and closing throw NullReferenceException.
        /// </summary>
        public Form m_PreviousForm;
        /// <summary>
        /// Created once with this form and reused on every Continue, so its m_PreviousForm is
        /// reassigned to this form each time.
        /// </summary>
        public Results ResultsDlg = new Results();
        /// <summary>
        /// Static so Results can read it without a reference to this form; holds one m_ErrorStruct
        /// per processed entry, in list order.
        /// </summary>
        public static ArrayList m_ResultsList = new ArrayList();
        /// <summary>
        /// True when at least one entry failed in the last Continue run; Results uses it to choose
        /// its heading text.
        /// </summary>
        public static bool bErrors = false;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private PinkieControls.ButtonXP m_ContinueButton;
        private PinkieControls.ButtonXP m_BackButton;
        private GroupBox groupBox1;
        private Label m_VerifyText;
        private ListView m_Names;
        private ColumnHeader Name;
        private ColumnHeader DistinguishedName;
        private ColumnHeader Login;
        private ColumnHeader msExchHideFromAddressLists;
        private Label m_StatusText;
        private System.Windows.Forms.PictureBox pictureBox1;

        public ConfirmNames()
        {
            InitializeComponent();
        }
        private void m_BackButton_Click(object sender, EventArgs e)
        {
            // Copying the location makes the previous step appear where this one was, since these
            // forms use manual start positioning.
            m_PreviousForm.DesktopLocation = this.DesktopLocation;
            m_PreviousForm.Show();
            this.Hide();
        }
        private void m_ContinueButton_Click(object sender, EventArgs e)
        {
            int i = 0;

            // Clearing both shared values keeps a second run, after coming Back from Results, from
            // adding to the first run's results.
            m_ResultsList.Clear();
            bErrors = false;

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            m_StatusText.Text = "";

            foreach (DirectoryEntry de in ChooseOptions.DirectoryEntryList)
            {
                // When Start.iScreenWidth is outside 48 to 64, at most 10 entries are processed:
                // the 11th check sees i equal to 10 and breaks, leaving i at 11. With exactly 10
                // entries i also ends at 10.
                if (Start.iScreenWidth <= 47 || Start.iScreenWidth >= 65)
                {
                    if (i++ >= 10)
                        break;
                }

                m_ErrorStruct es = new m_ErrorStruct();
                es.de = de;
                try
                {
                    // If samaccountname has no value, ToString throws and the catch shows a status
                    // line without a name.
                    m_StatusText.Text = "Reading " + de.Properties["samaccountname"].Value.ToString() + " ..";
                }
                catch (Exception)
                {
                    m_StatusText.Text = "Reading ..";
                }
                try
                {
                    // Attribute not set yet: Add creates it with the wanted value and commits,
                    // then continue skips the compare-and-update step below.
                    if (de.Properties["msExchHideFromAddressLists"].Value == null)
                    {
                        if (HideOrShow.bHide)
                        {
                            de.Properties["msExchHideFromAddressLists"].Add("TRUE");
                        }
                        else
                        {
                            de.Properties["msExchHideFromAddressLists"].Add("FALSE");
                        }
                        de.CommitChanges();
                        es.strResult = "Success";
                        m_ResultsList.Add(es);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // Clearing the value drops the pending add from the property cache, so Results
                    // shows the flag as empty for this entry.
                    de.Properties["msExchHideFromAddressLists"].Value = null;
                    es.strResult = "An error occurred while attempting to add the Active Directory flag \"msExchHideFromAddressLists\": " + ex.Message + " Please verify that you have Microsoft Exchange Server installed.";
                    m_ResultsList.Add(es);
                    bErrors = true;
                    continue;
                }

                try
                {
                    // Attribute already set: the value is compared upper-cased and written only
                    // when it differs, so "true" counts as already hidden and nothing is
                    // committed, yet the entry is still reported as Success.
                    if (HideOrShow.bHide)
                    {
                        if (de.Properties["msExchHideFromAddressLists"].Value.ToString().ToUpper() != "TRUE")
                        {
                            de.Properties["msExchHideFromAddressLists"].Value = "TRUE";
                            de.CommitChanges();
                        }
                    }
                    else
                    {
                        if (de.Properties["msExchHideFromAddressLists"].Value.ToString().ToUpper() != "FALSE")
                        {
                            de.Properties["msExchHideFromAddressLists"].Value = "FALSE";
                            de.CommitChanges();
                        }
                    }
                    es.strResult = "Success";
                    m_ResultsList.Add(es);
                }
                catch (Exception ex)
                {
                    es.strResult = "An error occurred while attempting to change the Active Directory flag \"msExchHideFromAddressLists\": " + ex.Message;
                    m_ResultsList.Add(es);
                    bErrors = true;
                }
            }
            // All entries are handled before Results is shown, so Results_Activated sees the
            // finished list.
            m_StatusText.Text = "";
            ResultsDlg.m_PreviousForm = this;
            ResultsDlg.DesktopLocation = this.DesktopLocation;
            ResultsDlg.Show();
            this.Hide();
            this.Cursor = System.Windows.Forms.Cursors.Default;

            // Reached only on the capped path, because i is incremented only inside that check;
            // the purchase prompt opens as a modal dialog after Results is shown.
            if (i >= 10)
            {
                // show "buy full" dialog
                if (MessageBox.Show("GALHider Trial Version allows you to show or hide up to 10 users in the Exchange Global Address List.\nThe full version removes the 10-user limitation.\n\nWould you like to purchase the full version?", "GALHider Trial Version", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    BuyNow bn = new BuyNow();
                    bn.ShowDialog();
                }
            }
        }
        private void ConfirmNames_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the chain backward; the previous form's own FormClosing can in turn close the
            // form before it.
            m_PreviousForm.Close();                        
        }
        private void ConfirmNames_Activated(object sender, EventArgs e)
        {
            Start.RSetup(this);
            m_VerifyText.Text = "The following list of users will be ";
            if (HideOrShow.bHide)
            {
                m_VerifyText.Text += "hidden ";
            }
            else
            {
                m_VerifyText.Text += "shown ";
            }
            m_VerifyText.Text += "in the Exchange Global Address List.";
            // Activated fires each time the form gains focus, including on return from Results, so
            // the list is cleared and rebuilt instead of appended.
            m_Names.Items.Clear();

            foreach (DirectoryEntry de in ChooseOptions.DirectoryEntryList)
            {
                string[] LVS = new string[4];
                // name and distinguishedName are read without null checks, so every entry must
                // have both; samAccountName and the flag fall back to an empty string.
                LVS[0] = de.Properties["name"].Value.ToString();
                if (de.Properties["samAccountName"] != null && de.Properties["samAccountName"].Value != null)
                {
                    LVS[1] = de.Properties["samAccountName"].Value.ToString();
                }
                else
                {
                    LVS[1] = "";
                }
                LVS[2] = de.Properties["distinguishedName"].Value.ToString();
                if (de.Properties["msExchHideFromAddressLists"] != null && de.Properties["msExchHideFromAddressLists"].Value != null)
                {
                    LVS[3] = de.Properties["msExchHideFromAddressLists"].Value.ToString();
                }
                else
                {
                    LVS[3] = "";
                }
                m_Names.Items.Add(new ListViewItem(LVS));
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
            this.DistinguishedName = new System.Windows.Forms.ColumnHeader();
            this.msExchHideFromAddressLists = new System.Windows.Forms.ColumnHeader();
            this.m_VerifyText = new System.Windows.Forms.Label();
            this.m_StatusText = new System.Windows.Forms.Label();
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
            this.label1.Size = new System.Drawing.Size(221, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Confirm the Users to Modify";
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
            this.m_Names.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name,
            this.Login,
            this.DistinguishedName,
            this.msExchHideFromAddressLists});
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
            this.Name.Width = 175;
            // 
            // Login
            // 
            this.Login.Text = "Login";
            this.Login.Width = 150;
            // 
            // DistinguishedName
            // 
            this.DistinguishedName.Text = "Distinguished Name";
            this.DistinguishedName.Width = 200;
            // 
            // msExchHideFromAddressLists
            // 
            this.msExchHideFromAddressLists.Text = "msExchHideFromAddressLists";
            this.msExchHideFromAddressLists.Width = 175;
            // 
            // m_VerifyText
            // 
            this.m_VerifyText.Location = new System.Drawing.Point(36, 16);
            this.m_VerifyText.Name = "m_VerifyText";
            this.m_VerifyText.Size = new System.Drawing.Size(443, 17);
            this.m_VerifyText.TabIndex = 0;
            this.m_VerifyText.Text = "The following list of users will be ";
            // 
            // m_StatusText
            // 
            this.m_StatusText.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.m_StatusText.Location = new System.Drawing.Point(112, 304);
            this.m_StatusText.Name = "m_StatusText";
            this.m_StatusText.Size = new System.Drawing.Size(288, 23);
            this.m_StatusText.TabIndex = 5;
            this.m_StatusText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            // ConfirmNames
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 341);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_StatusText);
            this.Controls.Add(this.m_BackButton);
            this.Controls.Add(this.m_ContinueButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GALHider v1.0";
            this.Activated += new System.EventHandler(this.ConfirmNames_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmNames_FormClosing);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
