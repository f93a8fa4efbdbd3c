using System;
using System.Windows.Forms;

using Microsoft.Win32; 



namespace Zentevo.Rosebud.Ppc {
    partial class AboutForm {

        private void InitializeComponent()
        {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
      this.ApplicationNameLabel = new System.Windows.Forms.Label();
      this.VersionLabel = new System.Windows.Forms.Label();
      this.CopyrightLabel = new System.Windows.Forms.Label();
      this.ZentevoLabel = new System.Windows.Forms.Label();
      this.InformationTextBox = new System.Windows.Forms.TextBox();
      this.WebUrlLabel = new System.Windows.Forms.Label();
      this.MailLabel = new System.Windows.Forms.Label();
      this.ApplicationSymbolPictureBox = new System.Windows.Forms.PictureBox();
      // 
      // ApplicationNameLabel
      // 
      this.ApplicationNameLabel.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
      this.ApplicationNameLabel.Location = new System.Drawing.Point(5, 8);
      this.ApplicationNameLabel.Size = new System.Drawing.Size(248, 32);
      this.ApplicationNameLabel.Text = "Rosebud";
      // 
      // VersionLabel
      // 
      this.VersionLabel.Location = new System.Drawing.Point(8, 88);
      this.VersionLabel.Size = new System.Drawing.Size(224, 20);
      this.VersionLabel.Text = "Version 1.1-SP1-Pro";
      this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // CopyrightLabel
      // 
      this.CopyrightLabel.Location = new System.Drawing.Point(64, 40);
      this.CopyrightLabel.Size = new System.Drawing.Size(152, 16);
      this.CopyrightLabel.Text = "Copyright © 2005-2010";
      // 
      // ZentevoLabel
      // 
      this.ZentevoLabel.Location = new System.Drawing.Point(64, 58);
      this.ZentevoLabel.Size = new System.Drawing.Size(160, 20);
      this.ZentevoLabel.Text = "Jordan Sample";
      // 
      // InformationTextBox
      // 
      this.InformationTextBox.Location = new System.Drawing.Point(8, 112);
      this.InformationTextBox.Multiline = true;
      this.InformationTextBox.ReadOnly = true;
      this.InformationTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.InformationTextBox.Size = new System.Drawing.Size(224, 136);
      this.InformationTextBox.Text = "Die Software wird im Ist-Zustand ausgeliefert. Der Autor lehnt jede Haftung ab, " +
        "ob ausdrücklich oder gesetzlich, einschließlich, und ohne Einschränkung, der Gar" +
        "antien der Handelbarkeit und der Eignung für jeglichen anderen Zweck. Der Benutz" +
        "er muss bei der Verwendung der Software sämtliches Risiko übernehmen. Der Autor" +
        " übernimmt keine Haftung für Folgeschäden, direkt oder indirekt, die aufgrund de" +
        "r Verwendung der Software entstehen könnten, auch wenn der Autor über die Mögli" +
        "chkeit solcher Schäden in Kenntnis gesetzt worden ist.";
      // 
      // WebUrlLabel
      // 
      this.WebUrlLabel.Location = new System.Drawing.Point(8, 254);
      this.WebUrlLabel.Size = new System.Drawing.Size(224, 20);
      this.WebUrlLabel.Text = "http://www.mobilesoft.example";
      this.WebUrlLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // MailLabel
      // 
      this.MailLabel.Location = new System.Drawing.Point(8, 272);
      this.MailLabel.Size = new System.Drawing.Size(224, 20);
      this.MailLabel.Text = "mailto:info@mobilesoft.example";
      this.MailLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // ApplicationSymbolPictureBox
      // 
      this.ApplicationSymbolPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("ApplicationSymbolPictureBox.Image")));
      this.ApplicationSymbolPictureBox.Location = new System.Drawing.Point(16, 40);
      this.ApplicationSymbolPictureBox.Size = new System.Drawing.Size(32, 32);
      // 
      // AboutForm
      // 
      this.BackColor = System.Drawing.SystemColors.Window;
      this.ClientSize = new System.Drawing.Size(240, 287);
      this.Controls.Add(this.ApplicationNameLabel);
      this.Controls.Add(this.VersionLabel);
      this.Controls.Add(this.CopyrightLabel);
      this.Controls.Add(this.ZentevoLabel);
      this.Controls.Add(this.InformationTextBox);
      this.Controls.Add(this.WebUrlLabel);
      this.Controls.Add(this.MailLabel);
      this.Controls.Add(this.ApplicationSymbolPictureBox);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Click += new System.EventHandler(this.AboutForm_Click);
    }

    private System.Windows.Forms.Label ApplicationNameLabel;
    private System.Windows.Forms.Label VersionLabel;
    private System.Windows.Forms.Label CopyrightLabel;
    private System.Windows.Forms.Label WebUrlLabel;
    private System.Windows.Forms.Label MailLabel;
    private System.Windows.Forms.Label ZentevoLabel;
    private System.Windows.Forms.PictureBox ApplicationSymbolPictureBox;
    private System.Windows.Forms.TextBox InformationTextBox;
  }
}
