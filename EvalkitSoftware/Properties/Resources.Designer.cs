namespace EvalkitSoftware.Properties
{
    /// <summary>
    /// Strongly typed access to the program's icon and pictures (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("EvalkitSoftware.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon EvalkitIcon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("EvalkitIcon"); }
        }

        internal static System.Drawing.Bitmap Logo_Pelrebex
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Logo_Pelrebex"); }
        }

        internal static System.Drawing.Bitmap RepeatHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RepeatHS"); }
        }

        internal static System.Drawing.Bitmap connect_icon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("connect_icon"); }
        }

        internal static System.Drawing.Bitmap disconnect_icon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("disconnect_icon"); }
        }
    }
}
