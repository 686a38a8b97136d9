/*
 * A Windows Forms dialog that reads and writes one per-user DWORD flag under HKEY_CURRENT_USER. On
 * load it copies the flag into a read-only "current" pair of radio buttons and preselects the
 * matching "new" radio. The group and the save button start disabled and are enabled only if that
 * read succeeds. Saving writes the chosen "new" value as 1 or 0 and then reads it back, so the
 * "current" pair shows what the registry now holds. Reading and writing walk the same three-level
 * key path built from the constants.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace GTRozszerzenie
{
    public class formMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// The constants form the path
        /// CurrentUser\_keyNameInsertGt\_keyNameTowary\_keyNamePoprawaJednostekMiary, with the flag
        /// stored as the value named by _valueNameZezwalaj.
        /// </summary>
        private const String _keyNameInsertGt = @"Software\InsERT\InsERT GT";
        private const String _keyNameTowary = @"Towary\1.0";
        private const String _keyNamePoprawaJednostekMiary = @"PoprawaJednostekMiary";
        private const String _valueNameZezwalaj = @"ZezwalajZawsze";
  
        #region Private fields.

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel linkLabelFirma;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button btnZamknij;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Button btnZapisz;
        private System.Windows.Forms.Label labelZezwalajAktualna;
        private System.Windows.Forms.PictureBox pictureBoxOstrzezenie;
        private System.Windows.Forms.Label labelOstrzezenie;
        private System.Windows.Forms.Label labelSepInformacja;
        private System.Windows.Forms.PictureBox pictureBoxInformacja;
        private System.Windows.Forms.Label labelInformacja;
        private System.Windows.Forms.Label labelSepOstrzezenie;
        private System.Windows.Forms.Label labelZezwalajNowa;
        private System.Windows.Forms.RadioButton btnZezwalajNowaNie;
        private System.Windows.Forms.RadioButton btnZezwalajNowaTak;
        private System.Windows.Forms.RadioButton btnZezwalajAktualnaNie;
        private System.Windows.Forms.RadioButton btnZezwalajAktualnaTak;

        #endregion Private fields.

        #region Constructors.
        public formMain()
        {
            InitializeComponent();

            // The information and warning icons are taken from the system icon set at runtime, not
            // from the form's resources.
            pictureBoxInformacja.Image = SystemIcons.Information.ToBitmap();
            pictureBoxOstrzezenie.Image = SystemIcons.Warning.ToBitmap();
        }
        #endregion Constructors.

        #region Events methods.
        /// <summary>
        /// Only a missing top-level key or a failed read reaches the catch. A missing deeper key or
        /// value returns quietly, so the controls are still enabled and keep their designer
        /// defaults: "new" set to tak and neither "current" radio checked.
        /// </summary>
        private void formMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Called before the two enabling lines so that an exception skips them and the
                // controls stay disabled.
                OdczytajZezwalaj();

                groupBox.Enabled = true;
                btnZapisz.Enabled = true;
            }
            catch (Exception ex)
            {
                string errorMsg = @"Błąd przy odczytywaniu flagi zezwolenia na poprawę jednostek miary !" + Environment.NewLine + ex.Message;

                MessageBox.Show(errorMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnZapisz_Click(object sender, EventArgs e)
        {
            try
            {
                // The read-back refreshes the "current" pair. If the write throws, the read is
                // skipped and the shown state stays as it was.
                ZapiszZezwalaj();
                OdczytajZezwalaj();
            }
            catch (Exception ex)
            {
                string errorMsg = @"Błąd przy zapisywaniu flagi zezwolenia na poprawę jednostek miary !" + Environment.NewLine + ex.Message;

                MessageBox.Show(errorMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Every key is opened read-only. When any level below the top key is missing, the method
        /// returns without touching the controls, so they keep their previous state.
        /// </summary>
        private void OdczytajZezwalaj()
        {
            using (Microsoft.Win32.RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser)
            using (Microsoft.Win32.RegistryKey keyInsertGt = currentUserKey.OpenSubKey(_keyNameInsertGt, false))
            {
                if (keyInsertGt == null)
                    throw new Exception(@"Nie znaleziono klucza rejestru programów 'InsERT GT'.");

                using (Microsoft.Win32.RegistryKey keyTowary = keyInsertGt.OpenSubKey(_keyNameTowary, false))
                {
                    if (keyTowary != null)
                    {
                        using (Microsoft.Win32.RegistryKey keyPoprawaJednostekMiary = keyTowary.OpenSubKey(_keyNamePoprawaJednostekMiary, false))
                        {
                            if (keyPoprawaJednostekMiary != null)
                            {
                                var zezwalaj = keyPoprawaJednostekMiary.GetValue(_valueNameZezwalaj);

                                if (zezwalaj != null)
                                {
                                    // A value stored as anything other than a DWORD fails this
                                    // cast. The Load handler catches that and leaves the group and
                                    // the save button disabled.
                                    // Only 1 means "tak". Zero or any other number is shown as
                                    // "nie".
                                    if ((int)zezwalaj == 1)
                                    {
                                        // The "current" radios have AutoCheck off, so the user
                                        // cannot click them and they do not clear each other; both
                                        // are therefore set explicitly.
                                        btnZezwalajAktualnaTak.Checked = true;
                                        btnZezwalajAktualnaNie.Checked = false;

                                        // Only the matching "new" radio is set, because with
                                        // AutoCheck on, checking it clears its sibling in the same
                                        // group box.
                                        btnZezwalajNowaTak.Checked = true;
                                    }
                                    else
                                    {
                                        btnZezwalajAktualnaTak.Checked = false;
                                        btnZezwalajAktualnaNie.Checked = true;

                                        btnZezwalajNowaNie.Checked = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The top key is opened read-only because nothing is written there. The second level is
        /// opened writable so that CreateSubKey can create or open the last key. If the second
        /// level is missing, nothing is written and no error is raised.
        /// </summary>
        private void ZapiszZezwalaj()
        {
            using (Microsoft.Win32.RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser)
            using (Microsoft.Win32.RegistryKey keyInsertGt = currentUserKey.OpenSubKey(_keyNameInsertGt, false))
            {
                if (keyInsertGt == null)
                    throw new Exception(@"Nie znaleziono klucza rejestru programów 'InsERT GT'.");

                using (Microsoft.Win32.RegistryKey keyTowary = keyInsertGt.OpenSubKey(_keyNameTowary, true))
                {
                    if (keyTowary != null)
                    {
                        using (Microsoft.Win32.RegistryKey keyPoprawaJednostekMiary = keyTowary.CreateSubKey(_keyNamePoprawaJednostekMiary))
                        {
                            // Writes 1 for tak and 0 for nie as a DWORD, which matches the int
                            // cast in OdczytajZezwalaj.
                            keyPoprawaJednostekMiary.SetValue(_valueNameZezwalaj, btnZezwalajNowaTak.Checked ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    }
                }
            }
        }

      
        /// <summary>
        /// Opens the address shown on the link with the system's default handler through
        /// Process.Start.
        /// </summary>
        private void linkLabelFirma_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(@"http://www.vendor-site.example");
        }
        #endregion Methods.

        #region Buttons events.
        private void btnZamknij_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion Buttons events.

        #region Dispose.
        /// <summary>
        /// Disposes the designer container, which owns the image list; child controls are disposed
        /// by the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) {components.Dispose();}
            }
            base.Dispose(disposing);
        }
        #endregion Dispose.

  
      

        #region Designer
        #region InitializeComponent.
        /// <summary>
        /// Designer layout: groupBox and btnZapisz start disabled and btnZezwalajNowaTak starts
        /// checked, and the Load handler relies on these defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.linkLabelFirma = new System.Windows.Forms.LinkLabel();
            this.btnZamknij = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.btnZezwalajAktualnaNie = new System.Windows.Forms.RadioButton();
            this.btnZezwalajAktualnaTak = new System.Windows.Forms.RadioButton();
            this.btnZezwalajNowaNie = new System.Windows.Forms.RadioButton();
            this.btnZezwalajNowaTak = new System.Windows.Forms.RadioButton();
            this.labelZezwalajNowa = new System.Windows.Forms.Label();
            this.labelSepOstrzezenie = new System.Windows.Forms.Label();
            this.pictureBoxInformacja = new System.Windows.Forms.PictureBox();
            this.labelInformacja = new System.Windows.Forms.Label();
            this.labelSepInformacja = new System.Windows.Forms.Label();
            this.pictureBoxOstrzezenie = new System.Windows.Forms.PictureBox();
            this.labelOstrzezenie = new System.Windows.Forms.Label();
            this.labelZezwalajAktualna = new System.Windows.Forms.Label();
            this.btnZapisz = new System.Windows.Forms.Button();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformacja)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOstrzezenie)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // linkLabelFirma
            // 
            this.linkLabelFirma.ActiveLinkColor = System.Drawing.SystemColors.Highlight;
            this.linkLabelFirma.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelFirma.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabelFirma.LinkColor = System.Drawing.Color.Black;
            this.linkLabelFirma.Location = new System.Drawing.Point(116, 182);
            this.linkLabelFirma.Name = "linkLabelFirma";
            this.linkLabelFirma.Size = new System.Drawing.Size(232, 16);
            this.linkLabelFirma.TabIndex = 2;
            this.linkLabelFirma.TabStop = true;
            this.linkLabelFirma.Text = "www.vendor-site.example";
            this.linkLabelFirma.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelFirma.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFirma_LinkClicked);
            // 
            // btnZamknij
            // 
            this.btnZamknij.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZamknij.Location = new System.Drawing.Point(352, 178);
            this.btnZamknij.Name = "btnZamknij";
            this.btnZamknij.Size = new System.Drawing.Size(108, 24);
            this.btnZamknij.TabIndex = 3;
            this.btnZamknij.Text = "Zamknij";
            this.btnZamknij.Click += new System.EventHandler(this.btnZamknij_Click);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.btnZezwalajAktualnaNie);
            this.groupBox.Controls.Add(this.btnZezwalajAktualnaTak);
            this.groupBox.Controls.Add(this.btnZezwalajNowaNie);
            this.groupBox.Controls.Add(this.btnZezwalajNowaTak);
            this.groupBox.Controls.Add(this.labelZezwalajNowa);
            this.groupBox.Controls.Add(this.labelSepOstrzezenie);
            this.groupBox.Controls.Add(this.pictureBoxInformacja);
            this.groupBox.Controls.Add(this.labelInformacja);
            this.groupBox.Controls.Add(this.labelSepInformacja);
            this.groupBox.Controls.Add(this.pictureBoxOstrzezenie);
            this.groupBox.Controls.Add(this.labelOstrzezenie);
            this.groupBox.Controls.Add(this.labelZezwalajAktualna);
            this.groupBox.Enabled = false;
            this.groupBox.Location = new System.Drawing.Point(4, 4);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(456, 168);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = " Zezwalaj na zmianę dodatkowej jednostki miary (flaga) ";
            // 
            // btnZezwalajAktualnaNie
            // 
            this.btnZezwalajAktualnaNie.AutoCheck = false;
            this.btnZezwalajAktualnaNie.AutoSize = true;
            this.btnZezwalajAktualnaNie.Location = new System.Drawing.Point(172, 18);
            this.btnZezwalajAktualnaNie.Name = "btnZezwalajAktualnaNie";
            this.btnZezwalajAktualnaNie.Size = new System.Drawing.Size(39, 17);
            this.btnZezwalajAktualnaNie.TabIndex = 18;
            this.btnZezwalajAktualnaNie.TabStop = true;
            this.btnZezwalajAktualnaNie.Text = "nie";
            this.btnZezwalajAktualnaNie.UseVisualStyleBackColor = true;
            // 
            // btnZezwalajAktualnaTak
            // 
            this.btnZezwalajAktualnaTak.AutoCheck = false;
            this.btnZezwalajAktualnaTak.AutoSize = true;
            this.btnZezwalajAktualnaTak.Location = new System.Drawing.Point(128, 18);
            this.btnZezwalajAktualnaTak.Name = "btnZezwalajAktualnaTak";
            this.btnZezwalajAktualnaTak.Size = new System.Drawing.Size(40, 17);
            this.btnZezwalajAktualnaTak.TabIndex = 17;
            this.btnZezwalajAktualnaTak.TabStop = true;
            this.btnZezwalajAktualnaTak.Text = "tak";
            this.btnZezwalajAktualnaTak.UseVisualStyleBackColor = true;
            // 
            // btnZezwalajNowaNie
            // 
            this.btnZezwalajNowaNie.AutoSize = true;
            this.btnZezwalajNowaNie.Location = new System.Drawing.Point(408, 18);
            this.btnZezwalajNowaNie.Name = "btnZezwalajNowaNie";
            this.btnZezwalajNowaNie.Size = new System.Drawing.Size(39, 17);
            this.btnZezwalajNowaNie.TabIndex = 16;
            this.btnZezwalajNowaNie.Text = "nie";
            this.btnZezwalajNowaNie.UseVisualStyleBackColor = true;
            // 
            // btnZezwalajNowaTak
            // 
            this.btnZezwalajNowaTak.AutoSize = true;
            this.btnZezwalajNowaTak.Checked = true;
            this.btnZezwalajNowaTak.Location = new System.Drawing.Point(364, 18);
            this.btnZezwalajNowaTak.Name = "btnZezwalajNowaTak";
            this.btnZezwalajNowaTak.Size = new System.Drawing.Size(40, 17);
            this.btnZezwalajNowaTak.TabIndex = 15;
            this.btnZezwalajNowaTak.TabStop = true;
            this.btnZezwalajNowaTak.Text = "tak";
            this.btnZezwalajNowaTak.UseVisualStyleBackColor = true;
            // 
            // labelZezwalajNowa
            // 
            this.labelZezwalajNowa.AutoSize = true;
            this.labelZezwalajNowa.Location = new System.Drawing.Point(248, 20);
            this.labelZezwalajNowa.Name = "labelZezwalajNowa";
            this.labelZezwalajNowa.Size = new System.Drawing.Size(78, 13);
            this.labelZezwalajNowa.TabIndex = 13;
            this.labelZezwalajNowa.Text = "Nowa wartość:";
            // 
            // labelSepOstrzezenie
            // 
            this.labelSepOstrzezenie.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSepOstrzezenie.Location = new System.Drawing.Point(8, 120);
            this.labelSepOstrzezenie.Name = "labelSepOstrzezenie";
            this.labelSepOstrzezenie.Size = new System.Drawing.Size(440, 2);
            this.labelSepOstrzezenie.TabIndex = 8;
            // 
            // pictureBoxInformacja
            // 
            this.pictureBoxInformacja.Location = new System.Drawing.Point(8, 66);
            this.pictureBoxInformacja.Name = "pictureBoxInformacja";
            this.pictureBoxInformacja.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxInformacja.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxInformacja.TabIndex = 12;
            this.pictureBoxInformacja.TabStop = false;
            // 
            // labelInformacja
            // 
            this.labelInformacja.Location = new System.Drawing.Point(44, 48);
            this.labelInformacja.Name = "labelInformacja";
            this.labelInformacja.Size = new System.Drawing.Size(404, 68);
            this.labelInformacja.TabIndex = 7;
            this.labelInformacja.Text = resources.GetString("labelInformacja.Text");
            this.labelInformacja.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelSepInformacja
            // 
            this.labelSepInformacja.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSepInformacja.Location = new System.Drawing.Point(8, 40);
            this.labelSepInformacja.Name = "labelSepInformacja";
            this.labelSepInformacja.Size = new System.Drawing.Size(440, 2);
            this.labelSepInformacja.TabIndex = 6;
            // 
            // pictureBoxOstrzezenie
            // 
            this.pictureBoxOstrzezenie.Location = new System.Drawing.Point(8, 128);
            this.pictureBoxOstrzezenie.Name = "pictureBoxOstrzezenie";
            this.pictureBoxOstrzezenie.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxOstrzezenie.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxOstrzezenie.TabIndex = 9;
            this.pictureBoxOstrzezenie.TabStop = false;
            // 
            // labelOstrzezenie
            // 
            this.labelOstrzezenie.Location = new System.Drawing.Point(44, 128);
            this.labelOstrzezenie.Name = "labelOstrzezenie";
            this.labelOstrzezenie.Size = new System.Drawing.Size(404, 32);
            this.labelOstrzezenie.TabIndex = 9;
            this.labelOstrzezenie.Text = "Zmianę konfiguracji należy wykonać na każdym stanowisku i każdym użytkowniku syste" +
    "mu operacyjnego, na którym jest uruchamiany program.";
            this.labelOstrzezenie.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelZezwalajAktualna
            // 
            this.labelZezwalajAktualna.AutoSize = true;
            this.labelZezwalajAktualna.Location = new System.Drawing.Point(8, 20);
            this.labelZezwalajAktualna.Name = "labelZezwalajAktualna";
            this.labelZezwalajAktualna.Size = new System.Drawing.Size(92, 13);
            this.labelZezwalajAktualna.TabIndex = 0;
            this.labelZezwalajAktualna.Text = "Aktualna wartość:";
            // 
            // btnZapisz
            // 
            this.btnZapisz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnZapisz.Enabled = false;
            this.btnZapisz.Location = new System.Drawing.Point(4, 178);
            this.btnZapisz.Name = "btnZapisz";
            this.btnZapisz.Size = new System.Drawing.Size(108, 24);
            this.btnZapisz.TabIndex = 1;
            this.btnZapisz.Text = "Zapisz";
            this.btnZapisz.Click += new System.EventHandler(this.btnZapisz_Click);
            // 
            // formMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 206);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.btnZapisz);
            this.Controls.Add(this.linkLabelFirma);
            this.Controls.Add(this.btnZamknij);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ustalanie zezwolenia na zmianę dodatkowej jednostki miary dla InsERT GT";
            this.Load += new System.EventHandler(this.formMain_Load);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformacja)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOstrzezenie)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent.

        #endregion Designer
    }
}
