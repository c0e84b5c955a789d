public sealed partial class MainForm2
{
    /// <summary>
    /// Creates the controls that the window's jobs use: the two session groups, the send-from
    /// choice, the stop button and the status strip.
    /// </summary>
    private void InitializeComponent()
    {
        this.groupBox1 = new GroupBox();
        this.cbSrc = new ComboBox();
        this.cbDst = new ComboBox();
        this.btnStart = new Button();
        this.groupBox2 = new GroupBox();
        this.cbSrc2 = new ComboBox();
        this.cbDst2 = new ComboBox();
        this.btnStart2 = new Button();
        this.cbSendFrom = new ComboBox();
        this.btnStop = new Button();
        this.statusStrip1 = new StatusStrip();
        this.toolStripStatusLabel1 = new ToolStripStatusLabel();
        this.groupBox1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.statusStrip1.SuspendLayout();
        this.SuspendLayout();
        // groupBox1
        this.groupBox1.Controls.Add(this.cbSrc);
        this.groupBox1.Controls.Add(this.cbDst);
        this.groupBox1.Controls.Add(this.btnStart);
        this.groupBox1.Location = new Point(12, 12);
        this.groupBox1.Size = new Size(360, 60);
        this.cbSrc.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbSrc.Location = new Point(10, 22);
        this.cbSrc.Size = new Size(80, 21);
        this.cbDst.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbDst.Location = new Point(100, 22);
        this.cbDst.Size = new Size(80, 21);
        this.btnStart.Location = new Point(200, 20);
        this.btnStart.Size = new Size(150, 25);
        this.btnStart.Click += new EventHandler(this.btnStart_Click);
        // groupBox2
        this.groupBox2.Controls.Add(this.cbSrc2);
        this.groupBox2.Controls.Add(this.cbDst2);
        this.groupBox2.Controls.Add(this.btnStart2);
        this.groupBox2.Location = new Point(12, 80);
        this.groupBox2.Size = new Size(360, 60);
        this.cbSrc2.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbSrc2.Location = new Point(10, 22);
        this.cbSrc2.Size = new Size(80, 21);
        this.cbDst2.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbDst2.Location = new Point(100, 22);
        this.cbDst2.Size = new Size(80, 21);
        this.btnStart2.Location = new Point(200, 20);
        this.btnStart2.Size = new Size(150, 25);
        this.btnStart2.Click += new EventHandler(this.btnStart2_Click);
        // cbSendFrom, btnStop
        this.cbSendFrom.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbSendFrom.Location = new Point(22, 150);
        this.cbSendFrom.Size = new Size(170, 21);
        this.btnStop.Location = new Point(212, 148);
        this.btnStop.Size = new Size(150, 25);
        this.btnStop.Click += new EventHandler(this.btnStop_Click);
        // statusStrip1
        this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
        // MainForm2
        this.ClientSize = new Size(384, 210);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.cbSendFrom);
        this.Controls.Add(this.btnStop);
        this.Controls.Add(this.statusStrip1);
        this.Load += new EventHandler(this.MainForm2_Load);
        this.groupBox1.ResumeLayout(false);
        this.groupBox2.ResumeLayout(false);
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
