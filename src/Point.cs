/*
 * Represents one grid location and the facility or demand placed on it. The cell-based constructor
 * draws the point's type and size from the probabilities in G, and the cell's CellType decides
 * which set of probabilities applies. OpenAdditionalTFofSize and OpenAdditionalPF turn an existing
 * point into a new facility: each gives it the next id, grows the shared arrays in G by one row
 * and fills that row from distances. Both therefore need those arrays and lists to be populated
 * first. FindSortedTFs and FindDemandPtsThatIamClosestTo read the same distance data to rank or
 * compare TFs around demand points, and TFDistanceContainer pairs a TF with its distance for that
 * ranking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CLFDIP
{
    public class Point
    {
        /// <summary>
        /// numcapacity also acts as a marker: -1 for PF, -2 for empty, and otherwise a home size or
        /// a TF capacity. The cell constructor sets id to -1; the add methods later set it to a row
        /// index in the G arrays.
        /// </summary>
        public Cell cell; public int xCoord; public int yCoord; public PointType type; public int numcapacity; public int[] baseDemand;public int id;
        /// <summary>
        /// FindSortedTFs fills this in ascending distance, with ties ordered by smaller TF id
        /// first.
        /// </summary>
        public List<TFDistanceContainer> sortedTFs;
        /// <summary>
        /// Every constructor, and also FindSortedTFs, resets this to an empty list.
        /// </summary>
        public List<Point> MListIAbsorbed;

        public Point(int xCoordIn, int yCoordIn)
        {
            this.xCoord = xCoordIn;this.yCoord = yCoordIn;
            this.MListIAbsorbed = new List<Point>();
        }
        /// <summary>
        /// cell stays null here, so GetLocMultiplier cannot be applied to a point built this way.
        /// </summary>
        public Point(int xCoordIn, int yCoordIn, int numcapacityIn)
        {
            this.xCoord = xCoordIn; this.yCoord = yCoordIn;this.numcapacity = numcapacityIn;
            this.MListIAbsorbed = new List<Point>();
        }
        public Point(Cell cellIn, int xCoordIn, int yCoordIn)
        {
            this.cell = cellIn; this.xCoord = xCoordIn; this.yCoord = yCoordIn;this.baseDemand = new int[G.S];
            this.id = -1;
           //First draw 
            double pHome = G.pPFCellHomeptLower + G.rand.NextDouble() * (G.pPFCellHomeptUpper - G.pPFCellHomeptLower);
            // One uniform draw in [0, 1) is compared against cumulative thresholds; with
            // pPFCellPFpt 0.1 and pHome 0.3, a draw below 0.1 gives PF, below 0.4 gives home, and
            // anything else gives empty.
            double randDraw = G.rand.NextDouble();

            if (cell.type == CellType.PFCell)
            {
                if (randDraw < G.pPFCellPFpt) { type = PointType.PF; numcapacity = -1; }
                else if (randDraw < G.pPFCellPFpt + pHome) { type = PointType.home; numcapacity = G.rand.Next(G.nPerPFCellHomeLower, G.nPerPFCellHomeUpper); }
                else { type = PointType.empty; numcapacity = -2; }
            }
            else if (cell.type == CellType.TFHighCell)
            {
                // TF capacity is one uniformly chosen TFSizeOptions entry, the same draw the Force
                // methods use.
                if (randDraw < G.pTFHighCellTFpt) { type = PointType.TF; numcapacity = G.TFSizeOptions[G.rand.Next(0, G.TFSizeOptions.Length)]; }
                else if (randDraw < G.pTFHighCellTFpt + G.pTFHighCellHomept) { type = PointType.home; numcapacity = G.rand.Next(G.nPerTFHighCellHomeLower, G.nPerTFHighCellHomeUpper); }
                else { type = PointType.empty; numcapacity = -2;}
            }
            else if (cell.type == CellType.TFCell)
            {
                if (randDraw < G.pTFCellTFpt) { type = PointType.TF; numcapacity = G.TFSizeOptions[G.rand.Next(0, G.TFSizeOptions.Length)]; }
                else if (randDraw < G.pTFCellTFpt + G.pTFCellHomept) { type = PointType.home; numcapacity = G.rand.Next(G.nPerTFCellHomeLower, G.nPerTFCellHomeUpper); }
                else { type = PointType.empty; numcapacity = -2;}
            }
            else
            {
                // Points in an EmptyCell can only become PF or empty, never home or TF.
                if (randDraw < G.pEmptyCellPFpt) {type = PointType.PF; numcapacity = -1; }
                else {type = PointType.empty; numcapacity = -2; }
            }
            MListIAbsorbed = new List<Point>();
        }

        /// <summary>
        /// Sets the type and draws a capacity as in the constructor's TF branch but leaves id and
        /// every G array unchanged; ForceTF below does exactly the same.
        /// </summary>
        internal void ForceTFHigh()
        {
            type = PointType.TF; numcapacity = G.TFSizeOptions[G.rand.Next(0, G.TFSizeOptions.Length)];
        }
        internal void ForceTF()
        {
            type = PointType.TF; numcapacity = G.TFSizeOptions[G.rand.Next(0, G.TFSizeOptions.Length)];
        }
        internal void ForcePF()
        {
            type = PointType.PF; numcapacity = -1;
        }

        internal void OpenAdditionalTFofSize(int size)
        {
            type = PointType.TF; numcapacity = size;
            // The new id is the old TF count, so the point lands in the last row of each grown
            // array. G.I is incremented before the copies, which is why old sizes use G.I - 1; for
            // example, with 5 TFs the id becomes 5, G.I becomes 6, and old rows 0 to 4 are copied.
            id = G.I; G.I++;
            //Update Jik
            int[,,] old_Jik = new int[G.J, G.I - 1, G.K];
            int ii, jj, kk;
            for (ii = 0; ii < G.J; ii++) { for (jj = 0; jj < G.I - 1; jj++) { for (kk = 0; kk < G.K; kk++) { old_Jik[ii, jj, kk] = G.Jik[ii, jj, kk];}}}
            G.Jik = new int[G.J, G.I, G.K];
            int i, j, k;
            for (i = 0; i < G.J; i++) { for (j = 0; j < G.I - 1; j++) { for (k = 0; k < G.K; k++) { G.Jik[i, j, k] = old_Jik[i, j, k]; } } }

            double distij; int k2;
            // Only PFs already in PFList get flags for the new TF, one per limit k that the
            // distance is strictly below, and all other entries stay 0.
            foreach (Point PFj in G.PFList)
            {
                distij = GetMyDistanceToPoint(PFj);
                for (k2 = 0; k2 < G.K; k2++)
                {
                    if (distij < G.JikDistanceLimits[k2]) {
                        G.Jik[PFj.id, this.id, k2] = 1;
                    }
                }
            }
            //Update Im
            {
                // Im and deltaim each gain one zeroed TF row, and their old rows are copied the
                // same way.
                int[,] oldIm = new int[G.I - 1, G.M];
                {
                    int x, y;
                    for (x = 0; x < G.I - 1; x++) { for (y = 0; y < G.M; y++) { oldIm[x, y] = G.Im[x, y]; } }
                    G.Im = new int[G.I, G.M];
                    int m, l;
                    for (m = 0; m < G.I - 1; m++) { for (l = 0; l < G.M; l++) { G.Im[m, l] = oldIm[m, l]; } }
                }
                //Update deltaim
                double[,] olddelta = new double[G.I - 1, G.M];
                {
                    int p, q;
                    for (p = 0; p < G.I - 1; p++) { for (q = 0; q < G.M; q++) { olddelta[p, q] = G.deltaim[p, q]; } }
                    G.deltaim = new double[G.I, G.M];
                    int s, t;
                    for (s = 0; s < G.I - 1; s++) { for (t = 0; t < G.M; t++) { G.deltaim[s, t] = olddelta[s, t]; } }

                    //Update This row of Im
                    foreach (Point  demandPt in G.MList)
                    {
                        double dist = GetMyDistanceToPoint(demandPt);
                        G.deltaim[this.id, demandPt.id] = dist;
                        if (dist < G.ImDistanceLimit) { G.Im[this.id, demandPt.id] = 1; }
                        else { G.Im[this.id, demandPt.id] = 0; }
                    }
                }
            }

            //Update KTi
            {
                double[] oldKT = new double[G.I - 1];
                {
                    int l;
                    for (l = 0; l < G.I - 1; l++) {oldKT[l] = G.KTi[l]; }
                    G.KTi = new double[G.I];
                    int m;
                    for (m = 0; m < G.I - 1; m++) { G.KTi[m] = oldKT[m]; }
                    // The point joins TFList only after Jik, Im, deltaim and KTi hold its entries,
                    // so code that walks TFList finds a complete row.
                    G.KTi[this.id] = this.numcapacity;
                    G.TFList.Add(this);
                }
            }

            //also update Csmi
            {
                // Csmi is replaced by a zeroed array sized for the new TF count before
                // DataGenerator.GetCs is called.
                G.Csmi = new int[G.S, G.M, G.I];
                DataGenerator.GetCs();

            }


        }

        /// <summary>
        /// Euclidean grid distance scaled to map units; offsets of 3 and 4 give 5, and with
        /// pointResolution 10 and lenghtOfCell 2 the result is 1.0.
        /// </summary>
        public double GetMyDistanceToPoint(Point j)
        {
            double xdist = Math.Abs(j.xCoord - this.xCoord);
            double ydist = Math.Abs(j.yCoord - this.yCoord);
            double hypot = Math.Sqrt(xdist * xdist + ydist * ydist);
            return hypot / G.pointResolution * G.lenghtOfCell;
        }

        internal void OpenAdditionalPF()
        {
            // Mirrors the TF case for PFs: id becomes the old G.J, Jik gains one zeroed PF row,
            // and flags are set against every TF in TFList.
            type = PointType.PF; numcapacity = -1; id = G.J; G.J++;
            //Append Jik
            int[,,] old_Jik = new int[G.J - 1, G.I, G.K];
            int ii, jj, kk;
            for (ii = 0; ii < G.J-1; ii++) { for (jj = 0; jj < G.I; jj++) { for (kk = 0; kk < G.K; kk++) { old_Jik[ii, jj, kk] = G.Jik[ii, jj, kk]; } } }
            G.Jik = new int[G.J, G.I, G.K];
            int i, j, k;
            for (i = 0; i < G.J-1; i++) { for (j = 0; j < G.I; j++) { for (k = 0; k < G.K; k++) { G.Jik[i, j, k] = old_Jik[i, j, k]; } } }
            double distij; int k2;
            foreach (Point TFj in G.TFList)
            {
                distij = GetMyDistanceToPoint(TFj);
                for (k2 = 0; k2 < G.K; k2++)
                {
                    if (distij < G.JikDistanceLimits[k2]) { G.Jik[this.id, TFj.id, k2] = 1; }
                }
            }

            //Update cjt
            {
                double[,] oldcjt = new double[G.J-1, G.T];
                {
                    int x, y;
                    for (x = 0; x < G.J-1; x++) { for (y = 0; y < G.T; y++) { oldcjt[x, y] = G.cjt[x, y]; } }
                    G.cjt = new double[G.J, G.T];
                    int m, l;
                    for (m = 0; m < G.J-1; m++) { for (l = 0; l < G.T; l++) { G.cjt[m, l] = oldcjt[m, l]; } }
                    // The new PF's cost row is the first PF's row scaled by the ratio of location
                    // multipliers; a cost of 100 with first multiplier 0.8 and new multiplier 1.2
                    // gives 150. PFList must be non-empty, and the first PF needs a cell.
                    double myLocMultiplier = this.GetLocMultiplier(this);
                    Point firstPF = G.PFList[0];
                    double firstPFLocMultiplier = this.GetLocMultiplier(firstPF);
                    int z;
                    for (z = 0; z < G.T; z++) { G.cjt[this.id, z] = G.cjt[firstPF.id, z] * myLocMultiplier / firstPFLocMultiplier; }
                    G.PFList.Add(this);
                }
            }

        }

        /// <summary>
        /// Counts homes in the point's cell and scales the count by points per cell. It then maps
        /// that density from the PF-cell home-probability range onto 1 - effect to 1 + effect.
        /// </summary>
        private double GetLocMultiplier(Point j)
        {   //This is the location effect on the annual PF cost
            //Count number of homes within the cell;
            double numHomes = 0;
            foreach (Point myneighbor in j.cell.points)
            {
                if (myneighbor.type == PointType.home) {
                    numHomes++;
                }
            }
            //No homes give the lowest factor
            if (numHomes == 0) { return 1 - G.PFFixedCostLocEffect; }
            //Find home density
            double homeDensity = numHomes / (G.pointResolution * G.pointResolution);
            //Standardize it
            homeDensity = (homeDensity - G.pPFCellHomeptLower) / (G.pPFCellHomeptUpper - G.pPFCellHomeptLower);
            // With pointResolution 10, 30 homes give a density of 0.3; bounds of 0.2 and 0.4
            // standardize that to 0.5, and an effect of 0.1 yields 0.5 * 0.2 + 0.9 = 1.0.
            // Densities outside the bounds give factors outside 1 ± effect.
            return homeDensity * G.PFFixedCostLocEffect * 2.0 + (1.0 - G.PFFixedCostLocEffect);
        }


        public List<Point> FindDemandPtsThatIamClosestTo(int sce)
        {
            List<Point> newlist = new List<Point>();

            double mindistance;
            // For each demand point of scenario sce, the nearest other TF is found through
            // deltaim, and the point is kept only when this TF is strictly nearer. A tie goes to
            // neither, and with no other TF every point qualifies.
            foreach (Point MsPt in G.MsLists[sce])
            {
                mindistance = double.PositiveInfinity;
                foreach (Point TFj in G.TFList)
                {
                    if(TFj != this)
                    {
                        if (G.deltaim[TFj.id, MsPt.id] < mindistance) { mindistance = G.deltaim[TFj.id, MsPt.id]; }
                    }
                }
                if (G.deltaim[this.id, MsPt.id] < mindistance) { newlist.Add(MsPt); }

            }
            return newlist;
        }

        internal void FindSortedTFs()
        {
            this.MListIAbsorbed = new List<Point>();
            sortedTFs = new List<TFDistanceContainer>();

            // Only TFs that reach this demand point through Im are ranked; a TF listed for
            // elimination in every scenario is left out.
            foreach (Point TFj in G.TFList)
            {
                if (G.Im[TFj.id, this.id] == 1)
                {
                    //Search scenarios to see if TFj is eliminated anytime
                    int eliminatedSceCount = 0; for (int s = 0; s < G.S; s++)
                    {
                        if (G.TFsToEliminatebySce[s].Contains(TFj.id)) { eliminatedSceCount++;}
                    }
                    if (eliminatedSceCount >= G.S) { continue; } //Skip saving TFj if you want it closed in every scenario
                    double dist_j_i = GetMyDistanceToPoint(TFj);
                    // Linear insertion keeps the list ascending by distance, with ties ordered by
                    // TF id. For example, with entries 1, 2 (id 3) and 2 (id 7), a new TF with id
                    // 4 at distance 2 passes id 3 and stops at id 7, so it is inserted at index 2.
                    int k = 0;//this is insertion location
                    foreach (TFDistanceContainer TF_dist in sortedTFs)
                    {//Find insertion location in sortedTFs
                        if (dist_j_i == TF_dist.dist)
                        {
                            if (TFj.id < TF_dist.tf.id) //insert here
                            {
                                break;} //insert here
                            else { k++; continue; }//might still find passed point with diff dist
                        }
                        if (dist_j_i < TF_dist.dist) { break; }//insert here
                        k++;
                    }

                    sortedTFs.Insert(k,new TFDistanceContainer(TFj, dist_j_i));

                }
            }
        }
    }
    /// <summary>
    /// Pairs a TF with its distance from the demand point that owns the list; the parameterless
    /// constructor leaves tf null and dist 0.
    /// </summary>
    public class TFDistanceContainer
    {
        public Point tf;
        public double dist;
        public TFDistanceContainer() { }
        public TFDistanceContainer(Point tfIn, double distIn)
        { this.tf = tfIn; this.dist = distIn; }
    }
}
