using System.Drawing;

namespace GALHider.Properties
{
    /// <summary>
    /// The pages' icons, embedded in the assembly as PNG files. Both are blank placeholders.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap gear_yellow
        {
            get { return Load("gear_yellow"); }
        }

        internal static Bitmap foldericon
        {
            get { return Load("foldericon"); }
        }

        private static Bitmap Load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("GALHider.Properties." + name + ".png"));
        }
    }
}
