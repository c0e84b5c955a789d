/*
 * Borderless white window, 300 by 100, that shows one message centered in a filled label.
 */
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;

public sealed class SplashForm : Form
{
    public SplashForm(string message)
    {
        Size = new System.Drawing.Size(300, 100);
        FormBorderStyle = FormBorderStyle.None;
        // CenterParent takes effect only when the form is shown with an owner, as with ShowDialog;
        // otherwise Windows chooses the position.
        StartPosition = FormStartPosition.CenterParent;
        BackColor = Color.White;

        var label = new Label
        {
            Text = message,
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Font = new global::System.Drawing.Font(b.em(-1845530730), 10)
        };

        base.Controls.Add(label);
    }
}
