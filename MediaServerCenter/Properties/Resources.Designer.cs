namespace MediaServerCenter.Properties
{
    /// <summary>
    /// Typed access to Resources.resx: the default Setting.ini and the app icon.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("MediaServerCenter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Setting
        {
            get { return ResourceManager.GetString("Setting"); }
        }

        internal static global::System.Drawing.Icon Obvivan_logo_256x256
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("Obvivan_logo_256x256"); }
        }
    }
}
