/*
 * Builds one grid cell and its square block of pointResolution by pointResolution points. The
 * cell's type comes from one uniform draw against cumulative probabilities. Each point gets a
 * back-reference to the cell and absolute coordinates, so the point blocks of neighbouring cells
 * tile without gaps. If no point comes out PF or TF, one random point is forced to match the
 * cell's type. The second constructor takes a city flag and makes non-city cells empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CLFDIP
{
    public class Cell
    {
        public int rowNo, colNo;
        public CellType type;

        /// <summary>
        /// Holds pointResolution squared points, added with the x offset i in the outer loop, so
        /// the point at offsets (x, y) sits at index x * pointResolution + y.
        /// </summary>
        public List<Point> points;

        public Cell(int row, int col)
        {
            rowNo = row;
            colNo = col;
            points = new List<Point>();

            // The thresholds are cumulative: with pPFCell 0.2, pTFCell 0.3 and pTFHighCell 0.1, a
            // draw of 0.45 fails the first test but is below 0.5, giving TFCell; a draw of 0.6 or
            // more gives EmptyCell.
            double rand = G.rand.NextDouble();
            if(rand < G.pPFCell)
            {
                type = CellType.PFCell;
            }
            else if(rand < G.pPFCell + G.pTFCell)
            {
                type = CellType.TFCell;
            }
            else if(rand < G.pPFCell + G.pTFCell + G.pTFHighCell)
            {
                type = CellType.TFHighCell;
            }
            else
            {
                type = CellType.EmptyCell;
            }

            bool hasPoint = false;
            for(int i = 0; i < G.pointResolution; ++i)
            {
                for (int j = 0; j < G.pointResolution; ++j)
                {
                    // Coordinates are absolute in point units: with pointResolution 3, the cell at
                    // row 1, column 2 covers x 6 to 8 and y 3 to 5.
                    points.Add(new Point(this, colNo * G.pointResolution + i, rowNo * G.pointResolution + j));
                    if(points[points.Count -1].type == PointType.PF || points[points.Count-1].type == PointType.TF)
                    {
                        hasPoint = true;
                    }
                }
            }

            // An EmptyCell matches none of the branches below, so its points stay as created.
            if(!hasPoint)
            {
                // The two draws pick one point of the block, and the index formula follows the
                // order in which the loops added points.
                int randPositionForPointX = G.rand.Next(0, G.pointResolution);
                int randPositionForPointY = G.rand.Next(0, G.pointResolution);
                if(type == CellType.TFCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForceTF();
                }
                else if(type == CellType.TFHighCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForceTFHigh();
                }
                else if(type == CellType.PFCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForcePF();
                }
            }
        }

        public Cell(int row, int col, int isCity)
        {
            rowNo = row;
            colNo = col;
            points = new List<Point>();

            double rand = G.rand.NextDouble();
            // Only a flag of exactly 1 uses the type draw; any other value gives EmptyCell, but
            // one NextDouble draw is taken per cell either way.
            if(isCity == 1)
            {
                if (rand < G.pPFCell)
                {
                    type = CellType.PFCell;
                }
                else if (rand < G.pPFCell + G.pTFCell)
                {
                    type = CellType.TFCell;
                }
                else if (rand < G.pPFCell + G.pTFCell + G.pTFHighCell)
                {
                    type = CellType.TFHighCell;
                }
                else
                {
                    type = CellType.EmptyCell;
                }
            }
            else
            {
                type = CellType.EmptyCell;
            }

            bool hasPoint = false;
            for (int i = 0; i < G.pointResolution; ++i)
            {
                for (int j = 0; j < G.pointResolution; ++j)
                {
                    points.Add(new Point(this, colNo * G.pointResolution + i, rowNo * G.pointResolution + j));
                    if (points[points.Count - 1].type == PointType.PF || points[points.Count - 1].type == PointType.TF)
                    {
                        hasPoint = true;
                    }
                }
            }

            if (!hasPoint && type != CellType.EmptyCell)
            {
                int randPositionForPointX = G.rand.Next(0, G.pointResolution);
                int randPositionForPointY = G.rand.Next(0, G.pointResolution);
                if (type == CellType.TFCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForceTF();
                }
                else if (type == CellType.TFHighCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForceTFHigh();
                }
                else if (type == CellType.PFCell)
                {
                    points[randPositionForPointX * G.pointResolution + randPositionForPointY].ForcePF();
                }
            }
        }
    }
}
