using System.Drawing;
using System.Windows.Forms;

public sealed partial class MainForm
{
    /// <summary>
    /// Lays out two tab pages, each filled by a read-only text box.
    /// </summary>
    private void InitializeComponent()
    {
        this.tabControl = new TabControl();
        this.firstTabPage = new TabPage();
        this.secondTabPage = new TabPage();
        this.firstTextBox = new TextBox();
        this.secondTextBox = new TextBox();
        this.tabControl.SuspendLayout();
        this.SuspendLayout();
        foreach (var box in new[] { this.firstTextBox, this.secondTextBox })
        {
            box.Dock = DockStyle.Fill;
            box.Multiline = true;
            box.ReadOnly = true;
            box.ScrollBars = ScrollBars.Vertical;
        }
        this.firstTabPage.Controls.Add(this.firstTextBox);
        this.secondTabPage.Controls.Add(this.secondTextBox);
        this.tabControl.Controls.Add(this.firstTabPage);
        this.tabControl.Controls.Add(this.secondTabPage);
        this.tabControl.Dock = DockStyle.Fill;
        this.ClientSize = new Size(600, 400);
        this.Controls.Add(this.tabControl);
        this.tabControl.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Puts the text in the first page's box.
    /// </summary>
    private void ShowText(string text)
    {
        this.firstTextBox.Text = text;
    }
}
