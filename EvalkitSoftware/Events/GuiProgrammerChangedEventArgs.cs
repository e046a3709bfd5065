using System;

namespace EvalkitSoftware.Events
{
    /// <summary>
    /// Event payload carrying the chosen programmer name and whether it is being connected or
    /// disconnected. Both fields stay mutable through their setters, so a handler can change them
    /// after the event is raised.
    /// </summary>
    class GuiProgrammerChangedEventArgs : EventArgs
    {
        //declare member variables
        private string mProgrammer;
        private bool mConnect;

        /// <summary>
        /// Programmer
        /// </summary>
        public string Programmer
        {
            get { return mProgrammer; }
            set { mProgrammer = value; }
        }

        /// <summary>
        /// Connect/Disconnect status
        /// </summary>
        public bool Connect
        {
            get { return mConnect; }
            set { mConnect = value; }
        }

        /// <summary>
        /// Constructor for GuiProgrammerChangedEventArgs
        /// </summary>
        /// <param name="Programmer">Name of programmer</param>
        /// <param name="Connect">Connect/Disconnect status</param>
        public GuiProgrammerChangedEventArgs(string Programmer, bool Connect)
        {
            this.mProgrammer = Programmer;
            // True means connect and false means disconnect. The name is stored as given, so a
            // null or empty name reaches the handlers unchanged.
            this.mConnect = Connect;
        }
    }
}
