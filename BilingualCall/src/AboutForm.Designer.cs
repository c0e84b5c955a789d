using System.Drawing;
using System.Windows.Forms;

public sealed partial class AboutForm
{
    /// <summary>
    /// Lays out the logo, the title and link, the three info labels with the text box, and OK,
    /// which closes the box.
    /// </summary>
    private void InitializeComponent()
    {
        this.logoPictureBox = new PictureBox();
        this.titleLabel = new Label();
        this.linkLabel = new LinkLabel();
        this.infoGroupBox = new GroupBox();
        this.firstInfoLabel = new Label();
        this.secondInfoLabel = new Label();
        this.thirdInfoLabel = new Label();
        this.infoTextBox = new TextBox();
        this.okButton = new Button();
        this.infoGroupBox.SuspendLayout();
        this.SuspendLayout();
        this.logoPictureBox.Location = new Point(12, 12);
        this.logoPictureBox.Size = new Size(64, 64);
        this.titleLabel.Location = new Point(90, 12);
        this.titleLabel.Size = new Size(280, 20);
        this.linkLabel.Location = new Point(90, 40);
        this.linkLabel.Size = new Size(280, 20);
        this.firstInfoLabel.Location = new Point(10, 20);
        this.firstInfoLabel.Size = new Size(340, 20);
        this.secondInfoLabel.Location = new Point(10, 45);
        this.secondInfoLabel.Size = new Size(340, 20);
        this.thirdInfoLabel.Location = new Point(10, 70);
        this.thirdInfoLabel.Size = new Size(340, 20);
        this.infoTextBox.Location = new Point(10, 95);
        this.infoTextBox.Multiline = true;
        this.infoTextBox.ReadOnly = true;
        this.infoTextBox.Size = new Size(340, 80);
        this.infoGroupBox.Controls.Add(this.firstInfoLabel);
        this.infoGroupBox.Controls.Add(this.secondInfoLabel);
        this.infoGroupBox.Controls.Add(this.thirdInfoLabel);
        this.infoGroupBox.Controls.Add(this.infoTextBox);
        this.infoGroupBox.Location = new Point(12, 85);
        this.infoGroupBox.Size = new Size(360, 185);
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new Point(297, 280);
        this.okButton.Size = new Size(75, 25);
        this.AcceptButton = this.okButton;
        this.ClientSize = new Size(384, 317);
        this.Controls.Add(this.logoPictureBox);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.linkLabel);
        this.Controls.Add(this.infoGroupBox);
        this.Controls.Add(this.okButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.infoGroupBox.ResumeLayout(false);
        this.infoGroupBox.PerformLayout();
        this.ResumeLayout(false);
    }
}
