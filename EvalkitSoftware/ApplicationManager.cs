using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Management;
using System.IO.Ports;
using System.Runtime.CompilerServices;

using HelperLibrary;
using ProgrammerModule;
using MemoryModule;
using FTDIDeviceModule;
using USBDeviceHelpers;
using EvalkitSoftware.View;
using EvalkitSoftware.View.Dialogs;
using EvalkitSoftware.Events;
using System.Management.Instrumentation;


using System.Windows.Forms;

using SensorModule.TLI2GoKIT;
using System.Diagnostics.Eventing.Reader;


namespace EvalkitSoftware
{
    /// <summary>
    /// ApplicationManager loads and stores the MemoryRecord, enumerates the devices, afterwards loads the GUI.
    /// </summary>
    class ApplicationManager : Singleton<ApplicationManager>
    {

        #region public constants

        /// <summary>
        /// Used at startup to build the "*.tmp" pattern for deleting leftover log files.
        /// </summary>
        public const String cTemporaryFileSuffix = ".tmp";

        #endregion

        #region private fields

        /// <summary>
        /// <para>tupel of <see cref="EvalkitSoftware.View.MainWindow"/> and <see cref="ProgrammerModule.Programmer"/>
        /// which indicates connection from gui to programmer.</para>
        /// </summary>
        private struct tProgrammerGui
        {
            /// <summary>
            /// As a value type, List.Remove finds a pair by comparing both fields, so the same
            /// programmer and window must be passed back.
            /// </summary>
            public Programmer Prg;
            public MainWindow Window;

            public tProgrammerGui(Programmer prg, MainWindow window)
            {
                this.Prg = prg;
                this.Window = window;
            }
        }

        bool alreadyFlashed = false;

        /// <summary>
        /// <para>Checks for device changes and reacts accordingly.</para>
        /// </summary>
        private MessageFilter messageFilter;

        /// <summary>
        /// <para>List of string containing all the com port devices.</para>
        /// </summary>
        private List<String> mAvailableComPortDevices;

        /// <summary>
        /// <para>The object which is responsible for searching for FTDi Devices</para>
        /// </summary>
        private FTDIDeviceManager mDeviceManager;

        /// <summary>
        /// <para>Searches for the XMC Device and conencts to it</para>
        /// </summary>
        private USBCheckAndFlashXMC usbCheck;

        /// <summary>
        /// <para>The object which is responsible for logging messages to a file</para>
        /// </summary>
        private Logger mLog;

        /// <summary>
        /// <para>Log window listening for logging messages</para>
        /// </summary>
        private LogWindow mlogWindow;

        /// <summary>
        /// <para>List of <see cref="EvalkitSoftware.View.MainWindow"/> that are currently openend</para>
        /// </summary>
        private List<MainWindow> mMainWindows;

        /// <summary>
        /// <para>List of all avaiable supported programmers</para>
        /// </summary>
        private List<Programmer> mAvailableProgrammer;

        /// <summary>
        /// <para>List of all connected <see cref="EvalkitSoftware.View.MainWindow"/> with their corresponding <see cref="ProgrammerModule.Programmer"/></para>
        /// </summary>
        /// <remarks>
        /// <includeSnippet id="GuiProgrammer" />
        /// </remarks>
        /// <seealso cref="EvalkitSoftware.ApplicationManager.tProgrammerGui"/>
        private List<tProgrammerGui> mConnectedProgrammer;

        /// <summary>
        /// <para>Record which holds all the memory nessesary informations about the current database.</para>
        /// </summary>
        private MemoryRestoreRecord mMemRec;

        private PelrebexLogo logo;

        #endregion

        #region private constructor
        /// <summary>
        /// Private so the only instance comes from the Singleton base.
        /// </summary>
        private ApplicationManager()
        {

        }
        #endregion

        #region public initialization methods called from singleton

        /// <summary>
        /// <para>Creates the nessesary objects and then starts the application</para>
        /// </summary>
        protected override void Init()
        {
            // Any failure here shows a critical error and returns before Startup, so no window is
            // opened.
            try
            {
                
                usbCheck = new USBCheckAndFlashXMC();
                mDeviceManager = Singleton<FTDIDeviceManager>.Instance;
                mLog = Singleton<Logger>.Instance;
                mLog.LogFileName = Properties.Settings.Default.LogPath + Properties.Settings.Default.LogFileName;
                mLog.LogEnable = true;

                mMainWindows = new List<MainWindow>();
                mAvailableProgrammer = new List<Programmer>();
                mConnectedProgrammer = new List<tProgrammerGui>();
                mAvailableComPortDevices = new List<String>();

                // Without a saved record, a new empty record is used instead.
                if (File.Exists(Properties.Settings.Default.ApplicationSettingPath + Properties.Settings.Default.MemoryRestoreRecord))
                {
                    mMemRec = MemoryRestoreRecord.LoadRecord(Properties.Settings.Default.ApplicationSettingPath + Properties.Settings.Default.MemoryRestoreRecord);
                }
                else
                {
                    mMemRec = new MemoryRestoreRecord();
                }

            }
            catch (Exception e)
            {
                ShowCriticalError("Error starting up the application" + "\n" +
                                   e.Message);
                return;
            }

            Startup();
        }
        #endregion

        #region Event Handlers

        private void MessageFilter_DevicesChanged(object sender, EventArgs e)
        {

            Cursor.Current = Cursors.WaitCursor;

            // Detached while handling so that notifications raised during the wait and the
            // enumeration do not start this handler again; it is attached again at the end.
            messageFilter.DevicesChanged -= MessageFilter_DevicesChanged;
            mLog.Log("Event", Logger.LogLevel.DEBUG);

            // Gives the system time after a device change before the devices are searched.
            Thread.Sleep(Properties.Settings.Default.DeviceChangeWaitTime);

            // The lists are rebuilt under the lock that the windows' requests take.
            lock (mLockObject)
            {
                //Important to enumerate twice!
                EnumerateDevices();
                EnumerateDevices();


                RefreshProgrammerList();
            }
            messageFilter.DevicesChanged += MessageFilter_DevicesChanged;
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// Loads and opens the Log Window.
        /// </summary>
        private void RunLogWindow()
        {
            Application.Run(mlogWindow);
        }

        /// <summary>
        /// Loads and opens the given MainWindow
        /// </summary>
        /// <param name="window">window to run</param>
        private void RunMainWindow(MainWindow window)
        {
            // Each window run replaces this field, so it holds the filter of the most recently
            // started window.
            messageFilter = new MessageFilter(window.Handle);
            messageFilter.DevicesChanged += MessageFilter_DevicesChanged;

            try
            {
                logo = new PelrebexLogo();

                Application.Run(window);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Looks from the settings whether the windows should be opened, then creates them, and
        /// starts them.
        /// </summary>
        private void StartLogWindow()
        {
            if (Properties.Settings.Default.LogWindowEnable)
            {
                // WinForms requires this before the first window is created in the process; it
                // runs only when the log window is enabled.
                Application.SetCompatibleTextRenderingDefault(false);
                Application.EnableVisualStyles();

                //creates logwindow and attaches itself to logger
                mlogWindow = new LogWindow();
                
                //gui is run in own thread
                Thread GuiThread = new Thread(RunLogWindow);
                // The log window gets its own thread and message loop, in the single-threaded
                // apartment that WinForms needs; the thread is never joined, and as a background
                // thread it does not keep the program running once the main windows are closed.
                GuiThread.SetApartmentState(ApartmentState.STA);
                GuiThread.IsBackground = true;
                GuiThread.Start();

                // A fixed one-second pause is the only wait before startup continues with the main
                // window.
                Thread.Sleep(1000);
            }

        }

        /// <summary>
        /// <para>Starts the <see cref="EvalkitSoftware.View.MainWindow"/></para>
        /// </summary>
        private Thread StartMainWindow()
        {
            // The window is created on the thread that runs it (its menus open only there under
            // Mono) and added before this method returns, so ConnectGuiToProgrammer can take the
            // last entry as the new window.
            var created = new ManualResetEvent(false);
            ThreadStart ts = () =>
            {
                var window = new MainWindow();
                mMainWindows.Add(window);
                window.GuiProgrammerChangedEventHandler += GuiProgrammerChangedEventHandler;
                created.Set();
                RunMainWindow(window);
            };
            Thread T = new Thread(ts);
            // WinForms windows need a single-threaded apartment thread.
            T.SetApartmentState(ApartmentState.STA);
            T.Start();
            created.WaitOne();
            return T;
        }

        /// <summary>
        /// <para>Connects a <see cref="EvalkitSoftware.View.MainWindow"/> to a avaiable <see cref="ProgrammerModule.Programmer"/></para>
        /// </summary>
        /// <param name="sender">Object which sends the notification to connect</param>
        /// <param name="PrgCon">Programmer to connect</param>
        private void ConnectGuiToProgrammer(MainWindow sender, String PrgCon)
        {
            foreach (var Prg in mAvailableProgrammer)
            {
                // Matched by exact display text, so a name carrying the connected prefix never
                // matches here; without a match nothing happens.
                if (Prg.ToString().Equals(PrgCon))
                {
                    Programmer mPrg = Prg;
                    // The first connection goes to the requesting window; any further connection
                    // opens a new main window and goes to it.
                    if (mConnectedProgrammer.Count == 0)
                    {
                        if (!Prg.IsOpen)
                        {
                            Prg.OpenConnection();
                        }
                        sender.ConnectToProgrammer(ref mPrg);
                    }
                    else
                    {
                        StartMainWindow();
                        if (!Prg.IsOpen)
                        {
                            Prg.OpenConnection();
                        }
                        mMainWindows[mMainWindows.Count - 1].ConnectToProgrammer(ref mPrg);
                    }

                    // Moves the programmer from the available list to the connected list.
                    mAvailableProgrammer.Remove(Prg);
                    mConnectedProgrammer.Add(new tProgrammerGui(mPrg, mMainWindows[mMainWindows.Count - 1]));
                    RefreshProgrammerList();
                    // Returning at once is required: the list was changed, and continuing the
                    // foreach would throw.
                    return;
                }
            }
        }

        /// <summary>
        /// <para>Disconnects a <see cref="EvalkitSoftware.View.MainWindow"/> from its currently connected <see cref="ProgrammerModule.Programmer"/></para>
        /// </summary>
        /// <param name="sender">Object which sends the notification to disconnect</param>
        /// <param name="prgDisc">Programmer which should be disconnected</param>
        private void DisconnectGuiFromProgrammer(MainWindow sender, String prgDisc)
        {
            foreach (tProgrammerGui Prg in mConnectedProgrammer)
            {
                // Contains rather than Equals because names of connected programmers are shown
                // with the ConnectedIndicator prefix added by RefreshProgrammerList.
                if (prgDisc.Contains(Prg.Prg.ToString()))
                {
                    // The first argument is true while other connections remain. Only then is the
                    // window dropped from mMainWindows, so the last window stays listed.
                    Prg.Window.DisconnectProgrammer(mConnectedProgrammer.Count != 1,false);

                    if(mConnectedProgrammer.Count != 1)
                    {
                        mMainWindows.Remove(Prg.Window);
                    }

                    mAvailableProgrammer.Add(Prg.Prg);
                    mConnectedProgrammer.Remove(Prg);
                    // EnumerateDevices clears and rebuilds the available list, replacing the entry
                    // added just above.
                    EnumerateDevices();
                    RefreshProgrammerList();
                    // The lists were changed, so the foreach must not continue.
                    return;
                }
            }
        }

        /// <summary>
        /// <para>Handles sended events from all active windows
        /// which want a <see cref="ProgrammerModule.Programmer"/> connected
        /// or disconnected.</para>
        /// </summary>
        /// <param name="sender">Object which sends the notification</param>
        /// <param name="e">GuiProgrammerChangedEventArgs which holds programmer and connect/disconnect notification</param>
        /// <seealso cref="EvalkitSoftware.Events.GuiProgrammerChangedEventArgs"/>
        private void GuiProgrammerChangedEventHandler(object sender, GuiProgrammerChangedEventArgs e)
        {
            // Windows run on separate threads; the static lock serializes their connect,
            // disconnect and refresh requests.
            lock (mLockObject)
            {
                try
                {
                    // A request without a programmer name only asks for a new device search and
                    // list refresh.
                    if (e.Programmer == null)
                    {
                        EnumerateDevices();
                        RefreshProgrammerList();
                    }
                    else
                    {
                        if (e.Connect)
                        {
                            ConnectGuiToProgrammer((MainWindow)sender, e.Programmer);
                        }
                        else
                        {
                            DisconnectGuiFromProgrammer((MainWindow)sender, e.Programmer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // DefaultDesktopOnly lets the box appear without an owner window, since this
                    // can run on any window's thread.
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly, false);
                    mLog.Log(ex.Message, Logger.LogLevel.ERROR);
                }
            }
        }

        /// <summary>
        /// <para>Refreshs the List of currently available programmer in the <see cref="EvalkitSoftware.View.MainWindow"/></para>
        /// </summary>
        private void RefreshProgrammerList()
        {
            // Available programmers come first, then connected ones marked with
            // ConnectedIndicator; every window gets the same array.
            var lst = new List<String>();
            foreach (Programmer Prg in mAvailableProgrammer)
            {
                lst.Add(Prg.ToString());
            }

            foreach (var Prg in mConnectedProgrammer)
            {
                lst.Add(Properties.Settings.Default.ConnectedIndicator + Prg.Prg.ToString());
            }

            foreach (var Window in mMainWindows)
            {
                Window.ChangeProgrammerList(lst.ToArray());
            }
        }

        private void StartFtdiChipProg(ref FTDIDevice spd)
        {
            var ProgFtdi = new ProgramFtdiChipPgsisi(ref spd);
            Application.Run(ProgFtdi);
        }

        /// <summary>
        /// Returns true on failure and false on success.
        /// </summary>
        private bool CreatePgsisi2Programmer(FTDIDevice spd)
        {
            var error = true;
            try
            {
                Configuration pgsisi2Configuration = new Pgsisi2Config();
                ConfigurationSerializer.GetConfiguration(ref pgsisi2Configuration, Properties.Settings.Default.ApplicationSettingPath + Properties.Settings.Default.Pgsisi2ConfigFileName);

                //Set the timeout for the serial port
                spd.ReadTimeout = Properties.Settings.Default.SerialPortTimout;
                spd.WriteTimeout = Properties.Settings.Default.SerialPortTimout;

                //init the measurement device
                var pgsisi2 = new PGSISI2(ref spd, (Pgsisi2Config)pgsisi2Configuration);
                mLog.Log("Open connection to PGSISI2...", Logger.LogLevel.DEBUG);
                // Opened and closed only to check that the device answers; a failure lands in the
                // catch and nothing is added.
                pgsisi2.OpenConnection();
                pgsisi2.CloseConnection();

                // A chip that is not yet programmed is not offered as a programmer; it is opened
                // and handed to a chip programming form on its own thread.
                if (spd.IsUnprogrammed)
                {
                    spd.Open();

                    ThreadStart ts = () => { StartFtdiChipProg(ref spd); };
                    Thread t = new Thread(ts);
                    t.Start();
                }
                else
                {
                    mAvailableProgrammer.Add(pgsisi2);
                }
                error = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly, false);
                mLog.Log(ex.Message, Logger.LogLevel.ERROR);
            }
            return error;
        }

        /// <summary>
        /// Returns true on failure and false on success. Needs both FTDI channels of the device.
        /// </summary>
        private bool CreateUWLinkProgrammer(FTDIDevice spdData, FTDIDevice spdConfig)
        {
            var error = true;
            try
            {
                Configuration uwLinkConfiguration = new UWLinkConfig();
                ConfigurationSerializer.GetConfiguration(ref uwLinkConfiguration, Properties.Settings.Default.ApplicationSettingPath + Properties.Settings.Default.UWLinkConfigFileName);

                //Set the timeout for the serial port
                spdData.ReadTimeout = Properties.Settings.Default.SerialPortTimout;
                spdData.WriteTimeout = Properties.Settings.Default.SerialPortTimout;
                spdConfig.ReadTimeout = Properties.Settings.Default.SerialPortTimout;
                spdConfig.WriteTimeout = Properties.Settings.Default.SerialPortTimout;

                //init the measurement device
                var uwLink = new UWLink(ref spdData, ref spdConfig, (UWLinkConfig)uwLinkConfiguration);
                mLog.Log("Open connection to UWLink...", Logger.LogLevel.DEBUG);
                // Opened and closed only as a check; a failure lands in the catch and nothing is
                // added.
                uwLink.OpenConnection();
                uwLink.CloseConnection();

                mAvailableProgrammer.Add(uwLink);
                error = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly, false);
                mLog.Log(ex.Message, Logger.LogLevel.ERROR);
            }

            return error;
        }

        /// <summary>
        /// Enumerates all devices and creates a programmer for each.
        /// </summary>
        private void EnumerateDevices()
        {        
            // The available list is rebuilt from scratch on every call; connected programmers are
            // kept in mConnectedProgrammer.
            mAvailableProgrammer.Clear();

            //Make list containing all devices
            var devices = new List<FTDIDevice>();
            var OpenDevices = new List<string>();
            mDeviceManager.SearchForFTDIDevices(ref devices, ref OpenDevices , Properties.Settings.Default.VendorID);

            // FTDI devices are added before COM-port devices, and removal runs last over the
            // finished list.
            AddNewProgrammer(devices);

            addComPortDevice();

            // Removes all programmer which are not contained in the list.
            RemoveDetachedDevice(devices);
            // Checks connected programmers, while RemoveDetachedDevice checks only available ones.
            RemoveDetachedDevices(OpenDevices);
        }

        /// <summary>
        /// Searches for com port devices (XMC2GO) and creates a programmer for each of them.
        /// </summary>
        private void addComPortDevice()
        {
            mAvailableComPortDevices.Clear();
            // This instance only lists the COM ports; a separate XMC2GO is created for each port
            // found.
            var tempXMC2GO = new XMC2GO();
            var ports = tempXMC2GO.getAvailableComPorts();

            if(ports != null)
            {
                foreach (var comPort in ports)
                {
                    if (comPort != null)
                    {
                        var actualXMC2GO = new XMC2GO(comPort);
                        mLog.Log("XMC on " + comPort, Logger.LogLevel.DEBUG);

                        mAvailableProgrammer.Add(actualXMC2GO);
                        alreadyFlashed = true;
                    }

                }
            }
        }

        /// <summary>
        /// Checks whether the device is already opened and contained in the list and if it is not it creates
        /// a new programmer.
        /// </summary>
        /// <param name="notConDevices">List of all not connected devices</param>
        private void AddNewProgrammer(List<FTDIDevice> notConDevices)
        {
            FTDIDevice uwLinkDataChips = null;
            FTDIDevice uwLinkConfigChips = null;

            foreach (var spd in notConDevices)
            {
                // The LocationID check keeps one programmer per physical location within a pass.
                if (!mAvailableProgrammer.Exists(p => p.LocationId == spd.LocationID))
                { 
                    mLog.Log("Found serial port device: " + spd.SerialNumber + " " + spd.ProductId, Logger.LogLevel.DEBUG);
                    // Check for PGSISI 2 Programmer
                    if (Properties.Settings.Default.ProduktIDPGSISI2.ToUpper().Contains(spd.ProductId.ToUpper()))
                    {
                        mLog.Log("Found programmer: PGSISI2", Logger.LogLevel.DEBUG);
                        CreatePgsisi2Programmer(spd);
                    }
                    // Check for UWLink Programmer
                    else if (Properties.Settings.Default.ProduktIDUWLink.ToUpper().Contains(spd.ProductId.ToUpper()))
                    {
                        //Get the corresponding FT2232 chips which are needed to communicate
                        if (spd.SerialNumber.EndsWith("A"))
                        {
                            uwLinkDataChips = spd;
                        }
                        if (spd.SerialNumber.EndsWith("B"))
                        {
                            uwLinkConfigChips = spd;
                        }
                        //If all chips are found try open the uwLink
                        if (uwLinkDataChips != null && uwLinkConfigChips != null)
                        {
                            mLog.Log("Found programmer: UWLink", Logger.LogLevel.DEBUG);

                            CreateUWLinkProgrammer(uwLinkDataChips, uwLinkConfigChips);
                        }
                    }
                }
            };

        }

        /// <summary>
        /// Detects whether the Device gets removed and throws the programmer out of the list.
        /// </summary>
        /// <param name="notConDevices">List of not connected devices</param>
        private void RemoveDetachedDevice(List<FTDIDevice> notConDevices)
        {
            int i = 0;

            // The index advances only when nothing is removed, because removal shifts the next
            // entry into position i.
            while (i < mAvailableProgrammer.Count)
            {
                // COM-port programmers are not FTDI devices and are never removed here.
                if(!mAvailableProgrammer[i].ToString().Contains("XMC"))
                {
                    if (!notConDevices.Exists(Device => mAvailableProgrammer[i].LocationId == Device.LocationID))
                    {
                        mAvailableProgrammer.Remove(mAvailableProgrammer[i]);
                    }
                    else
                    {
                        ++i;
                    }
                }
                else
                {
                    ++i;
                }
            }
        }


        /// <summary>
        /// Remove the com port device from the available programmers if it is not available
        /// </summary>
        /// <param name="SerialConDevices"></param>
        private void RemoveDetachedDevices(List<string> SerialConDevices)
        {
            bool found;
            XMC2GO tempXMC2GO;
            string[] ports;
            int i = 0;

            tempXMC2GO = new XMC2GO();
            ports = tempXMC2GO.getAvailableComPorts();

            while (i < mConnectedProgrammer.Count)
            {
                if(!mConnectedProgrammer[i].Prg.ToString().Contains("XMC"))
                {
                    // FTDI programmers are kept while their name ends with one of the strings in
                    // SerialConDevices.
                    if (!SerialConDevices.Exists(SN => mConnectedProgrammer[i].Prg.ToString().EndsWith(SN)))
                    {
                        mConnectedProgrammer[i].Window.DisconnectProgrammer(mConnectedProgrammer.Count != 1, true);
                        if(mConnectedProgrammer.Count != 1)
                        {
                            mMainWindows.Remove(mConnectedProgrammer[i].Window);
                        }
                        mConnectedProgrammer.Remove(mConnectedProgrammer[i]);
                    }
                    else
                    {
                        // As above, the index advances only when nothing was removed.
                        ++i;
                    }
                }
                else
                {
                    found = false;

                    if (ports != null)
                    {
                        foreach (var comPort in ports)
                        {
                            if (comPort != null)
                            {
                                if (mConnectedProgrammer[i].Prg.ToString().Contains(comPort))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The port name is the substring from the first "COM" onward; a name without
                    // "COM" makes IndexOf return -1 and Remove throw.
                    found = tempXMC2GO.checkIfPortIsOpen(mConnectedProgrammer[i].Prg.ToString().Remove(0, mConnectedProgrammer[i].Prg.ToString().IndexOf("COM")));

                    //Check if XMC2Go Device is still available
                    if (!found)
                    {
                        mConnectedProgrammer[i].Window.DisconnectProgrammer(mConnectedProgrammer.Count != 1, true);
                        if (mConnectedProgrammer.Count != 1)
                        {
                            mMainWindows.Remove(mConnectedProgrammer[i].Window);
                        }
                        mConnectedProgrammer.Remove(mConnectedProgrammer[i]);
                    }
                    else
                    {
                        // As above, the index advances only when nothing was removed.
                        ++i;
                    }
                }
            }
        }

        /// <summary>
        /// <para>Shows the most important error messages in the MessageBox</para>
        /// </summary>
        /// <param name="Message">string containing String with information what and why an error occured</param>
        private void ShowCriticalError(string Message)
        {
            MessageBox.Show(Message, "Critical Error",
                                                 MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                                 MessageBoxDefaultButton.Button1,
                                                 MessageBoxOptions.DefaultDesktopOnly,
                                                 false);
        }

        /// <summary>
        /// Starts all windows and enumerates the devices
        /// </summary>
        private void Startup()
        {
            try
            {
                StartLogWindow();
                mLog.Log("Starting application...", Logger.LogLevel.DEBUG);

                // The main window is started before enumeration so that RefreshProgrammerList has
                // a window to update.
                StartMainWindow();
                EnumerateDevices();
                RefreshProgrammerList();

                //Delete old tmp LogFiles on Application Startup
                String[] files = Directory.GetFiles(Properties.Settings.Default.LogPath, "*" + cTemporaryFileSuffix);
                foreach (String file in files)
                {
                    File.Delete(file);
                    mLog.Log("Deleted temporary file: " + file, Logger.LogLevel.DEBUG);
                }
            }
            catch (Exception ex)
            {
                // A failure in any step, including file deletion, skips the remaining steps but
                // leaves windows that are already started running.
                mLog.Log(ex.Message, Logger.LogLevel.CRITICAL_ERROR);
                ShowCriticalError("Error starting up the application" + "\n:" +
                                   ex.Message);
                return;
            }
            mLog.Log("Application Manager: Startup done", Logger.LogLevel.DEBUG);
        }
        #endregion

        #region private fields
        /// <summary>
        /// Lock object used by <see cref="GuiProgrammerChangedEventHandler"/>
        /// </summary>
        static Object mLockObject = new Object();
        #endregion
    }
}
