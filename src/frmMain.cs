/*
 * A Windows Forms window that shows the web pages of two modulators side by side in embedded
 * Chromium browsers, with buttons to switch their inputs. On load, both IPs are read from the
 * MODULATORS section of the ini file and fill the header labels, the IP fields and the browser
 * addresses. Each button handler builds a driver for one IP with port 0 and address 0, runs one
 * operation, and passes the returned RV to HandleError. The two switch buttons each chain four of
 * these handlers.
 */
using CefSharp.WinForms;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RensaRel
{
    public class frmMain : Form
    {
        private Panel pnlBottom;
        private SplitContainer splitContainer1;
        private ChromiumWebBrowser chromiumWebBrowser1;
        private ChromiumWebBrowser chromiumWebBrowser2;
        private Button btnDisableData;
        private Button btnEnableData;
        private Button btnSelectASIInput0;
        private Button btnSelectASIInput1;
        private Button btnMod2DisableData;
        private Button btnMod2EnableData;
        private Button btnMod2SelectASIInput0;
        private Button btnMod2SelectASIInput1;
        private Button btnSwitchToIstanbul;
        private Button btnSwitchToAnkara;
        private TextBox txtConsole;
        private Panel panel1;
        private Label lblMod1IP;
        private Panel panel2;
        private Label lblMod2IP;
        private Label label1;
        /// <summary>
        /// Appends instead of replacing, so the text box keeps a running history of errors.
        /// </summary>
        private void WriteMessage(string message)
        {
            this.txtConsole.Text += message + Environment.NewLine;
        }
        /// <summary>
        /// Set in frmMain_Load and read by every modulator-1 or modulator-2 handler.
        /// </summary>
        private string _mod1IP = string.Empty;
        private string _mod2IP = string.Empty;
        private IContainer components = null;

        public frmMain() => this.InitializeComponent();

        private void frmMain_Load(object sender, EventArgs e)
        {
            // The chained assignment gives the label and the field the same ini value.
            this.lblMod1IP.Text = this._mod1IP = IniFile.GetValue("MODULATORS", "Modulator1IP");
            this.lblMod2IP.Text = this._mod2IP = IniFile.GetValue("MODULATORS", "Modulator2IP");
            // The raw ini value is used directly as the page address.
            this.chromiumWebBrowser1.Load(this._mod1IP);
            this.chromiumWebBrowser2.Load(this._mod2IP);
        }

        /// <summary>
        /// Only failed results print anything, so a successful click leaves the console unchanged.
        /// </summary>
        private void HandleError(RV r)
        {
            if (!r.Error)
                return;
            this.WriteMessage(r.ErrorMessage);
        }

        private void SelectASIInput1(string ip)
        {
            // A new driver is built for each click, so no state is kept between operations.
            this.HandleError(new NewtecM6100Driver(ip, 0, 0).SetASIto1());
        }

        private void SelectASIInput0(string ip)
        {
            this.HandleError(new NewtecM6100Driver(ip, 0, 0).SetASIto0());
        }

        private void EnableData(string ip)
        {
            this.HandleError(new NewtecM6100Driver(ip, 0, 0).EnableTSInput());
        }

        private void DisableData(string ip)
        {
            this.HandleError(new NewtecM6100Driver(ip, 0, 0).DisableTSInput());
        }

        private void btnSelectASIInput1_Click(object sender, EventArgs e) => this.SelectASIInput1(this._mod1IP);

        private void btnSelectASIInput0_Click(object sender, EventArgs e) => this.SelectASIInput0(this._mod1IP);

        private void btnEnableData_Click(object sender, EventArgs e) => this.EnableData(this._mod1IP);

        private void btnDisableData_Click(object sender, EventArgs e) => this.DisableData(this._mod1IP);

        private void btnSwitchToIstanbul_Click(object sender, EventArgs e)
        {
            // Modulator 1 selects ASI 0 and then enables data, and modulator 2 repeats this. A
            // failed step is only logged, so the later steps still run.
            this.btnSelectASIInput0_Click(null, null);
            this.btnEnableData_Click(null, null);
            this.btnMod2SelectASIInput0_Click(null, null);
            this.btnMod2EnableData_Click(null, null);
        }

        private void btnSwitchToAnkara_Click(object sender, EventArgs e)
        {
            // The reverse order: data is disabled before ASI 1 is selected, first on modulator 1
            // and then on modulator 2.
            this.btnDisableData_Click(null, null);
            this.btnSelectASIInput1_Click(null, null);
            this.btnMod2DisableData_Click(null, null);
            this.btnMod2SelectASIInput1_Click(null, null);
        }

        /// <summary>
        /// These handlers match the modulator-1 ones but use _mod2IP.
        /// </summary>
        private void btnMod2SelectASIInput1_Click(object sender, EventArgs e) => this.SelectASIInput1(this._mod2IP);

        private void btnMod2SelectASIInput0_Click(object sender, EventArgs e) => this.SelectASIInput0(this._mod2IP);

        private void btnMod2EnableData_Click(object sender, EventArgs e) => this.EnableData(this._mod2IP);

        private void btnMod2DisableData_Click(object sender, EventArgs e) => this.DisableData(this._mod2IP);

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so base.Dispose does the real work
            // here.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a 150-pixel bottom panel holding the buttons, the label and the console, plus a
        /// split container that fills the rest. Each half holds a browser under a black header with
        /// an IP label. The SuspendLayout and ResumeLayout pairs hold back layout until all
        /// controls are configured.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            this.pnlBottom = new Panel();
            this.label1 = new Label();
            this.txtConsole = new TextBox();
            this.btnSwitchToIstanbul = new Button();
            this.btnSwitchToAnkara = new Button();
            this.btnMod2DisableData = new Button();
            this.btnMod2EnableData = new Button();
            this.btnDisableData = new Button();
            this.btnMod2SelectASIInput0 = new Button();
            this.btnEnableData = new Button();
            this.btnMod2SelectASIInput1 = new Button();
            this.btnSelectASIInput0 = new Button();
            this.btnSelectASIInput1 = new Button();
            this.splitContainer1 = new SplitContainer();
            this.chromiumWebBrowser1 = new ChromiumWebBrowser();
            this.panel1 = new Panel();
            this.lblMod1IP = new Label();
            this.chromiumWebBrowser2 = new ChromiumWebBrowser();
            this.panel2 = new Panel();
            this.lblMod2IP = new Label();
            this.pnlBottom.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.pnlBottom.Controls.Add(this.label1);
            this.pnlBottom.Controls.Add(this.txtConsole);
            this.pnlBottom.Controls.Add(this.btnSwitchToIstanbul);
            this.pnlBottom.Controls.Add(this.btnSwitchToAnkara);
            this.pnlBottom.Controls.Add(this.btnMod2DisableData);
            this.pnlBottom.Controls.Add(this.btnMod2EnableData);
            this.pnlBottom.Controls.Add(this.btnDisableData);
            this.pnlBottom.Controls.Add(this.btnMod2SelectASIInput0);
            this.pnlBottom.Controls.Add(this.btnEnableData);
            this.pnlBottom.Controls.Add(this.btnMod2SelectASIInput1);
            this.pnlBottom.Controls.Add(this.btnSelectASIInput0);
            this.pnlBottom.Controls.Add(this.btnSelectASIInput1);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.pnlBottom.Location = new Point(0, 572);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(1802, 150);
            this.pnlBottom.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point);
            this.label1.Location = new Point(579, 70);
            this.label1.Name = "label1";
            this.label1.Size = new Size(423, 19);
            this.label1.TabIndex = 3;
            this.label1.Text = "İstanbul'dan gelen DATA devre dışı bırakılır ve ASI1 seçilir";
            this.txtConsole.Dock = DockStyle.Bottom;
            this.txtConsole.Location = new Point(0, 103);
            this.txtConsole.Multiline = true;
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.Size = new Size(1802, 47);
            this.txtConsole.TabIndex = 2;
            this.btnSwitchToIstanbul.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSwitchToIstanbul.Font = new Font("Verdana", 18f, FontStyle.Regular, GraphicsUnit.Point);
            this.btnSwitchToIstanbul.Location = new Point(909, 13);
            this.btnSwitchToIstanbul.Name = "btnSwitchToIstanbul";
            this.btnSwitchToIstanbul.Size = new Size(311, 48);
            this.btnSwitchToIstanbul.TabIndex = 1;
            this.btnSwitchToIstanbul.Text = "İstanbul Yayınına Geç";
            this.btnSwitchToIstanbul.UseVisualStyleBackColor = true;
            this.btnSwitchToIstanbul.Click += new EventHandler(this.btnSwitchToIstanbul_Click);
            this.btnSwitchToAnkara.BackColor = Color.Yellow;
            this.btnSwitchToAnkara.Font = new Font("Verdana", 18f, FontStyle.Regular, GraphicsUnit.Point);
            this.btnSwitchToAnkara.Location = new Point(579, 13);
            this.btnSwitchToAnkara.Name = "btnSwitchToAnkara";
            this.btnSwitchToAnkara.Size = new Size(311, 48);
            this.btnSwitchToAnkara.TabIndex = 1;
            this.btnSwitchToAnkara.Text = "Ankara Yayınına Geç";
            this.btnSwitchToAnkara.UseVisualStyleBackColor = false;
            this.btnSwitchToAnkara.Click += new EventHandler(this.btnSwitchToAnkara_Click);
            this.btnMod2DisableData.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMod2DisableData.BackColor = Color.DarkOrange;
            this.btnMod2DisableData.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnMod2DisableData.ForeColor = Color.White;
            this.btnMod2DisableData.Location = new Point(1654, 57);
            this.btnMod2DisableData.Name = "btnMod2DisableData";
            this.btnMod2DisableData.Size = new Size(136, 38);
            this.btnMod2DisableData.TabIndex = 0;
            this.btnMod2DisableData.Text = "Disable Data";
            this.btnMod2DisableData.UseVisualStyleBackColor = false;
            this.btnMod2DisableData.Click += new EventHandler(this.btnMod2DisableData_Click);
            this.btnMod2EnableData.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMod2EnableData.BackColor = Color.LightCyan;
            this.btnMod2EnableData.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnMod2EnableData.Location = new Point(1654, 13);
            this.btnMod2EnableData.Name = "btnMod2EnableData";
            this.btnMod2EnableData.Size = new Size(136, 38);
            this.btnMod2EnableData.TabIndex = 0;
            this.btnMod2EnableData.Text = "Enable Data";
            this.btnMod2EnableData.UseVisualStyleBackColor = false;
            this.btnMod2EnableData.Click += new EventHandler(this.btnMod2EnableData_Click);
            this.btnDisableData.BackColor = Color.DarkOrange;
            this.btnDisableData.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnDisableData.ForeColor = Color.White;
            this.btnDisableData.Location = new Point(162, 57);
            this.btnDisableData.Name = "btnDisableData";
            this.btnDisableData.Size = new Size(136, 38);
            this.btnDisableData.TabIndex = 0;
            this.btnDisableData.Text = "Disable Data";
            this.btnDisableData.UseVisualStyleBackColor = false;
            this.btnDisableData.Click += new EventHandler(this.btnDisableData_Click);
            this.btnMod2SelectASIInput0.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMod2SelectASIInput0.BackColor = Color.DarkOrange;
            this.btnMod2SelectASIInput0.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnMod2SelectASIInput0.ForeColor = Color.White;
            this.btnMod2SelectASIInput0.Location = new Point(1512, 57);
            this.btnMod2SelectASIInput0.Name = "btnMod2SelectASIInput0";
            this.btnMod2SelectASIInput0.Size = new Size(136, 38);
            this.btnMod2SelectASIInput0.TabIndex = 0;
            this.btnMod2SelectASIInput0.Text = "Disable ASI";
            this.btnMod2SelectASIInput0.UseVisualStyleBackColor = false;
            this.btnMod2SelectASIInput0.Click += new EventHandler(this.btnMod2SelectASIInput0_Click);
            this.btnEnableData.BackColor = Color.LightCyan;
            this.btnEnableData.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnEnableData.Location = new Point(162, 13);
            this.btnEnableData.Name = "btnEnableData";
            this.btnEnableData.Size = new Size(136, 38);
            this.btnEnableData.TabIndex = 0;
            this.btnEnableData.Text = "Enable Data";
            this.btnEnableData.UseVisualStyleBackColor = false;
            this.btnEnableData.Click += new EventHandler(this.btnEnableData_Click);
            this.btnMod2SelectASIInput1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMod2SelectASIInput1.BackColor = Color.LightCyan;
            this.btnMod2SelectASIInput1.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnMod2SelectASIInput1.Location = new Point(1512, 13);
            this.btnMod2SelectASIInput1.Name = "btnMod2SelectASIInput1";
            this.btnMod2SelectASIInput1.Size = new Size(136, 38);
            this.btnMod2SelectASIInput1.TabIndex = 0;
            this.btnMod2SelectASIInput1.Text = "ASI1 Girişi Seç";
            this.btnMod2SelectASIInput1.UseVisualStyleBackColor = false;
            this.btnMod2SelectASIInput1.Click += new EventHandler(this.btnMod2SelectASIInput1_Click);
            this.btnSelectASIInput0.BackColor = Color.DarkOrange;
            this.btnSelectASIInput0.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnSelectASIInput0.ForeColor = Color.White;
            this.btnSelectASIInput0.Location = new Point(20, 57);
            this.btnSelectASIInput0.Name = "btnSelectASIInput0";
            this.btnSelectASIInput0.Size = new Size(136, 38);
            this.btnSelectASIInput0.TabIndex = 0;
            this.btnSelectASIInput0.Text = "Disable ASI";
            this.btnSelectASIInput0.UseVisualStyleBackColor = false;
            this.btnSelectASIInput0.Click += new EventHandler(this.btnSelectASIInput0_Click);
            this.btnSelectASIInput1.BackColor = Color.LightCyan;
            this.btnSelectASIInput1.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point);
            this.btnSelectASIInput1.Location = new Point(20, 13);
            this.btnSelectASIInput1.Name = "btnSelectASIInput1";
            this.btnSelectASIInput1.Size = new Size(136, 38);
            this.btnSelectASIInput1.TabIndex = 0;
            this.btnSelectASIInput1.Text = "ASI1 Girişi Seç";
            this.btnSelectASIInput1.UseVisualStyleBackColor = false;
            this.btnSelectASIInput1.Click += new EventHandler(this.btnSelectASIInput1_Click);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.chromiumWebBrowser1);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.chromiumWebBrowser2);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new Size(1802, 572);
            this.splitContainer1.SplitterDistance = 890;
            this.splitContainer1.TabIndex = 1;
            this.chromiumWebBrowser1.ActivateBrowserOnCreation = false;
            this.chromiumWebBrowser1.Dock = DockStyle.Fill;
            this.chromiumWebBrowser1.Location = new Point(0, 40);
            this.chromiumWebBrowser1.Name = "chromiumWebBrowser1";
            this.chromiumWebBrowser1.Size = new Size(890, 532);
            this.chromiumWebBrowser1.TabIndex = 0;
            this.panel1.BackColor = Color.Black;
            this.panel1.Controls.Add(this.lblMod1IP);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(890, 40);
            this.panel1.TabIndex = 1;
            this.lblMod1IP.AutoSize = true;
            this.lblMod1IP.Font = new Font("Verdana", 14.25f, FontStyle.Bold, GraphicsUnit.Point);
            this.lblMod1IP.ForeColor = Color.White;
            this.lblMod1IP.Location = new Point(15, 8);
            this.lblMod1IP.Name = "lblMod1IP";
            this.lblMod1IP.Size = new Size(31, 23);
            this.lblMod1IP.TabIndex = 0;
            this.lblMod1IP.Text = "...";
            this.chromiumWebBrowser2.ActivateBrowserOnCreation = false;
            this.chromiumWebBrowser2.Dock = DockStyle.Fill;
            this.chromiumWebBrowser2.Location = new Point(0, 40);
            this.chromiumWebBrowser2.Name = "chromiumWebBrowser2";
            this.chromiumWebBrowser2.Size = new Size(908, 532);
            this.chromiumWebBrowser2.TabIndex = 0;
            this.panel2.BackColor = Color.Black;
            this.panel2.Controls.Add(this.lblMod2IP);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(908, 40);
            this.panel2.TabIndex = 2;
            this.lblMod2IP.AutoSize = true;
            this.lblMod2IP.Font = new Font("Verdana", 14.25f, FontStyle.Bold, GraphicsUnit.Point);
            this.lblMod2IP.ForeColor = Color.White;
            this.lblMod2IP.Location = new Point(15, 8);
            this.lblMod2IP.Name = "lblMod2IP";
            this.lblMod2IP.Size = new Size(31, 23);
            this.lblMod2IP.TabIndex = 0;
            this.lblMod2IP.Text = "...";
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1802, 722);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.pnlBottom);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Istanbul Ankara Modulator Geçiş";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.frmMain_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
