/*
 * Generates one random problem instance and writes it to G's fields. Generate places cities of
 * given sizes at random and pushes them apart until a pass finds no touching pair. It shifts them
 * so the smallest coordinates become 1 and builds a row-major cell grid in which only city cells
 * get random types. The helpers then number the points and fill the distance, capacity, cost,
 * coverage and per-scenario demand arrays. Each array is sized from counts set earlier, so the
 * call order inside Generate matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace CLFDIP
{
    public class DataGenerator
    {
        public DataGenerator()
        {

        }


        public void Generate()
        {
            // Every list is replaced, so a second call starts from nothing rather than adding to
            // earlier results.
            G.cellList = new List<Cell>();
            G.PFList = new List<Point>();
            G.TFList = new List<Point>();
            G.MList = new List<Point>();

            // One list per scenario, filled by GetMs.
            G.MsLists = new List<Point>[G.S];
            for(int s = 0; s < G.S; ++s)
            {
                G.MsLists[s] = new List<Point>();
            }

            //Generate City Location
            int nCities = G.nCities;
            List<City> cityList = new List<City>();

            int[] CityClearences = new int[nCities];
            for (int j = 0; j < nCities; j++)
            {
                CityClearences[j] = G.clearenceCity[j]; // Min distance between 2 cities
            }

            int[] CityHeights = new int[nCities];
            for (int j = 0; j < nCities; j++)
            {
                CityHeights[j] = G.nRowCity[j];
            }

            int[] CityWidths = new int[nCities];
            for (int j = 0; j < nCities; j++)
            {
                CityWidths[j] = G.nColCity[j];
            }


            // Corners are drawn from 0 to nCities squared minus one; with 3 cities both
            // coordinates fall in 0 to 8, and any overlaps are resolved below.
            int cornerRange = nCities * nCities;

            for (int i = 0; i < nCities; ++i)
            {
                int xCoordOfCity = G.rand.Next(cornerRange);
                int yCoordOfCity = G.rand.Next(cornerRange);
                cityList.Add(new City(CityHeights[i], CityWidths[i], CityClearences[i], xCoordOfCity, yCoordOfCity));
            }

            List<City> sortedListByXCoord = new List<City>();
            List<City> sortedListByYCoord = new List<City>();

            // Insertion sort into both lists: a city goes before the first city with a strictly
            // larger coordinate, so cities with equal coordinates keep their cityList order.
            foreach (City c in cityList)
            {
                if(sortedListByXCoord.Count == 0)
                {
                    sortedListByXCoord.Add(c);
                }
                else
                {
                    int index = 0;
                    foreach(City t in sortedListByXCoord)
                    {
                        if(c.xCoord < t.xCoord)
                        {
                            break;
                        }
                        index++;
                    }
                    sortedListByXCoord.Insert(index, c);
                }
                if(sortedListByYCoord.Count == 0)
                {
                    sortedListByYCoord.Add(c);
                }
                else
                {
                    int index = 0;
                    foreach(City t in sortedListByYCoord)
                    {
                        if(c.yCoord < t.yCoord)
                        {
                            break;
                        }
                        index++;
                    }
                    sortedListByYCoord.Insert(index, c);
                }
            }

            // Fix overlapping/touching cities
            bool GoAgain = true;
            // Each pass scans pairs in x order. After the first city whose pairs needed a move,
            // both lists are rebuilt and the scan starts over, so the loop ends only after a full
            // pass in which no pair touches.
            while (GoAgain)
            {
                GoAgain = false;
                for (int i = 0; i < sortedListByXCoord.Count; ++i)
                {
                    City ct = sortedListByXCoord[i];
                    bool NeedToTraverse = false;
                    for (int j = i + 1; j < sortedListByXCoord.Count; ++j)
                    {
                        City ct2 = sortedListByXCoord[j];
                        // The pair is kept apart by the larger of their two clearances.
                        int clearence = Math.Max(ct.clearence, ct2.clearence);
                        int longestDistanceOverlapX = 0;
                        int longestDistanceOverlapY = 0;
                        City cityWithGreaterYCoord = null;
                        bool touching = false;
                        if (ct.xCoord + ct.nCol - 1 + clearence >= ct2.xCoord) // they touch in the xdirection
                        {
                            // Because ct2 comes later in x order, only ct's right edge is tested
                            // against ct2's left edge. Example: ct at x 2 with nCol 3 and
                            // clearance 1, ct2 at x 4: 2 + 3 - 1 + 1 = 5 >= 4, so the x overlap is
                            // 5 - 4 + 1 = 2 columns.
                            longestDistanceOverlapX = ct.xCoord + ct.nCol - 1 + clearence - ct2.xCoord + 1;
                            // The y test checks the upper city's padded bottom edge against the
                            // lower city's top; a pair that overlaps in x but not in y is left
                            // where it is.
                            if (ct.yCoord < ct2.yCoord)
                            {
                                if (ct.yCoord + ct.nRow - 1 + clearence >= ct2.yCoord) //THen they also touch in the ydirection
                                {
                                    longestDistanceOverlapY = ct.yCoord + ct.nRow - 1 + clearence - ct2.yCoord + 1;
                                    touching = true;
                                    cityWithGreaterYCoord = ct2;
                                    NeedToTraverse = true;
                                }
                            }
                            else
                            {
                                if (ct2.yCoord + ct2.nRow - 1 + clearence >= ct.yCoord) //THen they also touch in the ydirection
                                {
                                    longestDistanceOverlapY = ct2.yCoord + ct2.nRow - 1 + clearence - ct.yCoord + 1;
                                    touching = true;
                                    cityWithGreaterYCoord = ct;
                                    NeedToTraverse = true;
                                }
                            }
                        }

                        if (touching)
                        {
                            // The pair is separated along the axis that needs the smaller shift,
                            // and on a tie the lower city moves down. Coordinates only ever grow
                            // here, so no city moves left or up.
                            if (longestDistanceOverlapX < longestDistanceOverlapY)
                            {
                                ct2.xCoord += longestDistanceOverlapX;

                            }
                            else
                            {
                                cityWithGreaterYCoord.yCoord += longestDistanceOverlapY;
                            }
                        }

                    }
                    // The moves may have broken the x order the scan relies on, so both lists are
                    // rebuilt from cityList and the for loop is abandoned to restart from the
                    // first city.
                    if (NeedToTraverse)
                    {
                        sortedListByXCoord.Clear();
                        sortedListByYCoord.Clear();
                        foreach (City c in cityList)
                        {
                            if (sortedListByXCoord.Count == 0)
                            {
                                sortedListByXCoord.Add(c);
                            }
                            else
                            {
                                int index = 0;
                                foreach (City t in sortedListByXCoord)
                                {
                                    if (c.xCoord < t.xCoord)
                                    {
                                        break;
                                    }
                                    index++;
                                }
                                sortedListByXCoord.Insert(index, c);
                            }
                            if (sortedListByYCoord.Count == 0)
                            {
                                sortedListByYCoord.Add(c);
                            }
                            else
                            {
                                int index = 0;
                                foreach (City t in sortedListByYCoord)
                                {
                                    if (c.yCoord < t.yCoord)
                                    {
                                        break;
                                    }
                                    index++;
                                }
                                sortedListByYCoord.Insert(index, c);
                            }
                        }
                        GoAgain = true;
                        break;
                    }
                }
            }

            //Adjust Locations, so we dont get negative values.
            {
                int cityZeroX, cityZeroY;
                // Subtracting the minimum minus 1 puts the leftmost city at x 1 and the topmost at
                // y 1, so row 0 and column 0 hold no city cells. A single city stays at 0, 0,
                // since Next(1) returns 0.
                if (nCities > 1)
                {
                    cityZeroX = sortedListByXCoord[0].xCoord - 1;
                    cityZeroY = sortedListByYCoord[0].yCoord - 1;
                    foreach (City c in cityList)
                    {
                        c.xCoord -= cityZeroX;
                        c.yCoord -= cityZeroY;
                    }
                }
            }

            //Calculate how far over right each city is and how far down each city is
            int maxOverRight = -1;
            int maxDownSide = -1;
            // The grid reaches exactly the farthest right and bottom city edges; a city at x 5
            // with nCol 4 needs columns 0 to 8, so the width is 9.
            foreach(City c in cityList)
            {
                if(c.xCoord + c.nCol > maxOverRight)
                {
                    maxOverRight = c.xCoord + c.nCol;
                }
                if(c.yCoord + c.nRow> maxDownSide)
                {
                    maxDownSide = c.yCoord + c.nRow;
                }
            }

            // Make Array that is 1 if this row or col is occupied by city
            int[,] cityLocations = new int[maxDownSide, maxOverRight];
            foreach(City c in cityList)
            {
                for(int i = c.xCoord; i < c.xCoord + c.nCol; ++i)
                {
                    for(int j = c.yCoord; j < c.yCoord + c.nRow; ++j)
                    {
                        // The array is indexed [row, column], so y comes first.
                        cityLocations[j, i] = 1;
                    }
                }
            }

            G.nRowFinal = maxDownSide;
            G.nColFinal = maxOverRight;
            
            //Calculate Cell and Point Locations
            for (int row = 0; row < G.nRowFinal; ++row)
            {
                for (int col = 0; col < G.nColFinal; ++col)
                {
                    // Cells are added row by row, so the cell at (row, col) sits at index row *
                    // nColFinal + col, and only cells under a city can get a non-empty type.
                    G.cellList.Add(new Cell(row, col, cityLocations[row, col]));
                }
            }

            // Find pixel size
            int maxPxColSize = 1200 / (G.nColFinal * G.pointResolution);
            int maxPxRowSize = 800 / (G.nRowFinal * G.pointResolution);

            // Integer division gives the largest whole pixel size that fits the point grid in 1200
            // by 800. Example: 20 columns and 15 rows at resolution 3 give 1200 / 60 = 20 and 800
            // / 45 = 17, so 17 is used.
            if (maxPxColSize < maxPxRowSize)
                G.pxSize = maxPxColSize;
            else
                G.pxSize = maxPxRowSize;


            //Generate EverythingElse.
            GetIJM();
            G.deltaim = new double[G.I, G.M];
            G.Im =  new int[G.I, G.M];

            GetDeltaimANDIm();
            G.KPt = new double[G.T];
            G.cjt = new double[G.J, G.T];
            GetKPtandcjt();

            G.KTi = new double[G.I];
            GetKTi();
            G.Jik = new int[G.J, G.I, G.K];
            GetJik();
            G.dsml = new double[G.S, G.M, G.L];
            G.Ms = new int[G.M, G.S];
            G.EQ_Sce_Col_Row_Intensity = new List<double[]>();
            // For all of these Points, we need to generate demand.
            for (int s = 0; s < G.S; ++s)
            {
                // pick random location.
                int eqRow = G.rand.Next(0, G.nRowFinal);
                int eqCol = G.rand.Next(0, G.nColFinal);
                // The epicentre cell and the intensity are drawn uniformly, the intensity in
                // [EQIntensityLower, EQIntensityUpper).
                double eqIntensity = G.rand.NextDouble() * (G.EQIntensityUpper - G.EQIntensityLower) + G.EQIntensityLower;
                // Stored as column, row, intensity, which is not the row-then-column order of the
                // calls below.
                G.EQ_Sce_Col_Row_Intensity.Add(new double[3] { eqCol, eqRow, eqIntensity });
                Getdsml(s, eqRow, eqCol, eqIntensity);

                // GetMs reads the baseDemand values that Getdsml just set for this scenario, so it
                // must run second.
                GetMs(s, eqRow, eqCol);
            }

            G.Csmi = new int[G.S, G.M, G.I];
            GetCs();

            // Runs last because it sums cjt, and dsml over the MsLists filled above.
            CalculateBigM();


        }


        /// <summary>
        /// Numbers TF, PF and home points separately from 0 in cell then point order, so an id
        /// indexes only within its own type's list and arrays.
        /// </summary>
        private void GetIJM()
        {
            int Icount = 0;
            int Jcount = 0;
            int Mcount = 0;

            foreach(Cell c in G.cellList)
            {
                foreach(Point p in c.points)
                {
                    if(p.type == PointType.TF)
                    {
                        p.id = Icount;
                        Icount++;
                        G.TFList.Add(p);
                    }
                    else if(p.type == PointType.PF)
                    {
                        p.id = Jcount;
                        Jcount++;
                        G.PFList.Add(p);
                    }
                    else if(p.type == PointType.home)
                    {
                        p.id = Mcount;
                        Mcount++;
                        G.MList.Add(p);
                    }
                }
            }
            G.I = Icount;
            G.J = Jcount;
            G.M = Mcount;
        }

        /// <summary>
        /// Fills the TF-by-home distance matrix and a 0/1 reach matrix. A home is in reach only
        /// when its distance is strictly below ImDistanceLimit, so a distance equal to the limit
        /// gives 0.
        /// </summary>
        private void GetDeltaimANDIm()
        {
            double distance;
            foreach(Point pm in G.MList)
            {
                foreach(Point pi in G.TFList)
                {
                    distance = GetDistance(pm, pi);
                    G.deltaim[pi.id, pm.id] = distance;
                    if(distance < G.ImDistanceLimit)
                    {
                        G.Im[pi.id, pm.id] = 1;
                    }
                    else
                    {
                        G.Im[pi.id, pm.id] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// For each scenario, sets Csmi[s, m, i] to 1 for each home that TF point i reports from
        /// FindDemandPtsThatIamClosestTo(s) and that Im marks as in reach. Other entries keep the 0
        /// of a new array, so Im must be filled and Csmi newly allocated first.
        /// </summary>
        public static void GetCs()
        {
            List<Point> ptInCandidatesList;
            for (int s = 0; s < G.S; ++s)
            {
                foreach(Point i in G.TFList)
                {
                    ptInCandidatesList = i.FindDemandPtsThatIamClosestTo(s);
                    foreach(Point m in ptInCandidatesList)
                    {
                        if (G.Im[i.id, m.id] == 1)
                        {
                            G.Csmi[s, m.id, i.id] = 1;
                        }
                    }
                }
            }            
        }

        private double GetDistance(Point p1, Point p2)
        {
            double xDiff = Math.Abs(p1.xCoord - p2.xCoord);
            double yDiff = Math.Abs(p1.yCoord - p2.yCoord);
            // Euclidean distance in point steps, turned into cells by dividing by pointResolution
            // and then scaled by lenghtOfCell; points 3 and 4 steps apart at resolution 5 are 5
            // steps, one cell, apart.
            double distance = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
            return (distance / G.pointResolution) * G.lenghtOfCell;
        }

        /// <summary>
        /// Derives capacities and fixed costs from an estimated population, not from the generated
        /// homes. The estimate is expected people per cell type, weighted by the cell-type
        /// probabilities and multiplied by the grid size, and half of those people are taken to
        /// need supplies.
        /// </summary>
        private void GetKPtandcjt()
        {
            //CapofPF =  ( avg PF Cell Home pt * total pt * avg pt occ per PF + avg Tf cell home * pt * TFperson + avg TF high cell home * pt * TFperson ) * people.
            double averageNumberOfPeopleInPFCellHasPF = ((G.nPerPFCellHomeLower + G.nPerPFCellHomeUpper) / 2) * ((G.pPFCellHomeptLower + G.pPFCellHomeptUpper) / 2.0) * (G.pointResolution * G.pointResolution);
            double averageNumberOfPeopleInTFCellHasEnoughTF = ((G.nPerTFCellHomeLower + G.nPerTFCellHomeUpper) / 2) * (G.pTFCellHomept * G.pointResolution * G.pointResolution);
            double averageNumberOfPeopleInTFHighCellHasEnoughTF = ((G.nPerTFHighCellHomeLower + G.nPerTFHighCellHomeUpper) / 2) * (G.pTFHighCellHomept * G.pointResolution * G.pointResolution);
            double totalPopulation = (averageNumberOfPeopleInPFCellHasPF * G.pPFCell + averageNumberOfPeopleInTFCellHasEnoughTF * G.pTFCell + averageNumberOfPeopleInTFHighCellHasEnoughTF * G.pTFHighCell) * (G.nRowFinal * G.nColFinal);
            double needsPop = totalPopulation * 0.5;
            double unitsRequired = 0.0;
            for (int l = 0; l < G.L; ++l)
            {
                unitsRequired += G.ul[l] * G.ItemsReqdPerPerson[l];
            }

            double CapBase = needsPop * unitsRequired;
            // Total units are shared evenly over the PF points and scaled by PFCapTightness. Each
            // size option then applies its own multiplier, so AvgCapPer 500 with PFSizeMultipliers
            // 1 and 2 gives 500 and 1000.
            double AvgCapPer = CapBase / G.PFList.Count;
            AvgCapPer *= G.PFCapTightness;
            for (int t = 0; t < G.T; ++t)
            {
                G.KPt[t] = AvgCapPer * G.PFSizeMultipliers[t];
            }


            // CostofPF = base on capacity, then subtract locational benefits
            double exposedPFCapacity = 0.0;
            for (int l = 0; l < G.L; ++l)
            {
                exposedPFCapacity += G.hl[l] * G.ItemsReqdPerPerson[l];
            }

            double Costbase = needsPop * exposedPFCapacity;
            double AvgCostper = Costbase / G.PFList.Count;
            AvgCostper *= G.PFCostScalingFactor;
            foreach (Point p in G.PFList)
            {
                double locEffect = GetLocEffect(p);
                for (int t = 0; t < G.T; ++t)
                {
                    // The cast truncates each cost to a whole number; AvgCostper 1000, multiplier
                    // 1.5 and locEffect 0.933 give 1399.5, stored as 1399.
                    G.cjt[p.id, t] = (int)(AvgCostper * G.PFFixedCostMultipliers[t] * locEffect);
                }
            }
        }

        /// <summary>
        /// Scales cost by the share of homes in the facility's cell: homeDensity is mapped onto the
        /// home-point range so the lower bound gives 1 - effect and the upper bound gives 1 + effect;
        /// values outside that range go past these limits.
        /// </summary>
        private double GetLocEffect(Point j)
        {
            double numHomes = 0.0;
            foreach (Point p in j.cell.points)
            {
                if (p.type == PointType.home)
                {
                    numHomes++;
                }
            }

            // A cell with no homes gets the lowest factor, as if at the lower bound.
            if (numHomes == 0.0)
            {
                return 1.0 - G.PFFixedCostLocEffect;
            }
            else 
            {
                // Example: resolution 4 gives 16 points, and 8 homes give 0.5. With bounds 0.25
                // and 0.75 that maps to 0.5, and with PFFixedCostLocEffect 0.2 the result is 0.5 *
                // 0.4 + 0.8 = 1.0.
                double homeDensity = numHomes / (G.pointResolution * G.pointResolution);
                homeDensity = (homeDensity - G.pPFCellHomeptLower) / (G.pPFCellHomeptUpper - G.pPFCellHomeptLower);
                return homeDensity * G.PFFixedCostLocEffect * 2.0 + (1.0 - G.PFFixedCostLocEffect);
            }    
        }

        /// <summary>
        /// Copies each TF point's numcapacity into KTi at its TF id.
        /// </summary>
        private void GetKTi()
        {
            foreach(Point i in G.TFList)
            {
                G.KTi[i.id] = i.numcapacity;
            }
        }

        /// <summary>
        /// Sets Jik[j, i, k] to 1 for each distance band k whose limit exceeds the PF to TF
        /// distance, so one pair can be marked in several bands. Unmarked entries stay 0 from the
        /// new array.
        /// </summary>
        private void GetJik()
        {
            double distance;
            foreach (Point j in G.PFList)
            {
                foreach(Point i in G.TFList)
                {
                    distance = GetDistance(i, j);
                    for(int k = 0; k < G.K; ++k)
                    {
                        if(distance < G.JikDistanceLimits[k])
                        {
                            G.Jik[j.id, i.id, k] = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each home an all-or-nothing demand in scenario s from its Manhattan cell distance
        /// to the epicentre, then converts that demand into per-item amounts.
        /// </summary>
        private void Getdsml(int s, int eqRow, int eqCol, double eqIntensity)
        {
            int distance;
            double chance;
            foreach (Point m in G.MList)
            {
                distance = Math.Abs(m.cell.rowNo - eqRow) + Math.Abs(m.cell.colNo - eqCol);
                if (distance < G.intensityNumLevels)
                {
                    // The chance falls linearly with distance and is scaled by intensity; with 4
                    // levels, distance 1 and intensity 0.8 it is (1 - 0.25) * 0.8 = 0.6, while
                    // distance 4 or more gives no demand.
                    chance = (1.0 - distance * (1.0 / G.intensityNumLevels)) * eqIntensity;
                    if (G.rand.NextDouble() < chance)
                    {
                        m.baseDemand[s] = m.numcapacity;
                    }
                    else
                    {
                        m.baseDemand[s] = 0;
                    }
                        
                }
                else
                {
                    m.baseDemand[s] = 0;
                }

                for (int l = 0; l < G.L; ++l)
                {
                    // Item demand is people times ItemsReqdPerPerson, truncated to an integer by
                    // the cast.
                    G.dsml[s, m.id, l] = (int)(m.baseDemand[s] * G.ItemsReqdPerPerson[l]);
                }
            }
        }



        /// <summary>
        /// Marks the homes of scenario s that are inside the affected distance and received demand.
        /// It records them both in the Ms matrix and in MsLists[s], which CalculateBigM iterates.
        /// </summary>
        private void GetMs(int s, int eqRow, int eqCol)
        {
            int distance;
            foreach(Point m in G.MList)
            {
                distance = Math.Abs(m.cell.rowNo - eqRow) + Math.Abs(m.cell.colNo - eqCol);
                if(distance < G.intensityNumLevels && m.baseDemand[s] > 0)
                {
                    G.Ms[m.id, s] = 1;
                    G.MsLists[s].Add(m);
                }
            }
        }

        /// <summary>
        /// Builds bigM from three parts: the sum of each PF point's cost at the last size option,
        /// the hl-weighted item demand of all affected homes in all scenarios, and 1.
        /// </summary>
        private void CalculateBigM()
        {
            double M = 0.0;
            for(int j = 0; j < G.J; ++j)
            {
                M += G.cjt[j, G.T-1];
            }
            for (int l = 0; l < G.L; ++l)
            {

                for (int s = 0; s < G.S; ++s)
                {
                    foreach(Point m in G.MsLists[s])
                    {
                        M += G.hl[l] * G.dsml[s, m.id, l];
                    }
                }
            }
            G.bigM = M + 1.0;
        }

    }

}
