/*
 * Declares the controls of an about window, which the constructor builds through
 * InitializeComponent; Dispose frees the components container and then lets the base Form finish
 * its own cleanup.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed partial class AboutForm : Form
{
    private global::System.ComponentModel.IContainer components;
    private global::System.Windows.Forms.PictureBox logoPictureBox;
    private global::System.Windows.Forms.Label titleLabel;
    private global::System.Windows.Forms.LinkLabel linkLabel;
    private global::System.Windows.Forms.GroupBox infoGroupBox;
    private global::System.Windows.Forms.Label firstInfoLabel;
    private global::System.Windows.Forms.Label secondInfoLabel;
    private global::System.Windows.Forms.Label thirdInfoLabel;
    private global::System.Windows.Forms.TextBox infoTextBox;
    private global::System.Windows.Forms.Button okButton;

    /// <summary>
    /// Calls InitializeComponent() to build the window before anything else touches its controls.
    /// </summary>
    public AboutForm()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        // components stays null when no designer component needs it, so the check prevents a null
        // dereference; managed objects are released only when disposing is true, not from a
        // finalizer.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        // The base call runs in every case, so the Form's window handle and child controls are
        // still released.
        base.Dispose(disposing);
    }
}
