namespace ModelBuilder.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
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
                    resourceMan = new global::System.Resources.ResourceManager("ModelBuilder.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap template
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("template"); }
        }

        internal static global::System.Drawing.Bitmap wand
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("wand"); }
        }

        internal static global::System.Drawing.Bitmap import1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("import1"); }
        }

        internal static global::System.Drawing.Bitmap spectra
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("spectra"); }
        }

        internal static global::System.Drawing.Bitmap gradient1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("gradient1"); }
        }

        internal static global::System.Drawing.Bitmap blazeImage
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("blazeImage"); }
        }

        internal static global::System.Drawing.Bitmap blaze_proportional
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("blaze_proportional"); }
        }
    }
}
