/*
 * Main window with two tab pages, each holding a text box; the constructor builds the controls and
 * then shows the passed text. The storage path field reads AppStorage when the form is created,
 * which runs that class's static setup if it has not yet run.
 */
using System.ComponentModel;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
    private IContainer components;

    private TabControl tabControl;
    private TabPage firstTabPage;
    private TabPage secondTabPage;

    private TextBox firstTextBox;
    private TextBox secondTextBox;

    private string storagePath = AppStorage.StoragePath;

    /// <summary>
    /// InitializeComponent() runs first, so ShowText(text) sees the controls it set up.
    /// </summary>
    public MainForm(string text)
    {
        InitializeComponent();

        ShowText(text);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
