/*
 * Entry point: enables visual styles before touching the shared ApplicationManager instance,
 * discarding the returned value.
 */
using HelperLibrary;
using System.Windows.Forms;


namespace EvalkitSoftware
{
    class EvalkitSoftwareStarter
    {
        
        static void Main(string[] args)
        {
           
            Application.EnableVisualStyles();
            _ = Singleton<ApplicationManager>.Instance;
        }
    }
}
