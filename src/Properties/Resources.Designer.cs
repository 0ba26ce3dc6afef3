namespace Product_Configuration_Tool.Properties
{
    /// <summary>
    /// Strongly typed resource class for looking up localized strings and objects.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Product_Configuration_Tool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Icon AppIcon_32
        {
            get
            {
                return (global::System.Drawing.Icon)ResourceManager.GetObject("AppIcon_32", resourceCulture);
            }
        }

        internal static byte[] DINPro_Regular
        {
            get
            {
                return (byte[])ResourceManager.GetObject("DINPro_Regular", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap gif_attente
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("gif_attente", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap loader_big
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("loader_big", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap loader_small
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("loader_small", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon uninstall
        {
            get
            {
                return (global::System.Drawing.Icon)ResourceManager.GetObject("uninstall", resourceCulture);
            }
        }
    }
}
