/*
 * Holds the program's shared state as static fields: map and sizing settings, index counts, model
 * parameter arrays, generation probabilities, solver switches, point lists and model outputs. No
 * field has an initializer, so every array and list stays null until other code assigns it, and
 * any read before that throws. Point's methods read these fields while generating points. When a
 * facility is added, those methods replace I, J, Jik, Im, deltaim, KTi and cjt with grown copies,
 * so any reference to an older array held elsewhere sees stale data afterwards.
 */
using System;
using System.Collections.Generic;

namespace CLFDIP
{
    public static class G
    {
        public static int pxSize;
        public static int mouseXpos;
        public static int mouseYpos;

        //Dimensions
        public static int I;
        public static int J;
        public static int M;
        /// <summary>
        /// K is the last dimension of Jik, and Point checks each k against JikDistanceLimits[k].
        /// </summary>
        public static int K;
        public static int T;
        /// <summary>
        /// S sizes each cell point's baseDemand and bounds the scenario loop over
        /// TFsToEliminatebySce.
        /// </summary>
        public static int S;
        public static int L;

        //Parameters
        public static int[,,] Jik;
        public static int[,] Ms;
        /// <summary>
        /// OpenAdditionalTFofSize sets Im[i, m] to 1 when TF i is strictly closer than
        /// ImDistanceLimit to MList point m, and to 0 otherwise; FindSortedTFs keeps only TFs with
        /// a 1.
        /// </summary>
        public static int[,] Im;
        public static int[,,] Csmi;
        public static double[,,] dsml;
        public static double[,] rkl;
        public static double[] KPt;
        /// <summary>
        /// KTi[i] receives TF i's numcapacity when that TF is added.
        /// </summary>
        public static double[] KTi;

        //PF params
        public static double[] ul;
        public static double[] hl;
        /// <summary>
        /// Holds one row per PF; a PF added later gets the first PF's row scaled by the ratio of
        /// their location multipliers.
        /// </summary>
        public static double[,] cjt;

        //TF params
        public static double[,] deltaim;

        public static double bigM;

        //Aggregated Params
        public static double[,,] dAggr_sml;


        //LPGMI Params
        public static int nCities;
        public static int[] nRowCity;
        public static int[] nColCity;
        public static int[] clearenceCity;
        public static int nRowFinal;
        public static int nColFinal;

        //Agents and Costumers Information
        //Create your Agents and Customers (pt = patient stands for customers)
        public static int pointResolution;
        public static double lenghtOfCell;
        public static int seed;




        //MList params
        public static double ImDistanceLimit; //6 miles == 10 mins
        /// <summary>
        /// The Jik flag for entry k is set only when a distance is strictly below that entry.
        /// </summary>
        public static double[] JikDistanceLimits; //two react in 6/20 mins

        //Intensity levels for EQ's
        public static int intensityNumLevels;
        public static double EQIntensityLower;
        public static double EQIntensityUpper;
        public static double[] ItemsReqdPerPerson;

        //Params for randomly generated demand points and TF points on map
        public static double pPFCell;
        /// <summary>
        /// In a PF cell one uniform draw gives PF below this value, home below this value plus a
        /// per-point pHome drawn between the two bounds below, and empty otherwise.
        /// </summary>
        public static double pPFCellPFpt;
        public static double pPFCellHomeptLower;
        public static double pPFCellHomeptUpper;
        //Params for number of customers randomly generated on map
        public static double PFCapTightness;
        public static double PFCostScalingFactor;
        public static double[] PFSizeMultipliers;
        public static double[] PFFixedCostMultipliers;
        public static double PFFixedCostLocEffect;
        /// <summary>
        /// Random.Next excludes its upper bound, so home sizes run from Lower to Upper minus one; a
        /// Lower above Upper makes the draw throw.
        /// </summary>
        public static int nPerPFCellHomeLower;
        public static int nPerPFCellHomeUpper;
        //CellHighTFtype
        public static double pTFHighCell;
        public static double pTFHighCellTFpt;
        public static double pTFHighCellHomept;
        //Params for number of customers randomly generated on map
        public static int nPerTFHighCellHomeLower;
        public static int nPerTFHighCellHomeUpper;

        //CellLowTFtype
        public static double pTFCell;
        public static double pTFCellTFpt;
        public static double pTFCellHomept;
        //Params for number of customers randomly generated on map
        public static int nPerTFCellHomeLower;
        public static int nPerTFCellHomeUpper;
        
        /// <summary>
        /// Each TF draw picks an entry uniformly; an empty array makes the index throw.
        /// </summary>
        public static int[] TFSizeOptions;
        public static double pEmptyCellPFpt;

        //Logic
        //Free
        public static bool isInitMapGenerated;
        public static bool isOutMapGenerated;

        /// <summary>
        /// Every random draw in Point comes from this one instance, so the outcome depends on the
        /// order in which points are created and forced.
        /// </summary>
        public static Random rand;
        public static bool isPreprocess1;
        public static bool isPreprocess2;
        public static bool isPreprocess3;
        public static bool isLPRelax;
        public static int timeLimit;
        public static double optimalityGap;


        public static bool isValidIneq1;
        public static bool isPriorityZYX;
        public static bool isPriorityYZX;
        public static bool isCGLMClosestAssignment;

        public static List<Cell> cellList;
        public static List<Point> TFList;
        public static List<Point> PFList;
        public static List<Point> MList;
        /// <summary>
        /// Indexed by scenario; FindDemandPtsThatIamClosestTo walks only the list of the scenario
        /// it is given.
        /// </summary>
        public static List<Point>[] MsLists;
        public static List<double[]> EQ_Sce_Col_Row_Intensity;
        public static List<Point> AddedTFs;
        public static List<Point> AddedPFs;
        public static List<Point> AddedTFInfos;
        public static List<Point> AddedPFInfos;
        /// <summary>
        /// Holds TF ids for each scenario; FindSortedTFs drops a TF found in all S lists.
        /// </summary>
        public static List<int>[] TFsToEliminatebySce;
        public static List<int> EliminatedMList;

        public static double duration;
        public static string modelStatus;
        public static double UB;
        public static double LB;
        public static int[] InfeasGsmCounter;
        public static double[,] modelOutZjt;
        public static double[,] modelOutYsi;
        public static double[,] modelOutGsm;
        public static double[,] modelOutIjl;
        public static double[,,] modelOutXsim;
        public static double[,,,] modelOutFsjil;

        }
    public enum PointType { home, TF, PF, empty }
}
