using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLFDIP.Tests
{
    /// <summary>
    /// Drives Form1 as a user would: the form is shown, the parameter box edited, Generate
    /// pressed, and the map hovered and clicked.
    /// </summary>
    internal static class FormHelper
    {
        // A small map: the defaults with these lines replaced.
        internal static readonly string[] SmallMap =
        {
            "seed = 3", "S = 2", "nCities = 2", "nRowCity = 3, 4", "nColCity = 4, 3", "clearenceCity = 1, 1", "pointResolution = 4",
        };

        internal static Form1 Shown()
        {
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static void Generate(Form1 form, params string[] lines)
        {
            form.paramTextBox.Lines = form.paramTextBox.Lines
                .Select(l => lines.FirstOrDefault(n => n.Split('=')[0] == l.Split('=')[0]) ?? l).ToArray();
            form.generateButton.PerformClick();
        }

        /// <summary>
        /// Raises a mouse event of the map at the middle of the point's pixel square.
        /// </summary>
        internal static void Mouse(Form1 form, string eventName, MouseButtons button, Point p)
        {
            MouseEventArgs args = new MouseEventArgs(button, 1, p.xCoord * G.pxSize + G.pxSize / 2, p.yCoord * G.pxSize + G.pxSize / 2, 0);
            typeof(Control).GetMethod("On" + eventName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.mapPictureBox, new object[] { args });
        }
    }
}
