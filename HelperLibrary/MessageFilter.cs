using System;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// This Class can be instantiated to listen to the WM_DEVICECHANGE message
    /// </summary>
    public class MessageFilter : NativeWindow
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public event EventHandler DevicesChanged;

        private IntPtr windowHandle;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Handle">The window's handle</param>
        public MessageFilter(IntPtr Handle)
        {
            windowHandle = Handle;
            add();
        }

        /// <summary>
        /// Adds the messagefilter to the current application
        /// </summary>
        public void add()
        {
            this.AssignHandle(windowHandle);
        }

        /// <summary>
        /// Removes the filter
        /// </summary>
        public void remove()
        {
            this.ReleaseHandle();
        }

        /// <summary>
        /// Overrides the WndProc()-method to catch the WM_DEVICECHANGE
        /// message.
        /// </summary>
        /// <param name="m">The message</param>
        protected override void WndProc(ref Message m)
        {
            // Listen for operating system messages.
            base.WndProc(ref m);

            // Only messages for the window handle given to the constructor raise the event.
            if (windowHandle == m.HWnd)
            {
                switch (m.Msg)
                {
                    case WM_DEVICECHANGE:
                        // Arrival, removal and node-change notifications all raise the same event
                        // with no details of the device.
                        if (m.WParam == (IntPtr)DBT_DEVNODES_CHANGED ||
                            m.WParam == (IntPtr)DBT_DEVICEARRIVAL ||
                            m.WParam == (IntPtr)DBT_DEVICEREMOVECOMPLETE)
                        {
                            if (DevicesChanged != null)
                                this.DevicesChanged(this, EventArgs.Empty);
                        }
                        break;
                }
            }
        }
    } // END class MessageFilter : NativeWindow
}
