/*
 * A window that shows a logo image as its background, zoomed to fit the client area with its
 * aspect ratio kept.
 */
using System.Windows.Forms;

namespace EvalkitSoftware.View
{
    /// <summary>
    /// Window holding the Pelrebex logo.
    /// </summary>
    internal class PelrebexLogo : Form
    {
        public PelrebexLogo()
        {
            BackgroundImage = Properties.Resources.Logo_Pelrebex;
            BackgroundImageLayout = ImageLayout.Zoom;
            Icon = Properties.Resources.EvalkitIcon;
        }
    }
}
