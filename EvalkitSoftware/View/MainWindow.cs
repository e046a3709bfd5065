/*
 * Runs the main evaluation-kit window, which lists programmers, connects to one of them, and then
 * builds a sensor panel for a chosen TLI4970 variant. Connect, disconnect and refresh requests
 * leave the window only by raising GuiProgrammerChangedEventHandler, and the public
 * ConnectToProgrammer, DisconnectProgrammer and ChangeProgrammerList methods are the entry points
 * for coming back in. Most methods that may run off the UI thread re-post themselves with
 * BeginInvoke and return, so all control access happens on the UI thread. Two programmer families
 * are told apart by substrings of the programmer's ToString(): names containing "XMC" use
 * MainPanel_XMC2GO and a COM-port device, and the others use MainPanel_PGSISI2 after a firmware
 * configuration step. Choosing an entry in cbSensors calls CreateAndSetGui, which creates mDevice
 * and swaps the panel in the right-hand cell of tlpMain.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using ProgrammerModule;
using HelperLibrary;
using SensorModule;
using Properties = EvalkitSoftware.Properties;
using EvalkitSoftware.View.Dialogs;
using EvalkitSoftware.Events;
using EvalkitSoftware.View.DevicePanels;
using USBDeviceHelpers;

namespace EvalkitSoftware.View
{
    /// <summary>
    /// Eval-Kit GUI for TLI4970
    /// 
    /// This class implements the GUI for the Eval-Kit and manages a Programmer
    /// and a sensor device.
    /// The GUI can only connect to one Programmer but to many sensors over this one Programmer.
    /// </summary>
    internal class MainWindow : Form
    {
        #region Settings

        /// <summary>
        /// String if no sensor is selected
        /// </summary>
        private const String none = "<<none>>";
        #endregion

        #region Events

        /// <summary>
        /// Raised with a programmer name and a connect flag. A null name with true comes from the
        /// refresh button, a selected name with true asks for a connection, and any name with false
        /// asks for a disconnect.
        /// </summary>
        public event dGuiProgrammerChangedEvent GuiProgrammerChangedEventHandler;
        public delegate void dGuiProgrammerChangedEvent(object sender, GuiProgrammerChangedEventArgs e);

        #endregion

        #region Delegates
        /// <summary>
        /// delegates are need to access the gui from threads which don't
        /// run in the gui thread.
        /// </summary>
        private delegate void dConfigureGuiForTLI4970(UserControl TabPage);
        private delegate void dSetTextbox(TextBox tb, string txt);
        private delegate void dChangeProgrammerList(string[] programmerNames);
        /// <summary>
        /// ConnectToProgrammer re-posts itself through this delegate. BeginInvoke passes the
        /// programmer inside an object array.
        /// </summary>
        private delegate void dConnectToProgrammer(ref Programmer programmer);
        private delegate void dDisconnectProgrammer(bool Closing, bool ConnectionLost);
        private delegate void dResetGui();
        private delegate void dChangeSensorList(string[] sensorNames);
        private delegate void dSetColor(Control c, Color col);
        private delegate void dDisplayCriticalError(string Message);
        private delegate void dTRunProgressWindow();
        /// <summary>
        /// Lets progress events raised on a worker thread be replayed on the UI thread, where the
        /// ProgressWindow controls can be updated.
        /// </summary>
        private delegate void dProgrammer_ProgressEventHandler(object sender, FirmwareProgressEventArgs e);
        private delegate void dChangeChannelList(object[] ChannelList);
        #endregion

        #region Gui Elements

        /// <summary>
        /// Owns toolTip1, and Dispose frees it together with any other designer components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbPelrebex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tlpAll;
        private System.Windows.Forms.MenuStrip msMainMenu;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.FlowLayoutPanel fpButtons;
        private System.Windows.Forms.TableLayoutPanel tlpSideBar;
        private System.Windows.Forms.Label lProgrammer;
        private System.Windows.Forms.ListBox lbProgrammer;
        private System.Windows.Forms.Label lSensor;
        private System.Windows.Forms.ComboBox cbSensors;
        private System.Windows.Forms.Label lProtocol;
        private System.Windows.Forms.TextBox tbProtocol;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button bRefresh;
        private System.Windows.Forms.Button bDiscProgrammer;
        private System.Windows.Forms.Button bConnectProg;
        private System.Windows.Forms.Button bStart;
        private System.Windows.Forms.Button bPowerOn;
        private System.Windows.Forms.ToolStripMenuItem sensorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eEPROMRegisterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openInterfaceDescriptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiEmcTest;
        private System.Windows.Forms.ToolStripMenuItem eMCTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sICIInterfaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setEEPROMTimingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flashXMCToolStripMenuItem;

        #endregion

        #region Private Variables

        /// <summary>
        /// pointer to instance of the programmer class.
        /// There can only be one programmer but many sensors connected to.
        /// </summary>
        private Programmer mProgrammer;

        /// <summary>
        /// instance of the Logger class.
        /// Singleton !!!
        /// </summary>
        private Logger mLog;

        /// <summary>
        /// pointer to device currently controlled
        /// </summary>
        private TLI4970 mDevice;

        /// <summary>
        /// Progress Window shown during firmware upload.
        /// </summary>
        private ProgressWindow mProgress;

        /// <summary>
        /// Thread responsible for continuously updating the register values
        /// </summary>
        private Thread mRefreshThread = null;

        /// <summary>
        /// Used to stop refresh thread
        /// </summary>
        private AutoResetEvent mRefreshThreadStop = new AutoResetEvent(false);

        /// <summary>
        /// terminates emergency voltage warning.
        /// </summary>
        private AutoResetEvent mRefreshErrorStop = new AutoResetEvent(false);

        /// <summary>
        /// terminates error dialog
        /// </summary>
        private ManualResetEvent mStartErrorDialogInterrupt = new ManualResetEvent(false);

        /// <summary>
        /// trigger stopping of continuous read
        /// </summary>
        private Thread threadContRead;

        /// <summary>
        /// color for error
        /// </summary>
        private readonly Color ErrorColor = Color.FromArgb(227, 0, 52);

        /// <summary>
        /// normal background color
        /// </summary>
        private readonly Color TintColor = Color.FromArgb(200, 216, 230);

        /// <summary>
        /// EEPROM map dialog of the XMC based kit
        /// </summary>
        private Form EepromMap;

        /// <summary>
        /// dialog currently shown
        /// </summary>
        private Form mCurrDialog;

        /// <summary>
        /// set when closing was suppressed to disconnect the programmer first
        /// </summary>
        private bool SuppressedClosing;

        /// <summary>
        /// EEPROM timing dialog
        /// </summary>
        private Form burnTiming;

        #endregion

        #region Const. & Dest.
        
        /// <summary>
        /// Controls must exist before SetTooltipText attaches texts to them, so InitializeComponent
        /// runs first.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            SetTooltipText();

            // The logger is shared through the singleton, so every part that logs writes to the
            // same instance.
            mLog = Singleton<Logger>.Instance;
            // The window is created once here and then reused on every firmware start, when
            // tRunProgressWindow shows it and ConfigProgrammer closes it again.
            mProgress = new ProgressWindow();

            // Makes sure the settings folders exist before anything reads or writes in them.
            CheckDirectories();

            // Replaces the icon that InitializeComponent loaded from the form's resource file with
            // the one from the project resources.
            this.Icon = Properties.Resources.EvalkitIcon;
        }

        /// <summary>
        /// Destructor
        /// Makes sure that every thread is finished before closing the GUI
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // This runs before the connection is closed, so a running refresh thread is stopped
            // and joined first and cannot use a closed connection.
            TerminateRefreshThread();

            //close programmer connection
            if (disposing && (mProgrammer != null && mProgrammer.FirmwareStarted))
            {
                // The connection is closed only while the programmer's firmware is reported as
                // started.
                mProgrammer.CloseConnection();
            }

            // Freeing managed components only when disposing follows the standard Dispose(bool)
            // pattern.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base Form releases the window handle and the child controls.
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. bRefresh, bDiscProgrammer and bConnectProg all share
        /// bConnectProg_Click, which tells them apart by sender. The sidebar starts with only the
        /// programmer controls showing, while the sensor controls and the Sensor and Help menus
        /// stay hidden or disabled until a sensor panel is configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.pbPelrebex = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbProtocol = new System.Windows.Forms.TextBox();
            this.bPowerOn = new System.Windows.Forms.Button();
            this.tlpAll = new System.Windows.Forms.TableLayoutPanel();
            this.msMainMenu = new System.Windows.Forms.MenuStrip();
            this.sensorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eEPROMRegisterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sICIInterfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setEEPROMTimingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEmcTest = new System.Windows.Forms.ToolStripMenuItem();
            this.eMCTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openInterfaceDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashXMCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.fpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tlpSideBar = new System.Windows.Forms.TableLayoutPanel();
            this.lProgrammer = new System.Windows.Forms.Label();
            this.lbProgrammer = new System.Windows.Forms.ListBox();
            this.lSensor = new System.Windows.Forms.Label();
            this.cbSensors = new System.Windows.Forms.ComboBox();
            this.lProtocol = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.bRefresh = new System.Windows.Forms.Button();
            this.bDiscProgrammer = new System.Windows.Forms.Button();
            this.bConnectProg = new System.Windows.Forms.Button();
            this.bStart = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPelrebex)).BeginInit();
            this.tlpAll.SuspendLayout();
            this.msMainMenu.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.tlpSideBar.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pbPelrebex, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 24);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1023, 78);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(216)))), ((int)(((byte)(230)))));
            this.label1.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(869, 78);
            this.label1.TabIndex = 14;
            this.label1.Text = "Evaluation Kit for Current Sensors";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbPelrebex
            // 
            this.pbPelrebex.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pbPelrebex.Image = global::EvalkitSoftware.Properties.Resources.Logo_Pelrebex;
            this.pbPelrebex.Location = new System.Drawing.Point(869, 0);
            this.pbPelrebex.Margin = new System.Windows.Forms.Padding(0);
            this.pbPelrebex.Name = "pbPelrebex";
            this.pbPelrebex.Size = new System.Drawing.Size(154, 78);
            this.pbPelrebex.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPelrebex.TabIndex = 13;
            this.pbPelrebex.TabStop = false;
            // 
            // tbProtocol
            // 
            this.tbProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProtocol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(216)))), ((int)(((byte)(230)))));
            this.tbProtocol.Location = new System.Drawing.Point(3, 165);
            this.tbProtocol.Name = "tbProtocol";
            this.tbProtocol.ReadOnly = true;
            this.tbProtocol.Size = new System.Drawing.Size(144, 23);
            this.tbProtocol.TabIndex = 7;
            this.toolTip1.SetToolTip(this.tbProtocol, "communication protocol between sensor and programmer");
            this.tbProtocol.Visible = false;
            // 
            // bPowerOn
            // 
            this.bPowerOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bPowerOn.Location = new System.Drawing.Point(3, 223);
            this.bPowerOn.Name = "bPowerOn";
            this.bPowerOn.Size = new System.Drawing.Size(144, 23);
            this.bPowerOn.TabIndex = 14;
            this.bPowerOn.Text = "Power is On";
            this.toolTip1.SetToolTip(this.bPowerOn, "turns the supply power of the sensor on or off");
            this.bPowerOn.UseVisualStyleBackColor = true;
            this.bPowerOn.Visible = false;
            this.bPowerOn.Click += new System.EventHandler(this.bPowerOn_Click);
            // 
            // tlpAll
            // 
            this.tlpAll.AutoScroll = true;
            this.tlpAll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpAll.ColumnCount = 1;
            this.tlpAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAll.Controls.Add(this.msMainMenu, 0, 0);
            this.tlpAll.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tlpAll.Controls.Add(this.tlpMain, 0, 3);
            this.tlpAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAll.Location = new System.Drawing.Point(0, 0);
            this.tlpAll.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAll.Name = "tlpAll";
            this.tlpAll.RowCount = 4;
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tlpAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAll.Size = new System.Drawing.Size(1023, 711);
            this.tlpAll.TabIndex = 16;
            // 
            // msMainMenu
            // 
            this.msMainMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msMainMenu.AutoSize = false;
            this.msMainMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.msMainMenu.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sensorToolStripMenuItem,
            this.tsmiEmcTest,
            this.helpToolStripMenuItem,
            this.flashXMCToolStripMenuItem});
            this.msMainMenu.Location = new System.Drawing.Point(0, 0);
            this.msMainMenu.Name = "msMainMenu";
            this.msMainMenu.Size = new System.Drawing.Size(1023, 24);
            this.msMainMenu.TabIndex = 18;
            this.msMainMenu.Text = "menuStrip1";
            // 
            // sensorToolStripMenuItem
            // 
            this.sensorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eEPROMRegisterToolStripMenuItem,
            this.sICIInterfaceToolStripMenuItem,
            this.setEEPROMTimingToolStripMenuItem});
            this.sensorToolStripMenuItem.Enabled = false;
            this.sensorToolStripMenuItem.Name = "sensorToolStripMenuItem";
            this.sensorToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.sensorToolStripMenuItem.Text = "Sensor";
            // 
            // eEPROMRegisterToolStripMenuItem
            // 
            this.eEPROMRegisterToolStripMenuItem.Name = "eEPROMRegisterToolStripMenuItem";
            this.eEPROMRegisterToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.eEPROMRegisterToolStripMenuItem.Text = "EEPROM Register";
            this.eEPROMRegisterToolStripMenuItem.Click += new System.EventHandler(this.eEPROMRegisterToolStripMenuItem_Click);
            // 
            // sICIInterfaceToolStripMenuItem
            // 
            this.sICIInterfaceToolStripMenuItem.Name = "sICIInterfaceToolStripMenuItem";
            this.sICIInterfaceToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.sICIInterfaceToolStripMenuItem.Text = "Interfaces";
            this.sICIInterfaceToolStripMenuItem.Click += new System.EventHandler(this.sICIInterfaceToolStripMenuItem_Click);
            // 
            // setEEPROMTimingToolStripMenuItem
            // 
            this.setEEPROMTimingToolStripMenuItem.Name = "setEEPROMTimingToolStripMenuItem";
            this.setEEPROMTimingToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.setEEPROMTimingToolStripMenuItem.Text = "Set EEPROM Timing";
            this.setEEPROMTimingToolStripMenuItem.Click += new System.EventHandler(this.setEEPROMTimingToolStripMenuItem_Click);
            // 
            // tsmiEmcTest
            // 
            this.tsmiEmcTest.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eMCTestToolStripMenuItem});
            this.tsmiEmcTest.Name = "tsmiEmcTest";
            this.tsmiEmcTest.Size = new System.Drawing.Size(50, 20);
            this.tsmiEmcTest.Text = "EMC";
            this.tsmiEmcTest.Visible = false;
            // 
            // eMCTestToolStripMenuItem
            // 
            this.eMCTestToolStripMenuItem.Name = "eMCTestToolStripMenuItem";
            this.eMCTestToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.eMCTestToolStripMenuItem.Text = "EMC-Test";
            this.eMCTestToolStripMenuItem.Click += new System.EventHandler(this.eMCTestToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.openInterfaceDescriptionToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Enabled = false;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(245, 22);
            this.helpToolStripMenuItem1.Text = "Open Manual";
            this.helpToolStripMenuItem1.Visible = false;
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // openInterfaceDescriptionToolStripMenuItem
            // 
            this.openInterfaceDescriptionToolStripMenuItem.Name = "openInterfaceDescriptionToolStripMenuItem";
            this.openInterfaceDescriptionToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.openInterfaceDescriptionToolStripMenuItem.Text = "Open Interface Description";
            this.openInterfaceDescriptionToolStripMenuItem.Visible = false;
            this.openInterfaceDescriptionToolStripMenuItem.Click += new System.EventHandler(this.openInterfaceDescriptionToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.ToolTipText = "About this program";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // flashXMCToolStripMenuItem
            // 
            this.flashXMCToolStripMenuItem.Name = "flashXMCToolStripMenuItem";
            this.flashXMCToolStripMenuItem.Size = new System.Drawing.Size(88, 20);
            this.flashXMCToolStripMenuItem.Text = "Flash XMC";
            this.flashXMCToolStripMenuItem.Click += new System.EventHandler(this.flashXMCToolStripMenuItem_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.fpButtons, 1, 1);
            this.tlpMain.Controls.Add(this.tlpSideBar, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 114);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(1023, 594);
            this.tlpMain.TabIndex = 17;
            // 
            // fpButtons
            // 
            this.fpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpButtons.AutoSize = true;
            this.fpButtons.Location = new System.Drawing.Point(167, 594);
            this.fpButtons.Margin = new System.Windows.Forms.Padding(0);
            this.fpButtons.Name = "fpButtons";
            this.fpButtons.Size = new System.Drawing.Size(856, 1);
            this.fpButtons.TabIndex = 8;
            // 
            // tlpSideBar
            // 
            this.tlpSideBar.AutoScroll = true;
            this.tlpSideBar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpSideBar.ColumnCount = 2;
            this.tlpSideBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.tlpSideBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tlpSideBar.Controls.Add(this.lProgrammer, 0, 0);
            this.tlpSideBar.Controls.Add(this.lbProgrammer, 0, 1);
            this.tlpSideBar.Controls.Add(this.lSensor, 0, 5);
            this.tlpSideBar.Controls.Add(this.cbSensors, 0, 6);
            this.tlpSideBar.Controls.Add(this.lProtocol, 0, 7);
            this.tlpSideBar.Controls.Add(this.tbProtocol, 0, 8);
            this.tlpSideBar.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tlpSideBar.Controls.Add(this.bStart, 0, 12);
            this.tlpSideBar.Controls.Add(this.bPowerOn, 0, 13);
            this.tlpSideBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSideBar.Location = new System.Drawing.Point(0, 0);
            this.tlpSideBar.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSideBar.Name = "tlpSideBar";
            this.tlpSideBar.RowCount = 15;
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSideBar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSideBar.Size = new System.Drawing.Size(167, 594);
            this.tlpSideBar.TabIndex = 9;
            // 
            // lProgrammer
            // 
            this.lProgrammer.AutoSize = true;
            this.lProgrammer.Location = new System.Drawing.Point(3, 0);
            this.lProgrammer.Name = "lProgrammer";
            this.lProgrammer.Size = new System.Drawing.Size(86, 16);
            this.lProgrammer.TabIndex = 1;
            this.lProgrammer.Text = "Programmer";
            // 
            // lbProgrammer
            // 
            this.lbProgrammer.Font = new System.Drawing.Font("Arial", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProgrammer.FormattingEnabled = true;
            this.lbProgrammer.ItemHeight = 15;
            this.lbProgrammer.Location = new System.Drawing.Point(3, 19);
            this.lbProgrammer.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lbProgrammer.Name = "lbProgrammer";
            this.lbProgrammer.Size = new System.Drawing.Size(144, 49);
            this.lbProgrammer.TabIndex = 0;
            this.lbProgrammer.SelectedIndexChanged += new System.EventHandler(this.lbProgrammer_SelectedIndexChanged);
            // 
            // lSensor
            // 
            this.lSensor.AutoSize = true;
            this.lSensor.Location = new System.Drawing.Point(3, 99);
            this.lSensor.Name = "lSensor";
            this.lSensor.Size = new System.Drawing.Size(53, 16);
            this.lSensor.TabIndex = 4;
            this.lSensor.Text = "Sensor";
            this.lSensor.Visible = false;
            // 
            // cbSensors
            // 
            this.cbSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSensors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSensors.FormattingEnabled = true;
            this.cbSensors.Items.AddRange(new object[] {
            "None"});
            this.cbSensors.Location = new System.Drawing.Point(3, 118);
            this.cbSensors.Name = "cbSensors";
            this.cbSensors.Size = new System.Drawing.Size(144, 24);
            this.cbSensors.TabIndex = 5;
            this.cbSensors.Visible = false;
            this.cbSensors.SelectedIndexChanged += new System.EventHandler(this.cbSensors_SelectedIndexChanged);
            // 
            // lProtocol
            // 
            this.lProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lProtocol.AutoSize = true;
            this.lProtocol.Location = new System.Drawing.Point(3, 146);
            this.lProtocol.Name = "lProtocol";
            this.lProtocol.Size = new System.Drawing.Size(144, 16);
            this.lProtocol.TabIndex = 6;
            this.lProtocol.Text = "Protocol";
            this.lProtocol.Visible = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.Controls.Add(this.bRefresh, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.bDiscProgrammer, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.bConnectProg, 0, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 68);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(150, 31);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // bRefresh
            // 
            this.bRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.bRefresh.Enabled = false;
            this.bRefresh.Image = global::EvalkitSoftware.Properties.Resources.RepeatHS;
            this.bRefresh.Location = new System.Drawing.Point(100, 0);
            this.bRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(50, 28);
            this.bRefresh.TabIndex = 8;
            this.bRefresh.UseVisualStyleBackColor = false;
            this.bRefresh.Click += new System.EventHandler(this.bConnectProg_Click);
            // 
            // bDiscProgrammer
            // 
            this.bDiscProgrammer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bDiscProgrammer.BackColor = System.Drawing.SystemColors.Control;
            this.bDiscProgrammer.Enabled = false;
            this.bDiscProgrammer.Image = global::EvalkitSoftware.Properties.Resources.disconnect_icon;
            this.bDiscProgrammer.Location = new System.Drawing.Point(50, 0);
            this.bDiscProgrammer.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.bDiscProgrammer.Name = "bDiscProgrammer";
            this.bDiscProgrammer.Size = new System.Drawing.Size(50, 28);
            this.bDiscProgrammer.TabIndex = 7;
            this.bDiscProgrammer.UseVisualStyleBackColor = false;
            this.bDiscProgrammer.Click += new System.EventHandler(this.bConnectProg_Click);
            // 
            // bConnectProg
            // 
            this.bConnectProg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bConnectProg.BackColor = System.Drawing.SystemColors.Control;
            this.bConnectProg.Enabled = false;
            this.bConnectProg.Image = global::EvalkitSoftware.Properties.Resources.connect_icon;
            this.bConnectProg.Location = new System.Drawing.Point(3, 0);
            this.bConnectProg.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.bConnectProg.Name = "bConnectProg";
            this.bConnectProg.Size = new System.Drawing.Size(47, 28);
            this.bConnectProg.TabIndex = 6;
            this.bConnectProg.UseVisualStyleBackColor = false;
            this.bConnectProg.Click += new System.EventHandler(this.bConnectProg_Click);
            // 
            // bStart
            // 
            this.bStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bStart.Location = new System.Drawing.Point(3, 194);
            this.bStart.Name = "bStart";
            this.bStart.Size = new System.Drawing.Size(144, 23);
            this.bStart.TabIndex = 13;
            this.bStart.Text = "Start";
            this.bStart.UseVisualStyleBackColor = true;
            this.bStart.Visible = false;
            this.bStart.Click += new System.EventHandler(this.bStart_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.ClientSize = new System.Drawing.Size(1023, 711);
            this.Controls.Add(this.tlpAll);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(82, 63);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Evalkit for Current Sensors";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPelrebex)).EndInit();
            this.tlpAll.ResumeLayout(false);
            this.msMainMenu.ResumeLayout(false);
            this.msMainMenu.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tlpSideBar.ResumeLayout(false);
            this.tlpSideBar.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Displays critical Error in with in message box.
        /// </summary>
        /// <param name="Message">The message.</param>
        public void DisplayCriticalError(string Message)
        {
            // Posting with BeginInvoke returns at once, so a worker thread reporting an error is
            // not blocked until the user presses OK.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dDisplayCriticalError(DisplayCriticalError), new object[] { Message });
            }
            else
            {
                // The message box is owned by this window, so it stays on top of the window and
                // blocks input to it.
                MessageBox.Show(this, Message, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        #endregion

        #region Gui Handling

        /// <summary>
        /// Called when the GUI is connected to a programmer.
        /// In this case the firmware of the programmer gets started.
        /// </summary>
        /// <param name="programmer"></param>
        public void ConnectToProgrammer(ref Programmer programmer)
        {
            // When called from another thread, the call is queued on the UI thread and this
            // invocation returns without connecting.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dConnectToProgrammer(ConnectToProgrammer), new object[] { programmer });
            }
            else
            {
                mLog.Log("GUI Connected to Programmer", Logger.LogLevel.INFORMATION);

                // From here on mProgrammer is non-null, and later handlers such as FormClosing and
                // bStart_Click use that to tell whether a connection exists.
                mProgrammer = programmer;

                this.Text = mProgrammer.ToString();
                // Any programmer whose name lacks "XMC2Go" goes through the firmware configuration
                // in StartFirmware. An "XMC2Go" programmer skips it and moves straight to sensor
                // selection.
                if (!mProgrammer.ToString().Contains("XMC2Go")) {
                    // The handler is subscribed before StartFirmware, so progress reported while
                    // the configuration runs already reaches the progress window.
                    mProgrammer.ProgressEventHandler += mProgrammer_ProgressEventHandler;
                    StartFirmware();//start firmware
                } else {
                    SetSensorSelectVisible(true);
                }
                
            }
        }

        /// <summary>
        /// disconnects from the programmer.
        /// If connection was lost set connectionLost to true.
        /// When closing the GUI set this var to true so the GUI gets closed.
        /// </summary>
        /// <param name="Closing">#</param>
        /// <param name="ConnectionLost">#</param>
        public void DisconnectProgrammer(bool Closing, bool ConnectionLost)
        {
            // The return makes sure the remaining steps, including the title, dialog and close
            // handling below, run only on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dDisconnectProgrammer(DisconnectProgrammer), new object[] { Closing, ConnectionLost });
                return;
            }
            else
            {
                // On XMC-based programmers the polling in the panel is stopped before the
                // connection closes, so it no longer talks to a closed port. Before a sensor is
                // chosen there is no panel and nothing to stop.
                if (mProgrammer.ToString().Contains("XMC") && MainPanel_XMC != null) {
                    ((MainPanel_XMC2GO)MainPanel_XMC).shouldExit = true;
                    ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(false);
                }
                // The message is built now because mProgrammer is set to null further down, before
                // the lost-connection box is shown.
                var errorStr = "Connection lost to " + mProgrammer.ToString();
                mLog.Log("GUI Disconnected to Programmer", Logger.LogLevel.INFORMATION);

                // Failures while stopping the thread or closing the connection are only logged, so
                // the window still clears its state and resets even when the port is already gone.
                try
                {
                    TerminateRefreshThread();
                    mProgrammer.CloseConnection();
                }
                catch (Exception err)
                {
                    mLog.Log("Disconnecting programmer, ignoring error: " + err.Message, Logger.LogLevel.INFORMATION);
                }

                // Clearing both references makes FormClosing let the next close through and stops
                // handlers from reaching the old device.
                mProgrammer = null;
                mDevice = null;
                if (ConnectionLost)
                {
                    // The lost-connection notice runs on its own thread, so the UI thread can
                    // finish resetting without waiting for the user. The box has no owner window.
                    var thr = new Thread(() =>
                    {
                        MessageBox.Show(errorStr);
                    });
                    thr.Start();
                }
            }
            // The title goes back to a fixed text in place of the programmer name that
            // ConnectToProgrammer set.
            this.Text = "EvalkitSoftware";

            //check for open window and close
            if (mCurrDialog != null) mCurrDialog.Close();

            // SuppressedClosing is set by MainWindow_FormClosing, so a close the user asked for
            // while connected is carried out here once the disconnect is complete.
            if (Closing || SuppressedClosing)
            {
                Close();
            }
            else
            {
                // ResetGui hides the sensor controls and removes the panels, so the window goes
                // back to programmer selection.
                ResetGui();
            }
            
        }

        /// <summary>
        /// Changes the programmer list gui element situated in the sidebar of the evaluation kit.
        /// </summary>
        /// <param name="programmerNames">Array containing Strings with the name of the programmers</param>
        public void ChangeProgrammerList(string[] programmerNames)
        {
            // Marshals to the UI thread when needed, then replaces the whole list with the given
            // names.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dChangeProgrammerList(ChangeProgrammerList), new object[] { programmerNames });
            }
            else
            {
                lbProgrammer.Items.Clear();
                lbProgrammer.Items.AddRange(programmerNames);
                // Refresh is turned on again here because bConnectProg_Click disables it when a
                // refresh or connect starts.
                bRefresh.Enabled = true;
            }
        }

        /// <summary>
        /// Replaces every channel entry in cbSensors with the given objects, and marshals to the UI
        /// thread the same way as the other setters.
        /// </summary>
        private void ChangeChannelList(object[] ChannelList) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new dChangeChannelList(ChangeChannelList), new object[] { ChannelList });
            } else {
                cbSensors.Items.Clear();
                cbSensors.Items.AddRange(ChannelList);
            }
        }

        /// <summary>
        /// Changes the background color of the given control.
        /// </summary>
        /// <param name="c">control</param>
        /// <param name="col">color</param>
        private void SetBackColor(Control c, Color col)
        {
            // Same marshaling pattern: off the UI thread the call is re-posted and this invocation
            // returns without changing the color.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dSetColor(SetBackColor), new object[] { c, col });
            }
            else
            {
                c.BackColor = col;
            }
        }

        /// <summary>
        /// sets the text of the given textbox from a thread without colliding with other
        /// threads.
        /// </summary>
        /// <param name="tb">Textbox</param>
        /// <param name="txt">Text</param>
        private void SetTextbox(TextBox tb, string txt)
        {
            // Off the UI thread the text is set later through BeginInvoke, so callers must not
            // read tb.Text right after calling this.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dSetTextbox(SetTextbox), new object[] { tb, txt });
            }
            else
            {
                tb.Text = txt;
            }
        }

        /// <summary>
        /// SetToolTip replaces an earlier text for the same control, so the designer tooltip on
        /// tbProtocol is overwritten here.
        /// </summary>
        private void SetTooltipText()
        {
            this.toolTip1.SetToolTip(this.bConnectProg, "Connect to the selected programmer");
            this.toolTip1.SetToolTip(this.bDiscProgrammer, "Disconnect from the selected programmer");
            this.toolTip1.SetToolTip(this.bRefresh, "Refreshes the available programmers list");
            this.toolTip1.SetToolTip(this.lbProgrammer, "List of available programmers");
            this.toolTip1.SetToolTip(this.cbSensors, "Selects the channel of the two sensor mounts");
            this.toolTip1.SetToolTip(this.tbProtocol, "Current output protocol of the sensors");
            this.toolTip1.SetToolTip(this.bStart, "Stops or starts the refresh of the sensor output and ram registers");
        }

        #endregion

        #region Start/Close Handling

        /// <summary>
        /// Shows the ProgressWindow which is used to display the progress
        /// while uploading the firmware.
        /// </summary>
        private void tRunProgressWindow()
        {
            // The method is started on a new thread. There InvokeRequired is true, so that thread
            // only posts the dialog to the UI thread and ends, and ShowDialog then runs modally on
            // the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dTRunProgressWindow(tRunProgressWindow));
            }
            else
            {
                // A modal ShowDialog keeps the user out of the main window while the configuration
                // runs on the worker thread.
                mProgress.ShowDialog(this);
            }
        }
            
        /// <summary>
        /// Configures the programmer for the daughter board while the
        /// progress window is shown.
        /// </summary>
        /// <param name="daughterBoardPath"></param>
        private void ConfigProgrammer(string daughterBoardPath)
        {
            //At Startup configure the Programmer 
            //Start a new thread for the Progress Window
            try
            {
                // ConfigProgrammer already runs on a worker thread from StartFirmware. This extra
                // thread only requests the dialog, so configuration can start without waiting for
                // the dialog to open.
                Thread ProgressThread = new Thread(new ThreadStart(tRunProgressWindow));
                ProgressThread.Start();
                // Blocks this worker thread until the programmer is configured, and any exception
                // goes to the catch below.
                ConfigureProgrammer(daughterBoardPath);

                // firmware upload completed, Close the Progress Window
                mProgress.CloseProgressWindow();

                // Logged only when the configuration returns without an exception.
                mLog.Log("Configuration finished", Logger.LogLevel.INFORMATION);
            }
            catch (Exception ex)
            {
                // On failure the user is told, a disconnect is requested through the event with
                // connect set to false, the progress window is closed and the sensor controls are
                // reset.
                DisplayCriticalError("Can't configure device: " + ex.Message);
                GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs(mProgrammer.ToString(),false));
                mProgress.CloseProgressWindow();
                ResetGui();
            }
        }

        /// <summary>
        /// Configures the programmer
        /// </summary>
        /// <param name="daughterBoardPath"></param>
        private void ConfigureProgrammer(string daughterBoardPath)
        {
            // Configuration uses the daughter-board path passed in, which StartFirmware takes from
            // DaughterBoardConfigPath.
            mLog.Log("Configuring Firmware", Logger.LogLevel.INFORMATION);
            //configure the Programmer which doesn't need any further configuration.
            mProgrammer.ConfigureProgrammerForDevice(daughterBoardPath);
        }

        /// <summary>
        /// Checks if all directories exist.
        /// If not exists, the directories will be created.
        /// </summary>
        private void CheckDirectories()
        {
            //Check if Path for Daughtercards exists
            if (!Directory.Exists(Properties.Settings.Default.DaughterBoardSettingsPath))
                Directory.CreateDirectory(Properties.Settings.Default.DaughterBoardSettingsPath);
            
            // Each folder is created only if missing, so repeated start-ups leave existing folders
            // untouched.
            if (!Directory.Exists(Properties.Settings.Default.ApplicationSettingPath))
                Directory.CreateDirectory(Properties.Settings.Default.ApplicationSettingPath);
        }

        #endregion

        /// <summary>
        /// Set Cbo.Box to include all available Sensors.
        /// </summary>
        private void SetDeviceList()
        {
            //get Sensor list from xml
            var Sensors = new string[Properties.Settings.Default.DeviceList.Count];
            // The device names come from the DeviceList setting and are copied into an array so
            // they can be added with AddRange.
            Properties.Settings.Default.DeviceList.CopyTo(Sensors, 0);

            // "None" is always item 0, so index 0 means no sensor and CreateAndSetGui's "None"
            // case removes any panel.
            cbSensors.Items.Clear();
            cbSensors.Items.Add("None");

            cbSensors.Items.AddRange(Sensors);
            // If this changes the selected index, cbSensors_SelectedIndexChanged runs
            // CreateAndSetGui with "None".
            cbSensors.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Adds the TLI4970Panel to this form and shows it.
        /// </summary>
        /// <param name="MainPanel">TLI4970Panel which needs to be added to this form.</param>
        private void ConfigureGuiForTLI4970(UserControl MainPanel)
        {
            // mDevice must already be set, because the protocol text is read from it once the
            // panel is added.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dConfigureGuiForTLI4970(ConfigureGuiForTLI4970), new object[] { MainPanel });
            }
            else
            {
                //add Main panel 
                MainPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                // Cell (1,0) of tlpMain is the area right of the sidebar. Column 0 holds
                // tlpSideBar and row 1 holds fpButtons.
                tlpMain.Controls.Add(MainPanel, 1, 0);

                // Forces a layout pass so the newly added panel is sized and placed at once.
                tlpMain.PerformLayout();

                //adjust protocol string
                tbProtocol.Text = mDevice.Protocol;

                //sensor specific gui enable
                SetSensorGuiElementsVisible(true);
            }
      }

        /// <summary>
        /// Removes the current tab of the TabControl.
        /// is called when device or programmer gets disconnected.
        /// </summary>
        private void ResetGuiSensor()
        {
            //remove all panels
            tlpMain.Controls.Remove((Control)MainPanel_XMC);
            // Both the XMC and the PGSISI panel are removed, so the reset works whichever family
            // was connected.
            tlpMain.Controls.Remove((Control)MainPanel);

            //reset combo box
            cbSensors.Items.Clear();
            // The combo box is enabled again because CreateAndSetGui disables it once a sensor
            // device has been created.
            cbSensors.Enabled = true;

            //hide sensor settings
            SetSensorSelectVisible(false);

            //reset protocol string
            tbProtocol.Text = "";

            //sensor specific gui disable
            SetSensorGuiElementsVisible(false);
        }

        /// <summary>
        /// Sets the sensor specific gui elements visible or invisible.
        /// </summary>
        /// <param name="Visible"></param>
        private void SetSensorGuiElementsVisible(bool Visible)
        {
            // These are the controls that apply only while a sensor panel is present.
            // ResetGuiSensor hides them and ConfigureGuiForTLI4970 shows them.
            this.lProtocol.Visible = Visible;

            this.bStart.Visible = Visible;
            this.tbProtocol.Visible = Visible;
            // The Sensor and Help menus act on mDevice, so they are enabled only while a sensor
            // panel exists.
            this.sensorToolStripMenuItem.Enabled = Visible;
            this.helpToolStripMenuItem.Enabled = Visible;
            this.bPowerOn.Visible = Visible;
            // The EMC menu follows the EnableEmcTest setting whatever Visible is, so hiding the
            // sensor controls does not hide it while the setting is on.
            this.tsmiEmcTest.Visible = Properties.Settings.Default.EnableEmcTest;
            this.tsmiEmcTest.Enabled = Properties.Settings.Default.EnableEmcTest;
        }

        /// <summary>
        /// Resets the MainGui.
        /// Should be called after device or programmer disconnect.
        /// Disables Sensor GUi
        /// resets protocol string
        /// resets channel select combo box
        /// 
        /// !!! usually this method is called from within a thread.
        /// </summary>
        private void ResetGui()
        {
            // Callers on worker threads, such as the ConfigProgrammer and StartFirmware error
            // paths, are re-posted to the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dResetGui(ResetGui));
            }
            else
            {
                // The actual reset work runs in ResetGuiSensor on the UI thread.
                ResetGuiSensor();
            }
        }

        /// <summary>
        /// Start refresh thread.
        /// No refresh thread is started at the moment.
        /// </summary>
        private void StartRefreshThread()
        {
        }

        /// <summary>
        /// Terminates the refresh thread if thread is running.
        /// </summary>
        private void TerminateRefreshThread()
        {
            // Does nothing when no refresh thread is stored.
            if (mRefreshThread != null)
            {
                mLog.Log("Terminating RefreshThread", Logger.LogLevel.INFORMATION);

                //Stop refresh thread
                mRefreshThreadStop.Set();
                // Set signals the thread to stop and Join waits until it has ended. The Reset
                // afterwards clears the AutoResetEvent in case the thread never consumed the
                // signal, so a later thread does not stop at once.
                mRefreshThread.Join();
                mRefreshThreadStop.Reset();
                mRefreshThread = null;
            }

        }

        /// <summary>
        /// Enables/Disables the connect and disconnect programmer button
        /// </summary>
        /// <param name="Enable">true=>enable false=>disable</param>
        private void EnableConButtons(bool Enable)
        {
                // Both buttons are switched together. lbProgrammer_SelectedIndexChanged later
                // enables only the one that fits the selected item.
                this.bConnectProg.Enabled = Enable;
                this.bDiscProgrammer.Enabled = Enable;
        }

        /// <summary>
        /// Resets the programmer for new use.
        /// First the refresh thread gets terminated, the GUi
        /// is reset, then the connection to the programmer gets closed and firmware
        /// gets reuploaded
        /// </summary>
        private void ResetProgrammer()
        {
            // Runs only when the firmware reports it has started. Otherwise the connection and the
            // GUI are left as they are.
            if (mProgrammer.FirmwareStarted)
            {
                //stop refreshing
                TerminateRefreshThread();

                //close connection to programmer and open it again after all the refresh threads are terminated.
                mProgrammer.CloseConnection();
                // The connection is closed and opened again after the refresh thread is gone, so
                // nothing is using the port while it restarts.
                mProgrammer.OpenConnection();

                // Any sensor panel from before is removed, so the user must pick a sensor again
                // after the restart.
                ResetGuiSensor();
            }
        }

        /// <summary>
        /// sets the channel select combo box visible including it's label.
        /// </summary>
        /// <param name="Visible"></param>
        private void SetSensorSelectVisible(bool Visible)
        {
            // The list is refilled through SetDeviceList even when hiding, which leaves "None"
            // selected for the next connection.
            this.lSensor.Visible = Visible;
            this.cbSensors.Visible = Visible;

            SetDeviceList();
        }

        /// <summary>
        /// The XMC panel is kept separate from MainPanel, and each is cast to its concrete type
        /// where needed.
        /// </summary>
        private IMainPanel_XMC2GO MainPanel_XMC;
        /// <summary>
        /// Removes the PGSISI panel from the layout if one is set, stores the new XMC panel, then
        /// sleeps 100 ms on the calling thread.
        /// </summary>
        private void SetNewMainPanelXMC(IMainPanel_XMC2GO NewMainPanel) {
            if (MainPanel != null) {
                tlpMain.Controls.Remove((Control)MainPanel);
            }
            MainPanel_XMC = NewMainPanel;
            Thread.Sleep(100);
        }

        /// <summary>
        /// The current PGSISI panel. It is null while no PGSISI sensor is selected, and is used by
        /// the Start/Stop, power and EEPROM handlers.
        /// </summary>
        private IMainPanelPGSISI MainPanel;
        /// <summary>
        /// Sets the new main panel as within the Main Window
        /// </summary>
        /// <param name="NewMainPanel">New Main Panel within the main gui</param>
        private void SetNewMainPanel(IMainPanelPGSISI NewMainPanel)
        {
            //remove old main panel
            if (MainPanel != null)
            {
                // CreateAndSetGui adds the new panel before calling this method, so MainPanel
                // still refers to the previous panel here, and only that one is removed.
                tlpMain.Controls.Remove((Control)MainPanel);
            }

            MainPanel = NewMainPanel;
            Thread.Sleep(100);
            // Device configuration is applied only after the new panel is stored in MainPanel.
            MainPanel.ConfigForDevices();
        }

        /// <summary>
        /// Sets the new main panel as within the Main Window
        /// </summary>
        private void CreateAndSetGui()
        {
            // Create Device Object for Sensor selected in CBoxSensors
            switch (cbSensors.SelectedItem.ToString())
            {
                // The two sensor entries are handled in the same way. The PGSISI constructor is
                // identical for both, and on XMC they differ only in the last bool argument.
                case "TLx4970-D025Tx":
                    if (mProgrammer.ToString().Contains("PGSISI")) {
                        cbSensors.Enabled = false;
                        mDevice = new TLI4970(ref mProgrammer, Properties.Settings.Default.DaughterBoardConfigPath);
                    }
                    if (mProgrammer.ToString().Contains("XMC")) {
                        // The COM port is the programmer name from "COM" onward. For example,
                        // "XMC2Go COM5" gives "COM5". If the name has no "COM", IndexOf returns -1
                        // and Remove throws.
                        mDevice = new TLI4970(mProgrammer.ToString().Remove(0,mProgrammer.ToString().IndexOf("COM")),
                            Properties.Settings.Default.DaughterBoardConfigPath, false);
                        cbSensors.Enabled = false;
                    }
                    
                    break;
                case "TLx4970-D050Tx":
                    if (mProgrammer.ToString().Contains("PGSISI")) {
                        cbSensors.Enabled = false;
                        mDevice = new TLI4970(ref mProgrammer, Properties.Settings.Default.DaughterBoardConfigPath);
                    }
                    if (mProgrammer.ToString().Contains("XMC")) {
                        mDevice = new TLI4970(mProgrammer.ToString().Remove(0, mProgrammer.ToString().IndexOf("COM")),
                            Properties.Settings.Default.DaughterBoardConfigPath, true);
                        cbSensors.Enabled = false;
                    }
                    break;
                case "None":
                    if (MainPanel != null)
                    {
                        // If continuous read is running, as the "Stop" label shows, it is stopped
                        // and the menus and power button disabled during the read are enabled
                        // again before the panel goes.
                        if (bStart.Text == "Stop")
                        {
                            //send stop command
                            MainPanel.StopContRead();
                            msMainMenu.Enabled = true;
                            sensorToolStripMenuItem.Enabled = true;
                            helpToolStripMenuItem.Enabled = true;
                            bPowerOn.Enabled = true;
                            bStart.Text = "Start";
                        }
                        tlpMain.Controls.Remove((Control)MainPanel);
                        SetSensorGuiElementsVisible(false);
                    }
                    // Both are cleared on every "None" selection, whether or not a panel existed.
                    MainPanel = null;
                    mDevice = null;
                    break;
                // Any other entry, such as a DeviceList name that does not match either case,
                // throws here. The exception reaches the cbSensors event handler unhandled.
                default:
                    throw new Exception("Sensor type not supported!");
            }

            //Check for TLI4970
            if (mDevice != null)
            {
                // For XMC, the protocol and power controls that ConfigureGuiForTLI4970 just showed
                // are hidden again, so only Start/Stop and the menus remain.
                if (mProgrammer.ToString().Contains("XMC")) {
                    MainPanel_XMC2GO newMainPanel = new MainPanel_XMC2GO(mDevice);
                    ConfigureGuiForTLI4970(newMainPanel);
                    SetNewMainPanelXMC(newMainPanel);
                    tbProtocol.Visible = false;
                    lProtocol.Visible = false;
                    bPowerOn.Visible = false;
                }
                else {
                    MainPanel_PGSISI2 newMainPanel = new MainPanel_PGSISI2(mDevice);
                    ConfigureGuiForTLI4970(newMainPanel);
                    SetNewMainPanel(newMainPanel);
                }
            }
        }

        /// <summary>
        /// A close triggered by the user is cancelled only while a programmer is connected. Other
        /// close reasons, and user closes after disconnecting, go through unchanged.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mProgrammer != null && e.CloseReason == CloseReason.UserClosing)
            {
                // A user close is cancelled while a programmer is connected, so the connection can
                // be shut down through the GuiProgrammerChanged event first. SuppressedClosing
                // makes DisconnectProgrammer call Close() again once the disconnect is done. By
                // then mProgrammer is null, so the second close passes through.
                e.Cancel = true;
                SuppressedClosing = true;
                GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs(mProgrammer.ToString(), false));
            }
        }

        /// <summary>
        /// Progress events from the configuration worker are re-posted to the UI thread before they
        /// touch the progress window controls.
        /// </summary>
        void mProgrammer_ProgressEventHandler(object sender, FirmwareProgressEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dProgrammer_ProgressEventHandler(mProgrammer_ProgressEventHandler), new object[] { sender, e });
            }
            else
            {
                if (mProgress != null)
                {
                    mProgress.tbInformation.Clear();
                    mProgress.tbInformation.Text = e.Status;
                    // Percent is truncated to int, for example 42.7 becomes 42. ProgressBar.Value
                    // throws if the result lies outside the bar's Minimum and Maximum.
                    mProgress.pbProgress.Value = (int)e.Percent;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread from ConnectToProgrammer. A programmer that has already started is
        /// reset first, then the configuration moves to a worker thread so the UI thread stays free
        /// to show the progress dialog.
        /// </summary>
        void StartFirmware()
        {
            try
            {
                if (mProgrammer != null)
                {
                    ResetProgrammer();

                    var newThread = new Thread(new ThreadStart(() =>
                                               ConfigProgrammer(Properties.Settings.Default.DaughterBoardConfigPath)));
                    // The thread is not joined, so configuration finishes in the background and
                    // reports failure through its own catch.
                    newThread.Start();

                    // The sensor list is shown at once, without waiting for the configuration
                    // thread to finish.
                    SetSensorSelectVisible(true);
                }
            }
            catch (Exception err)
            {
                // Catches only failures from ResetProgrammer and from starting the thread. Errors
                // inside the configuration are handled in ConfigProgrammer.
                mLog.Log("Starting Firmware failed: " + err.Message, Logger.LogLevel.ERROR);
                DisplayCriticalError("Starting Firmware failed: " + err.Message);
                //disconnect programmer
                if (mProgrammer != null)
                    GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs(mProgrammer.ToString(), false));
                ResetGui();
            }
        }

        #region Gui events

        /// <summary>
        /// Whenever a new programmer gets selected, the
        /// connect/disconnect programmer button gets activated/deactivated
        /// based on the state of the programmer.
        /// </summary>
        private void lbProgrammer_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An item whose text starts with the ConnectedIndicator setting counts as connected,
            // so only Disconnect is enabled. For any other item only Connect is enabled.
            if (lbProgrammer.SelectedItem != null)
            {
                bool connected = ((string)lbProgrammer.SelectedItem).StartsWith(Properties.Settings.Default.ConnectedIndicator); 
                this.bConnectProg.Enabled = !connected;
                this.bDiscProgrammer.Enabled = connected;
            }
            else
            {
                // With nothing selected, both connection buttons are disabled.
                EnableConButtons(false);
            }
        }

        /// <summary>
        /// shows the about dialog
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string firmwareVersion;
            // On XMC, the PV checker thread is stopped while the firmware version is read and
            // restarted afterwards, so the two do not talk to the device at the same time.
            if (mProgrammer.ToString().Contains("XMC")) {
                ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(false);
                firmwareVersion = mDevice.getFW();
                ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(true);
            } else {
                firmwareVersion = mDevice.GetFWVersion();
            }
            // The version string is read before the dialog is built, and the dialog is shown
            // modally and owned by this window.
            Form dialog = new About(firmwareVersion);
            dialog.ShowDialog(this);
        }

        /// <summary>
        /// Opens Manual in PDF file  
        /// </summary>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The name is relative, so Process.Start resolves it against the current working
            // directory and opens it with the program registered for PDF files.
            string filename = "TLI4970 Evalkit.pdf";
            try
            {
                System.Diagnostics.Process.Start(filename);
            }
            catch (Exception ex)
            {
                // The error shows the full path that was tried, so the user can see which folder
                // the manual is expected in.
                MessageBox.Show(this,
                                "Cannot open Manual: " + Path.GetFullPath(filename) + Environment.NewLine + ex.Message,
                                "Cannot Open File",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Raises the GuiProgrammerChangedEvent when connect or disconnect
        /// button is pressed.
        /// 
        /// Events:
        /// GuiProgrammerChanged Programmer from listbox is used to connect
        /// GuiProgrammerChanged Programmer from main is used to disconnect
        /// 
        /// Disables the buttons.
        /// </summary>
        private void bConnectProg_Click(object sender, System.EventArgs e)
        {
            // One handler serves all three sidebar buttons. Refresh raises the event with a null
            // name and true, and needs no selected item.
            if (sender.Equals(this.bRefresh))
            {
                this.bRefresh.Enabled = false;
                this.GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs(null, true));
            }
            else if (GuiProgrammerChangedEventHandler != null && lbProgrammer.SelectedItem != null)
            {
                if (sender.Equals(this.bConnectProg))
                {
                    // The connection request carries the selected list text. The buttons stay
                    // disabled until the list selection changes or ChangeProgrammerList runs.
                    this.GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs((string)lbProgrammer.SelectedItem, true));
                    EnableConButtons(false);
                    bRefresh.Enabled = false;
                    // Flashing is offered only before a connection, so the menu item is hidden
                    // once a connect is requested.
                    flashXMCToolStripMenuItem.Visible = false;
                }
                else if (sender.Equals(this.bDiscProgrammer))
                {
                    // Before an XMC disconnect with a sensor created, the device link is closed
                    // and the PV checker stopped, before the event leads to DisconnectProgrammer.
                    if (mProgrammer.ToString().Contains("XMC") && mDevice != null) {
                        mDevice.disconnectXMC();
                        ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(false);
                    }
                    this.GuiProgrammerChangedEventHandler(this, new GuiProgrammerChangedEventArgs((string)lbProgrammer.SelectedItem, false));
                    EnableConButtons(false);
                }
            }
        }

        /// <summary>
        /// Creates the Main Panel and action for each device
        /// </summary>
        private void cbSensors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //start MainGui for selected sensor
            CreateAndSetGui();
        }

        /// <summary>
        /// Start Continuous read
        /// </summary>
        private void bStart_Click(object sender, System.EventArgs e)
        {
            // The button's own label holds the run state: "Start" means idle and "Stop" means
            // continuous read is running.
            if (!mProgrammer.ToString().Contains("XMC"))
            {
                try
                {
                    // For PGSISI, read is started and stopped on the panel, and the menus and
                    // power button are locked while reading so nothing else uses the device
                    // meanwhile.
                    if (bStart.Text == "Stop")
                    {
                        //send stop command
                        MainPanel.StopContRead();
                        helpToolStripMenuItem.Enabled = true;
                        sensorToolStripMenuItem.Enabled = true;
                        bPowerOn.Enabled = true;
                        bStart.Text = "Start";
                    }
                    else
                    {
                        //send start command
                        MainPanel.StartContRead();
                        helpToolStripMenuItem.Enabled = false;
                        sensorToolStripMenuItem.Enabled = false;
                        bPowerOn.Enabled = false;
                        bStart.Text = "Stop";
                    }
                }
                catch (Exception err)
                {
                    // A failure leaves the label as it was, so the next click tries the same
                    // action again.
                    DisplayCriticalError("Continuous read failed: " + err.Message);
                }
            }
            else
            {
                if (bStart.Text == "Start")
                {
                    // The PV checker is stopped only if its thread exists, so it does not compete
                    // with the continuous read.
                    if(((MainPanel_XMC2GO)MainPanel_XMC).PVCheckerThread != null)
                        ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(false);
                    // Continuous read starts only if the chip-select pull-down check passes.
                    // Otherwise the user is told and nothing changes.
                    if (mDevice.checkCsPullDown())
                    {
                        msMainMenu.Enabled = false;
                        // The read loop runs on a background thread, which therefore does not keep
                        // the process alive on exit.
                        threadContRead = new Thread(new ThreadStart(((MainPanel_XMC2GO)MainPanel_XMC).startContRead));
                        threadContRead.IsBackground = true;
                        threadContRead.Start();
                        ((MainPanel_XMC2GO)MainPanel_XMC).setButtons(false);
                        bStart.Text = "Stop";
                    }
                    else {
                        MessageBox.Show("Cannot drive ChipSelect pin! Remove external power supply cables");
                    }
                }
                else
                {
                    // Stopping sets shouldExit, then Join blocks the UI thread until the read loop
                    // has seen the flag and returned.
                    msMainMenu.Enabled = true;
                    bStart.Text = "Start";
                    ((MainPanel_XMC2GO)MainPanel_XMC).shouldExit = true;
                    ((MainPanel_XMC2GO)MainPanel_XMC).setButtons(true);
                    threadContRead.Join();
                    threadContRead = null;
                }
            }
        }
        
        /// <summary>
        /// Turns the power of the sensor off and on.
        /// </summary>
        private void bPowerOn_Click(object sender, System.EventArgs e)
        {
            // The wait cursor stays until the finally block, whether the power change works or
            // fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (bPowerOn.Text == "Power is On")
                {
                    // Power state is read from the button label. "Power is On" means the next
                    // click turns the sensor off.
                    mDevice.PowerOff();
                    bPowerOn.Text = "Power is Off";
                }
                else
                {
                    mDevice.PowerOn();
                    // After power returns, the panel applies its device configuration again.
                    MainPanel.ConfigForDevices();
                    bPowerOn.Text = "Power is On";
                }
            }
            catch (Exception)
            {
                // On any failure the programmer is reset, the user is told, the sensor is powered
                // and configured again, and the labels go back to powered and idle.
                mProgrammer.Reset();
                MessageBox.Show("Rebooting PGSISI 2:");
                mDevice.PowerOn();
                MainPanel.ConfigForDevices();
                bPowerOn.Text = "Power is On";

                msMainMenu.Enabled = true;
                bStart.Text = "Start";
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Opens the EepromMapWindow.
        /// </summary>
        private void eEPROMRegisterToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // On XMC, the PV checker is paused while the modal map is open, then after 500 ms
                // the panel reloads sensor parameters and the checker is restarted.
                if (mProgrammer.ToString().Contains("XMC")) {
                    ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(false);
                    EepromMap = new EEPMap(ref mDevice);
                    EepromMap.ShowDialog();
                    Thread.Sleep(500);
                    ((MainPanel_XMC2GO)MainPanel_XMC).UpdateSensorParameters();
                    ((MainPanel_XMC2GO)MainPanel_XMC).controlPVCheckerThread(true);
                } else {
                    //EepromMap show
                    mCurrDialog = new EEPROMMap(ref mDevice);
                    // The dialog stays in mCurrDialog while open, so DisconnectProgrammer can
                    // close it if the connection goes away.
                    mCurrDialog.ShowDialog(this);
                    mCurrDialog.Dispose();
                    // The panel reloads its RAM and EEPROM values after the dialog closes.
                    MainPanel.RefreshRamEEPSettings();
                }
                
            }
            catch (Exception ex)
            {
                // Any failure while opening the dialog or refreshing afterwards is shown here
                // instead of leaving the handler.
                MessageBox.Show("Cannot open EEPROM Map window:\n" + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the Sensor Interface description in pdf format
        /// </summary>
        private void openInterfaceDescriptionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Opened the same way as the manual: a relative file name passed to the shell, with a
            // warning showing the full path on failure.
            string filename = "TLI4970 Interface Description.pdf";
            try
            {
                System.Diagnostics.Process.Start(filename);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                    "Cannot open Interface Description: " + Path.GetFullPath(filename) + Environment.NewLine + ex.Message,
                    "Cannot open File", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
            }
        }

        private void eMCTestToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The EMC test dialog gets the current device and is shown modally over this window.
            Form dialog = new EMCTest(ref mDevice);
                dialog.ShowDialog(this);
        }

     
        #endregion

        private void sICIInterfaceToolStripMenuItem_Click(object sender, EventArgs e) {
            // Gets both the device and the programmer, and is shown modally without an owner
            // window.
            Form dialog = new SensorInterfaces(mDevice, mProgrammer);
            dialog.ShowDialog();
        }

        private void setEEPROMTimingToolStripMenuItem_Click(object sender, EventArgs e) {
            // The dialog is stored in burnTiming and shown modally for the current device.
            burnTiming = new timingDialog(mDevice);
            burnTiming.ShowDialog();
        }

        private void flashXMCToolStripMenuItem_Click(object sender, EventArgs e) {
            USBCheckAndFlashXMC flash = new USBCheckAndFlashXMC();
            flash.flash();
            // The menu item is hidden once flash() returns. Connecting hides it as well.
            flashXMCToolStripMenuItem.Visible = false;
        }
    }
}
