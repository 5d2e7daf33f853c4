using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLFDIP.Tests
{
    /// <summary>
    /// Drives Form1 as a user would: the form is shown, the parameter box edited and Generate
    /// pressed.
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
    }
}
