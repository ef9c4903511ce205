// Stand-in for the PinkieControls ButtonXP control, which no package registry serves: a plain
// Windows Forms button with only the members that the pages' designer code sets.
using System.Windows.Forms;

namespace PinkieControls
{
    public class ButtonXP : Button
    {
        public enum Schemes
        {
            Silver
        }

        public bool DefaultScheme { get; set; }

        public string Hint { get; set; }

        public Schemes Scheme { get; set; }
    }
}
