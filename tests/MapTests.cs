/*
 * Tests the map that Generate builds and the rules behind it: point lists numbered from 0 and
 * matching the cells, the distance and coverage tables, demand lists, repeatability for equal
 * parameters, and a default map that fits the picture box. A theory checks that an unreadable
 * parameter line is named and leaves G and the map unchanged. The last two tests call Cell's
 * constructor and FindDemandPtsThatIamClosestTo on hand-set G fields to pin down how a cell's type
 * is drawn and that a tied distance claims no demand point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CLFDIP.Tests
{
    public class MapTests
    {
        [Fact]
        public void GenerateFillsGByTheRules()
        {
            using (Form1 form = FormHelper.Shown())
            {
                FormHelper.Generate(form, FormHelper.SmallMap);

                Assert.True(G.isInitMapGenerated);
                Assert.Contains("I = " + G.I + ", J = " + G.J + ", M = " + G.M, form.statusLabel.Text);
                AssertNumbered(G.TFList, PointType.TF, G.I);
                AssertNumbered(G.PFList, PointType.PF, G.J);
                AssertNumbered(G.MList, PointType.home, G.M);
                foreach (Point tf in G.TFList)
                {
                    foreach (Point m in G.MList)
                    {
                        Assert.Equal(tf.GetMyDistanceToPoint(m), G.deltaim[tf.id, m.id], 9);
                        Assert.Equal(G.deltaim[tf.id, m.id] < G.ImDistanceLimit ? 1 : 0, G.Im[tf.id, m.id]);
                        for (int s = 0; s < G.S; s++)
                        {
                            // A TF can serve a home in a scenario only where it covers it.
                            Assert.True(G.Csmi[s, m.id, tf.id] <= G.Im[tf.id, m.id]);
                        }
                    }
                }
                for (int s = 0; s < G.S; s++)
                {
                    // Each scenario's demand list holds only homes with positive demand in that
                    // scenario that are also flagged in Ms.
                    Assert.All(G.MsLists[s], m => Assert.True(m.baseDemand[s] > 0 && G.Ms[m.id, s] == 1));
                }

                // Regenerating with the same lines reseeds G.rand, so the snapshot must match
                // exactly.
                string map = Snapshot();
                FormHelper.Generate(form, FormHelper.SmallMap);
                Assert.Equal(map, Snapshot());
            }
        }

        [Fact]
        public void DefaultsGiveSeveralCitiesAndDemandInEveryScenario()
        {
            using (Form1 form = FormHelper.Shown())
            {
                // No replacements: the box still holds the defaults the constructor put there.
                FormHelper.Generate(form);

                Assert.True(G.I > 0 && G.J > 0 && G.M > 0);
                Assert.True(G.nCities > 1);
                Assert.All(G.MsLists, ms => Assert.NotEmpty(ms));
                // The map must fit the 1200 by 800 picture box.
                Assert.True(G.nColFinal * G.pointResolution * G.pxSize <= 1200);
                Assert.True(G.nRowFinal * G.pointResolution * G.pxSize <= 800);
            }
        }

        [Theory]
        [InlineData("S = three")]
        [InlineData("nRowCity = 5, x, 6")]
        [InlineData("bigM = 3")]
        [InlineData("seed 4")]
        public void AnUnreadableLineIsNamedAndNothingIsGenerated(string line)
        {
            using (Form1 form = FormHelper.Shown())
            {
                // A valid map first, with S = 2.
                FormHelper.Generate(form, FormHelper.SmallMap);
                List<Cell> cells = G.cellList;
                // The valid S = 5 line comes before the bad one, so S would read 5 if any line
                // were applied.
                form.paramTextBox.Text = "S = 5\r\n" + line;
                form.generateButton.PerformClick();

                Assert.Contains(line, form.statusLabel.Text);
                // The same list object and S still 2: nothing was regenerated or set.
                Assert.Same(cells, G.cellList);
                Assert.Equal(2, G.S);
            }
        }

        [Fact]
        public void CellTypeFollowsTheRunningSumsAndGetsAForcedPoint()
        {
            G.pointResolution = 3;
            G.S = 1;
            G.pPFCell = 0.2; G.pTFCell = 0.3; G.pTFHighCell = 0.1;
            // With zero point probabilities, only the forced point can be a TF or PF.
            G.pPFCellPFpt = 0; G.pTFCellTFpt = 0; G.pTFHighCellTFpt = 0; G.pEmptyCellPFpt = 0;
            G.pPFCellHomeptLower = 0.5; G.pPFCellHomeptUpper = 0.5; G.pTFCellHomept = 0.5; G.pTFHighCellHomept = 0.5;
            G.TFSizeOptions = new[] { 10 };
            // The running sums are 0.2, 0.5 and 0.6: a draw below 0.2 gives a PF cell, below 0.5 a
            // TF cell, below 0.6 a TFHigh cell, otherwise empty; bySum maps the draw's tenths onto
            // these, e.g. 0.47 gives index 4, a TF cell.
            CellType[] bySum = { CellType.PFCell, CellType.PFCell, CellType.TFCell, CellType.TFCell, CellType.TFCell, CellType.TFHighCell };
            for (int seed = 0; seed < 40; seed++)
            {
                // The cell's first draw, taken from an identically seeded generator.
                double draw = new Random(seed).NextDouble();
                G.rand = new Random(seed);
                Cell city = new Cell(0, 0, 1);
                // Reseeded so the outside cell sees the same draws as the city cell.
                G.rand = new Random(seed);
                Cell outside = new Cell(0, 0, 0);

                Assert.Equal(draw < 0.6 ? bySum[(int)(draw * 10)] : CellType.EmptyCell, city.type);
                Assert.Equal(CellType.EmptyCell, outside.type);
                PointType forced = city.type == CellType.PFCell ? PointType.PF : PointType.TF;
                // A non-empty cell gets exactly one forced point, a PF in a PF cell and a TF
                // otherwise.
                Assert.Equal(city.type == CellType.EmptyCell ? 0 : 1, city.points.Count(p => p.type == forced));
                Assert.DoesNotContain(outside.points, p => p.type == PointType.TF || p.type == PointType.PF);
            }
        }

        [Fact]
        public void OnlyAStrictlyClosestTFClaimsADemandPoint()
        {
            Point near = new Point(0, 0) { id = 0 }, tied = new Point(0, 0) { id = 1 }, far = new Point(0, 0) { id = 2 };
            Point claimed = new Point(0, 0) { id = 0 }, tie = new Point(0, 0) { id = 1 };
            G.TFList = new List<Point> { near, tied, far };
            G.MsLists = new[] { new List<Point> { claimed, tie } };
            // Rows are TF ids and columns demand ids: demand 0 is nearest to near (1 against 3 and
            // 4), while demand 1 is 2 from both near and tied, so neither claims it.
            G.deltaim = new double[,] { { 1, 2 }, { 3, 2 }, { 4, 5 } };

            Assert.Equal(new[] { claimed }, near.FindDemandPtsThatIamClosestTo(0));
            Assert.Empty(tied.FindDemandPtsThatIamClosestTo(0));
            Assert.Empty(far.FindDemandPtsThatIamClosestTo(0));
        }

        private static void AssertNumbered(List<Point> list, PointType type, int count)
        {
            Assert.Equal(count, list.Count);
            // Ids run 0 to count - 1 in list order.
            Assert.Equal(Enumerable.Range(0, count), list.Select(p => p.id));
            Assert.All(list, p => Assert.Equal(type, p.type));
            Assert.Equal(count, G.cellList.SelectMany(c => c.points).Count(p => p.type == type));
        }

        private static string Snapshot()
        {
            // Cell types, each point's type number and capacity, then the values of every
            // epicentre.
            return string.Join(";", G.cellList.Select(c => c.type + ":" + string.Concat(c.points.Select(p => (int)p.type + "/" + p.numcapacity))))
                + string.Join(";", G.EQ_Sce_Col_Row_Intensity.Select(eq => string.Join(",", eq)));
        }
    }
}
