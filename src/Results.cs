/*
 * Shows the outcome of the last ConfirmNames run, with one row per m_ErrorStruct in
 * ConfirmNames.m_ResultsList: name, login, distinguished name, the entry's current
 * msExchHideFromAddressLists value and the result message. Save Report writes the same rows, with
 * success and error counts, to a text file on the desktop. Back re-shows the confirm form, and
 * Close closes this form, which also closes m_PreviousForm and so every earlier step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.DirectoryServices;

namespace GALHider
{
    public class Results : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private PinkieControls.ButtonXP m_ContinueButton;
        private PinkieControls.ButtonXP m_BackButton;
        private GroupBox groupBox1;
        private Label m_VerifyText;
        private ListView m_Names;
        private ColumnHeader Name;
        private ColumnHeader Login;
        private ColumnHeader DistinguishedName;
        private ColumnHeader msExchHideFromAddressLists;
        private ColumnHeader ErrorMessage;
        private PinkieControls.ButtonXP m_SaveReportButton;
        private Label m_ErrorText;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Set by ConfirmNames before Show; Back, Close and any other closing of this form use it
        /// without a null check.
        /// </summary>
        public Form m_PreviousForm;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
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
            this.m_ErrorText = new System.Windows.Forms.Label();
            this.m_Names = new System.Windows.Forms.ListView();
            this.Name = new System.Windows.Forms.ColumnHeader();
            this.Login = new System.Windows.Forms.ColumnHeader();
            this.DistinguishedName = new System.Windows.Forms.ColumnHeader();
            this.msExchHideFromAddressLists = new System.Windows.Forms.ColumnHeader();
            this.ErrorMessage = new System.Windows.Forms.ColumnHeader();
            this.m_VerifyText = new System.Windows.Forms.Label();
            this.m_SaveReportButton = new PinkieControls.ButtonXP();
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
            this.label1.Size = new System.Drawing.Size(352, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Completed Successfully - Viewing the Results";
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
            this.m_ContinueButton.Text = "&Close";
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
            this.groupBox1.Controls.Add(this.m_ErrorText);
            this.groupBox1.Controls.Add(this.m_Names);
            this.groupBox1.Controls.Add(this.m_VerifyText);
            this.groupBox1.Location = new System.Drawing.Point(12, 49);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(486, 249);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // m_ErrorText
            // 
            this.m_ErrorText.AutoSize = true;
            this.m_ErrorText.Location = new System.Drawing.Point(37, 34);
            this.m_ErrorText.Name = "m_ErrorText";
            this.m_ErrorText.Size = new System.Drawing.Size(331, 13);
            this.m_ErrorText.TabIndex = 2;
            this.m_ErrorText.Text = "Some accounts were unable to be modified. Results are listed below.";
            // 
            // m_Names
            // 
            this.m_Names.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name,
            this.Login,
            this.DistinguishedName,
            this.msExchHideFromAddressLists,
            this.ErrorMessage});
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
            // ErrorMessage
            // 
            this.ErrorMessage.Text = "Result";
            this.ErrorMessage.Width = 500;
            // 
            // m_VerifyText
            // 
            this.m_VerifyText.Location = new System.Drawing.Point(36, 16);
            this.m_VerifyText.Name = "m_VerifyText";
            this.m_VerifyText.Size = new System.Drawing.Size(443, 16);
            this.m_VerifyText.TabIndex = 0;
            this.m_VerifyText.Text = "Please allow up to 10 minutes for Active Directory changes to filter through Exch" +
                "ange.";
            // 
            // m_SaveReportButton
            // 
            this.m_SaveReportButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.m_SaveReportButton.DefaultScheme = true;
            this.m_SaveReportButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.m_SaveReportButton.Hint = "";
            this.m_SaveReportButton.Location = new System.Drawing.Point(348, 304);
            this.m_SaveReportButton.Name = "m_SaveReportButton";
            this.m_SaveReportButton.Scheme = PinkieControls.ButtonXP.Schemes.Silver;
            this.m_SaveReportButton.Size = new System.Drawing.Size(72, 24);
            this.m_SaveReportButton.TabIndex = 5;
            this.m_SaveReportButton.Text = "Save &Report";
            this.m_SaveReportButton.Click += new System.EventHandler(this.m_SaveReportButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GALHider.Properties.Resources.foldericon;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // Results
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 341);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_SaveReportButton);
            this.Controls.Add(this.m_BackButton);
            this.Controls.Add(this.m_ContinueButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GALHider v1.0";
            this.Activated += new System.EventHandler(this.Results_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Results_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public Results()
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
            // Closing raises Results_FormClosing, which closes the confirm form and through it the
            // earlier steps.
            this.Close();
        }
        private void Results_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_PreviousForm.Close();
        }
        private void Results_Activated(object sender, EventArgs e)
        {
            Start.RSetup(this);
            // Static flag from the last Continue run; any single failed entry switches to the
            // warning text.
            if (ConfirmNames.bErrors)
            {
                m_ErrorText.Text = "Some accounts were unable to be modified. Results are listed below.";
            }
            else
            {
                m_ErrorText.Text = "Results are listed below.";
            }
            // Rebuilt on every activation, so the rows always match the current
            // ConfirmNames.m_ResultsList.
            m_Names.Items.Clear();                           
            foreach (m_ErrorStruct es in ConfirmNames.m_ResultsList)
            {
                string[] LVS = new string[5];
                DirectoryEntry de = es.de;
                // Same field rules as the confirm list: name and distinguishedName must be
                // present, the others fall back to an empty string.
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
                    // Read from the same DirectoryEntry the update used, so this is the value held
                    // in its property cache after the run.
                    LVS[3] = de.Properties["msExchHideFromAddressLists"].Value.ToString();
                }
                else
                {
                    LVS[3] = "";
                }
                LVS[4] = es.strResult;
                m_Names.Items.Add(new ListViewItem(LVS));
            }
        }

        private void m_SaveReportButton_Click(object sender, EventArgs e)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;
            string strPath = "";
            bool bError = false;
            try
            {
                // Report goes to the user's desktop as "GALHider Results.txt"; FileMode.Create
                // replaces any earlier report there.
                strPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                strPath += "\\GALHider Results.txt";
                fs = new System.IO.FileStream(strPath, System.IO.FileMode.Create);
                sw = new System.IO.StreamWriter(fs);

                sw.WriteLine("-- GALHider Report");
                sw.WriteLine("-- " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                sw.WriteLine("");
                sw.WriteLine("   " + m_Names.Items.Count + " objects");

                // count errors
                int iErrCount = 0;
                for (int i = 0; i < m_Names.Items.Count; i++)
                {
                    // A row counts as an error when its Result text contains "error" in any case,
                    // which matches both failure messages from ConfirmNames; for example, 5 rows
                    // with 2 failures print "3 success" and "2 errors".
                    if (m_Names.Items[i].SubItems[4].Text.ToLower().IndexOf("error") > -1)
                        iErrCount++;
                }

                sw.WriteLine("   " + (m_Names.Items.Count - iErrCount) + " success");
                sw.WriteLine("   " + iErrCount + " errors");
                sw.WriteLine("");
                string strLine;
                for (int i = 0; i < m_Names.Items.Count; i++)
                {                                        
                    ListViewItem.ListViewSubItemCollection lv = m_Names.Items[i].SubItems;
                    strLine = lv[0].Text + " (" + lv[1].Text + ")";
                    sw.WriteLine(strLine);
                    strLine = lv[2].Text;
                    sw.WriteLine(strLine);
                    // An empty flag column means the attribute had no value, so the report writes
                    // <not set> instead.
                    if (lv[3].Text.Length > 0)
                    {
                        strLine = "msExchHideFromAddressLists = " + lv[3].Text;
                    }
                    else
                    {
                        strLine = "msExchHideFromAddressLists = <not set>";
                    }
                    sw.WriteLine(strLine);
                    strLine = lv[4].Text;
                    sw.WriteLine(strLine);
                    sw.WriteLine("");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("There was a problem writing the report file " + strPath, "GALHider", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bError = true;
            }
            finally
            {
                // Runs on success or failure, so the file handle is released even when a write
                // throws.
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
            // The saved-path message appears only when no exception occurred; on failure only the
            // error box is shown.
            if (!bError)
            {
                MessageBox.Show("A report file has been saved to your desktop at " + strPath, "GALHider", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
