/*
 * Turns the parameter box into values of the static G fields, has DataGenerator build a map from
 * them, and draws G's cells, points and scenario epicentres in the picture box. Generate is
 * all-or-nothing on input: every line is parsed before any field is set, and G.rand is reseeded
 * from seed so the same lines rebuild the same map. The hover and click handlers store the mouse
 * position in G.mouseXpos and G.mouseYpos, and PointUnderMouse turns it into the Point under the
 * mouse. A click opens a TF or a PF at an empty point and repaints. Painting and point lookup do
 * nothing until G.isInitMapGenerated is set at the end of Generate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CLFDIP
{
    public partial class Form1 : Form
    {
        // One line for each G field that DataGenerator, Cell and Point read as input.
        private static readonly string[] defaultParameters =
        {
            "seed = 1",
            "S = 3",
            "T = 3",
            "L = 2",
            "K = 2",
            "nCities = 3",
            "nRowCity = 5, 4, 6",
            "nColCity = 6, 5, 4",
            "clearenceCity = 1, 2, 1",
            "pointResolution = 6",
            "lenghtOfCell = 1",
            "ImDistanceLimit = 2",
            "JikDistanceLimits = 3, 6",
            "intensityNumLevels = 6",
            "EQIntensityLower = 0.5",
            "EQIntensityUpper = 1",
            "ItemsReqdPerPerson = 2, 1",
            "ul = 1, 2",
            "hl = 1, 1",
            "pPFCell = 0.15",
            "pPFCellPFpt = 0.03",
            "pPFCellHomeptLower = 0.3",
            "pPFCellHomeptUpper = 0.6",
            "nPerPFCellHomeLower = 1",
            "nPerPFCellHomeUpper = 6",
            "PFCapTightness = 1.2",
            "PFCostScalingFactor = 1",
            "PFSizeMultipliers = 0.5, 1, 1.5",
            "PFFixedCostMultipliers = 0.6, 1, 1.3",
            "PFFixedCostLocEffect = 0.2",
            "pTFHighCell = 0.2",
            "pTFHighCellTFpt = 0.04",
            "pTFHighCellHomept = 0.4",
            "nPerTFHighCellHomeLower = 2",
            "nPerTFHighCellHomeUpper = 8",
            "pTFCell = 0.35",
            "pTFCellTFpt = 0.02",
            "pTFCellHomept = 0.3",
            "nPerTFCellHomeLower = 1",
            "nPerTFCellHomeUpper = 5",
            "TFSizeOptions = 50, 100, 200",
            "pEmptyCellPFpt = 0.002",
        };

        // Indexed by CellType and by PointType; an empty point is not drawn.
        private static readonly Brush[] cellBrushes = { Brushes.LightSkyBlue, Brushes.PaleGreen, Brushes.Khaki, Brushes.White };
        private static readonly Brush[] pointBrushes = { Brushes.DimGray, Brushes.Green, Brushes.Blue, null };

        public Form1()
        {
            InitializeComponent();
            // The defaults also serve as the list of names ReadParameters accepts, so a name added
            // to them becomes settable from the box.
            paramTextBox.Lines = defaultParameters;
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            // On an unreadable line the handler stops here with G untouched, so the previous map
            // stays drawn and clickable.
            string error = ReadParameters(paramTextBox.Lines);
            if (error != null)
            {
                statusLabel.Text = error;
                return;
            }
            // While this is false, Paint and PointUnderMouse return early, so nothing reads G's
            // lists while Generate replaces them.
            G.isInitMapGenerated = false;
            // Reseeding from seed before generating makes identical parameter lines rebuild an
            // identical map.
            G.rand = new Random(G.seed);
            new DataGenerator().Generate();
            // Nothing in this program eliminates a TF, so each scenario's list starts empty.
            G.TFsToEliminatebySce = new List<int>[G.S];
            for (int s = 0; s < G.S; s++)
            {
                G.TFsToEliminatebySce[s] = new List<int>();
            }
            // Points opened by clicks on the previous map are forgotten; the click handler appends
            // new ones.
            G.AddedTFs = new List<Point>();
            G.AddedPFs = new List<Point>();
            // -1 makes PointUnderMouse return null and differs from any position inside the box,
            // so the next move is always handled.
            G.mouseXpos = -1;
            G.mouseYpos = -1;
            G.isInitMapGenerated = true;
            statusLabel.Text = Counts();
            // Invalidate queues a repaint, which draws the new map through mapPictureBox_Paint.
            mapPictureBox.Invalidate();
        }

        /// <summary>
        /// Reads each "name = value" line into the G field of that name, arrays as comma-separated
        /// values. Returns the first line that can't be read, with nothing set, or null.
        /// </summary>
        private static string ReadParameters(string[] lines)
        {
            // Parsed values wait here and are written only after every line has parsed, so one bad
            // line leaves all G fields as they were; a name given twice ends with its last value.
            List<KeyValuePair<FieldInfo, object>> values = new List<KeyValuePair<FieldInfo, object>>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                // A line with no '=' or with more than one splits into other than two parts and is
                // rejected below, e.g. "seed 4".
                string[] parts = line.Split('=');
                string name = parts[0].Trim();
                // Only names that start a default line are looked up, so a G field missing from
                // the defaults, such as bigM, can't be set; the " =" suffix keeps pTFCell from
                // matching "pTFCellTFpt = 0.02".
                FieldInfo field = defaultParameters.Any(d => d.StartsWith(name + " =")) ? typeof(G).GetField(name) : null;
                object value = null;
                // The field's declared type decides the parse, so "S = three" fails on an int and
                // stops the whole read.
                if (parts.Length != 2 || field == null || !TryParse(parts[1], field.FieldType, out value))
                {
                    return "Can't read the line \"" + line + "\"; nothing was generated.";
                }
                values.Add(new KeyValuePair<FieldInfo, object>(field, value));
            }
            foreach (KeyValuePair<FieldInfo, object> v in values)
            {
                v.Key.SetValue(null, v.Value);
            }
            return null;
        }

        /// <summary>
        /// For an array type the text is split on commas and each item converted, so "3, 6" becomes
        /// a two-element array of the element type; any other type converts the whole text. The
        /// invariant culture means decimals are written with a point.
        /// </summary>
        private static bool TryParse(string text, Type type, out object value)
        {
            Type elementType = type.IsArray ? type.GetElementType() : type;
            string[] items = type.IsArray ? text.Split(',') : new[] { text };
            Array array = Array.CreateInstance(elementType, items.Length);
            value = null;
            try
            {
                // Only format and overflow errors return false; one bad item, like x in "5, x, 6",
                // rejects the whole array.
                for (int n = 0; n < items.Length; n++)
                {
                    array.SetValue(Convert.ChangeType(items[n].Trim(), elementType, CultureInfo.InvariantCulture), n);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                return false;
            }
            // A scalar passes through a one-element array and is unwrapped here as a boxed value
            // for FieldInfo.SetValue.
            value = type.IsArray ? array : array.GetValue(0);
            return true;
        }

        /// <summary>
        /// Starts every status line; bigM keeps at most two decimals.
        /// </summary>
        private static string Counts()
        {
            return string.Format(CultureInfo.InvariantCulture, "I = {0}, J = {1}, M = {2}, S = {3}, bigM = {4:0.##}", G.I, G.J, G.M, G.S, G.bigM);
        }

        private void mapPictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (!G.isInitMapGenerated)
            {
                return;
            }
            // A cell is a square of pointResolution by pointResolution points, each pxSize pixels
            // wide, and points carry map-wide coordinates, so cells are placed by row and column
            // and points by their own x and y.
            int cellPx = G.pointResolution * G.pxSize;
            foreach (Cell c in G.cellList)
            {
                e.Graphics.FillRectangle(cellBrushes[(int)c.type], c.colNo * cellPx, c.rowNo * cellPx, cellPx, cellPx);
                foreach (Point p in c.points.Where(p => p.type != PointType.empty))
                {
                    e.Graphics.FillRectangle(pointBrushes[(int)p.type], p.xCoord * G.pxSize, p.yCoord * G.pxSize, G.pxSize, G.pxSize);
                }
            }
            using (Pen epicentrePen = new Pen(Color.Red, 3))
            {
                for (int s = 0; s < G.EQ_Sce_Col_Row_Intensity.Count; s++)
                {
                    double[] eq = G.EQ_Sce_Col_Row_Intensity[s];
                    // Each epicentre is a red one-cell circle at column eq[0] and row eq[1],
                    // labelled with s and its list index, which is its scenario number.
                    e.Graphics.DrawEllipse(epicentrePen, (float)eq[0] * cellPx, (float)eq[1] * cellPx, cellPx, cellPx);
                    e.Graphics.DrawString("s" + s, Font, Brushes.Red, (float)eq[0] * cellPx, (float)eq[1] * cellPx);
                }
            }
        }

        /// <summary>
        /// Finds the point under G.mouseXpos, G.mouseYpos, or null off the map: cells are listed
        /// row by row, and a cell's point at x offset a, y offset b is its point a * pointResolution + b.
        /// </summary>
        private static Point PointUnderMouse()
        {
            if (!G.isInitMapGenerated || G.mouseXpos < 0 || G.mouseYpos < 0)
            {
                return null;
            }
            // Pixels map to map-wide point coordinates, then to a cell; assuming pxSize 4 and
            // pointResolution 6, pixel (60, 30) is point (15, 7) in column 2, row 1.
            int x = G.mouseXpos / G.pxSize, y = G.mouseYpos / G.pxSize;
            int col = x / G.pointResolution, row = y / G.pointResolution;
            // Pixels past the last column or row of cells, though still inside the box, give no
            // point.
            if (col >= G.nColFinal || row >= G.nRowFinal)
            {
                return null;
            }
            // For the pixel above with nColFinal 10, this is cell 12, and its x and y offsets 3
            // and 1 pick point 3 * 6 + 1 = 19.
            Cell cell = G.cellList[row * G.nColFinal + col];
            return cell.points[(x % G.pointResolution) * G.pointResolution + y % G.pointResolution];
        }

        private void mapPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // A click is followed by a move to the same place, which keeps the click's message.
            if (e.X == G.mouseXpos && e.Y == G.mouseYpos)
            {
                return;
            }
            // Stored before the lookup, since PointUnderMouse reads these fields and not the event
            // arguments.
            G.mouseXpos = e.X;
            G.mouseYpos = e.Y;
            Point p = PointUnderMouse();
            if (p == null)
            {
                // Off the map the previous status text stays.
                return;
            }
            string text = string.Format("({0}, {1}) {2} id {3} numcapacity {4}", p.xCoord, p.yCoord, p.type, p.id, p.numcapacity);
            if (p.type == PointType.home)
            {
                // Recomputed on every hover, so TFs opened by clicks since the last hover are
                // included.
                p.FindSortedTFs();
                text += "; covered by TFs: " + (p.sortedTFs.Count == 0 ? "none" : string.Join(", ",
                    p.sortedTFs.Select(c => c.tf.id + " (" + c.dist.ToString("0.##", CultureInfo.InvariantCulture) + ")")));
            }
            statusLabel.Text = Counts() + "   " + text;
        }

        /// <summary>
        /// A left click opens a TF of the box's size at an empty point, a right click a PF; any
        /// other point is left as it is, since a home's id indexes the demand tables.
        /// </summary>
        private void mapPictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Recorded so PointUnderMouse finds the clicked point and the move that follows at the
            // same place is skipped, keeping this message.
            G.mouseXpos = e.X;
            G.mouseYpos = e.Y;
            Point p = PointUnderMouse();
            string message;
            if (p == null)
            {
                // Before the first Generate, PointUnderMouse always returns null, so that case is
                // reported here.
                message = G.isInitMapGenerated ? "No point here." : "No map yet: press Generate first.";
            }
            else if (p.type != PointType.empty)
            {
                message = "Only an empty point can be opened; this one is a " + p.type + ".";
            }
            else if (e.Button == MouseButtons.Left)
            {
                // The box's decimal value is cast to int, and its range of 1 to 100000 fits; the
                // tests show the point then carries the new TF's id, equal to the previous I.
                p.OpenAdditionalTFofSize((int)tfSizeUpDown.Value);
                // AddedTFs holds only points opened by clicks; Generate clears it.
                G.AddedTFs.Add(p);
                message = "Opened TF " + p.id + " of size " + p.numcapacity + ".";
            }
            else if (e.Button == MouseButtons.Right)
            {
                p.OpenAdditionalPF();
                G.AddedPFs.Add(p);
                message = "Opened PF " + p.id + ".";
            }
            else
            {
                // Other buttons, such as the middle one, change nothing and keep the status text.
                return;
            }
            // The counts are left out when no map has been generated.
            statusLabel.Text = (G.isInitMapGenerated ? Counts() + "   " : "") + message;
            mapPictureBox.Invalidate();
        }
    }
}
