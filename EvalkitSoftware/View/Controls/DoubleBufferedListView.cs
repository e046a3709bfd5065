using System.Windows.Forms;

namespace EvalkitSoftware.View.Controls
{
    internal class DoubleBufferedListView : ListView
    {
        //=====================================================================
        //===== CONSTRUCTORS ==================================================
        /// <summary>
        /// DoubleBufferedListView Class Constructor
        /// 
        /// Implementation of the .Net ListView that implements double buffering 
        /// to reduce flickering during updates in high-frequency settings
        /// </summary>
        public DoubleBufferedListView() : base()
        {
            // DoubleBuffered is protected on Control, so subclassing is the way to turn it on;
            // painting then goes to an offscreen buffer first, which stops the flicker from
            // frequent item updates.
            this.DoubleBuffered = true;
        }
    }
}
