/*
 * Holds one city's size in rows and columns, its clearance and its grid corner; the generator
 * later moves xCoord and yCoord.
 */
using System.Windows.Forms;

namespace CLFDIP
{
    public class City
    {
        public int nRow, nCol;
        public int clearence;
        public int xCoord, yCoord;
        public City(int nRowIn, int nColIn, int clearenceIn, int xCoordOfCityIn, int yCoordOfCityIn)
        {
            nRow = nRowIn;
            nCol = nColIn;
            clearence = clearenceIn;
            xCoord = xCoordOfCityIn;
            yCoord = yCoordOfCityIn;
        }
    }
}
