/*
 * Tests what the map's mouse handlers do to the window and to G: the hover text for a home, a left
 * click opening a TF and a right click a PF with the dependent tables resized, refused clicks, and
 * the order of a home's covering TFs. Form-based tests build a map from FormHelper.SmallMap and
 * raise mouse events through FormHelper; the others set G's fields by hand. All of them read and
 * write the static G, which is why the assembly runs its tests one at a time.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CLFDIP.Tests
{
    public class MapClickTests
    {
        [Fact]
        public void HoveringAHomeShowsItAndItsCoveringTFsNearestFirst()
        {
            using (Form1 form = FormHelper.Shown())
            {
                FormHelper.Generate(form, FormHelper.SmallMap);
                // A home covered by at least two TFs, so the nearest-first order is actually
                // exercised.
                Point home = G.MList.First(m => G.TFList.Count(t => G.Im[t.id, m.id] == 1) > 1);
                FormHelper.Mouse(form, "MouseMove", MouseButtons.None, home);

                // The expected list is rebuilt from Im and distances: covering TFs by distance,
                // ties by id, distances with at most two decimals.
                string covering = string.Join(", ", G.TFList.Where(t => G.Im[t.id, home.id] == 1)
                    .OrderBy(t => home.GetMyDistanceToPoint(t)).ThenBy(t => t.id)
                    .Select(t => t.id + " (" + home.GetMyDistanceToPoint(t).ToString("0.##", CultureInfo.InvariantCulture) + ")"));
                // EndsWith, because the status starts with the counts.
                Assert.EndsWith("(" + home.xCoord + ", " + home.yCoord + ") home id " + home.id + " numcapacity " + home.numcapacity
                    + "; covered by TFs: " + covering, form.statusLabel.Text);
            }
        }

        [Fact]
        public void LeftClickOnAnEmptyPointOpensATFOfTheBoxSize()
        {
            using (Form1 form = FormHelper.Shown())
            {
                FormHelper.Generate(form, FormHelper.SmallMap);
                int tfCount = G.I;
                Point p = EmptyPointIn(CellType.TFCell);
                // 70 is not among TFSizeOptions, so this capacity can only come from the box.
                form.tfSizeUpDown.Value = 70;
                FormHelper.Mouse(form, "MouseClick", MouseButtons.Left, p);

                Assert.Equal(tfCount + 1, G.I);
                Assert.Same(p, G.TFList.Last());
                Assert.Equal(new[] { p }, G.AddedTFs);
                // The new TF takes the next free id, the old I, so ids stay 0 to I - 1.
                Assert.Equal(tfCount, p.id);
                Assert.Equal(70, G.KTi[p.id]);
                Assert.Contains("I = " + G.I, form.statusLabel.Text);
                AssertJikFollowsTheLimits();
                Assert.Contains(G.MList, m => G.Im[p.id, m.id] == 1);
                // The new Im row uses the same strict distance limit that Generate checks for the
                // original TFs.
                Assert.All(G.MList, m => Assert.Equal(p.GetMyDistanceToPoint(m) < G.ImDistanceLimit ? 1 : 0, G.Im[p.id, m.id]));
                Assert.Equal(G.I, G.Csmi.GetLength(2));
                // In every scenario a TF serves a home exactly when it is that home's strictly
                // closest TF and covers it.
                for (int s = 0; s < G.S; s++)
                {
                    foreach (Point tf in G.TFList)
                    {
                        List<Point> claimed = tf.FindDemandPtsThatIamClosestTo(s);
                        Assert.All(G.MList, m => Assert.Equal(claimed.Contains(m) && G.Im[tf.id, m.id] == 1 ? 1 : 0, G.Csmi[s, m.id, tf.id]));
                    }
                }
            }
        }

        [Fact]
        public void RightClickOnAnEmptyPointOpensAPFPricedByLocation()
        {
            using (Form1 form = FormHelper.Shown())
            {
                FormHelper.Generate(form, FormHelper.SmallMap);
                int pfCount = G.J;
                // The first generated PF is the reference for pricing.
                Point first = G.PFList[0];
                Point p = EmptyPointIn(CellType.PFCell);
                FormHelper.Mouse(form, "MouseClick", MouseButtons.Right, p);

                Assert.Equal(pfCount + 1, G.J);
                Assert.Same(p, G.PFList.Last());
                Assert.Equal(new[] { p }, G.AddedPFs);
                Assert.Equal(pfCount, p.id);
                Assert.Contains("J = " + G.J, form.statusLabel.Text);
                AssertJikFollowsTheLimits();
                // Each period's cost of the new PF must equal the reference PF's cost scaled by
                // the ratio of their location multipliers, to six decimals.
                double ratio = LocationMultiplier(p) / LocationMultiplier(first);
                for (int t = 0; t < G.T; t++)
                {
                    Assert.Equal(G.cjt[first.id, t] * ratio, G.cjt[p.id, t], 6);
                }
            }
        }

        [Fact]
        public void AClickOnAHomeOrBeforeAMapChangesNothing()
        {
            using (Form1 form = FormHelper.Shown())
            {
                FormHelper.Generate(form, FormHelper.SmallMap);
                int tfCount = G.I, pfCount = G.J;
                Point home = G.MList[0];
                FormHelper.Mouse(form, "MouseClick", MouseButtons.Left, home);
                FormHelper.Mouse(form, "MouseClick", MouseButtons.Right, home);

                Assert.Equal(PointType.home, home.type);
                Assert.Equal(new[] { tfCount, pfCount }, new[] { G.I, G.J });
                Assert.Contains("Only an empty point can be opened", form.statusLabel.Text);

                // With the flag cleared, a click is answered as before any Generate and opens
                // nothing.
                G.isInitMapGenerated = false;
                FormHelper.Mouse(form, "MouseClick", MouseButtons.Left, EmptyPointIn(CellType.TFCell));
                Assert.Equal(tfCount, G.I);
                Assert.Contains("No map yet", form.statusLabel.Text);
            }
        }

        [Fact]
        public void SortedTFsGoByDistanceThenIdAndLeaveOutOnesEliminatedInEveryScenario()
        {
            G.pointResolution = 1;
            G.lenghtOfCell = 1;
            G.S = 2;
            Point home = new Point(0, 0) { id = 0 };
            // id, x, y: ids 1, 2 and 6 tie at distance 1; 3 is out of reach; 4 is eliminated in
            // both scenarios and 5 in one only.
            int[,] tfs = { { 5, 3, 0 }, { 0, 2, 0 }, { 2, 1, 0 }, { 1, 0, 1 }, { 3, 1, 1 }, { 4, 0, 2 }, { 6, 0, 1 } };
            // Im rows are indexed by id, not by list position: row 3 is id 3, the only TF out of
            // range.
            G.TFList = Enumerable.Range(0, 7).Select(n => new Point(tfs[n, 1], tfs[n, 2]) { id = tfs[n, 0] }).ToList();
            G.Im = new int[7, 1] { { 1 }, { 1 }, { 1 }, { 0 }, { 1 }, { 1 }, { 1 } };
            G.TFsToEliminatebySce = new[] { new List<int> { 4, 5 }, new List<int> { 4 } };

            home.FindSortedTFs();

            // Ids 1, 2 and 6 tie at distance 1 and go by id, then 0 and 5 follow farther out; 3
            // (out of range) and 4 (eliminated in both scenarios) are dropped.
            Assert.Equal(new[] { 1, 2, 6, 0, 5 }, home.sortedTFs.Select(c => c.tf.id));
        }

        private static Point EmptyPointIn(CellType type)
        {
            // The first empty point of the first cell of the given type; First throws if there is
            // none.
            return G.cellList.Where(c => c.type == type).SelectMany(c => c.points).First(p => p.type == PointType.empty);
        }

        private static void AssertJikFollowsTheLimits()
        {
            Assert.Equal(new[] { G.J, G.I, G.K }, new[] { G.Jik.GetLength(0), G.Jik.GetLength(1), G.Jik.GetLength(2) });
            foreach (Point pf in G.PFList)
            {
                foreach (Point tf in G.TFList)
                {
                    for (int k = 0; k < G.K; k++)
                    {
                        Assert.Equal(pf.GetMyDistanceToPoint(tf) < G.JikDistanceLimits[k] ? 1 : 0, G.Jik[pf.id, tf.id, k]);
                    }
                }
            }
        }

        // The location multiplier of Point: the cell's home density mapped from the PF-cell
        // home-point range onto 1 - effect to 1 + effect.
        private static double LocationMultiplier(Point p)
        {
            double density = p.cell.points.Count(n => n.type == PointType.home) / (double)(G.pointResolution * G.pointResolution);
            double standardised = (density - G.pPFCellHomeptLower) / (G.pPFCellHomeptUpper - G.pPFCellHomeptLower);
            // With the default lower 0.3, upper 0.6 and effect 0.2, a density of 0.45 is
            // standardised to 0.5 and gives 0.5 * 0.4 + 0.8 = 1.0; density 0 gives 0.8.
            return density == 0 ? 1 - G.PFFixedCostLocEffect : standardised * G.PFFixedCostLocEffect * 2 + 1 - G.PFFixedCostLocEffect;
        }
    }
}
