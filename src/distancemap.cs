/*
 * Turns an edge map (nonzero = edge) into approximate distances to the nearest edge, where a
 * straight step costs 2 and a diagonal 3. CalcDistMap stores its inputs in fields and runs
 * CalcDistances_square, which sweeps rows top to bottom, then bottom to top, carrying distances
 * between rows in Horz and keeping the smaller value per pixel. A map with no edge stays at 10000
 * throughout.
 */
using System;        

namespace BigPrint
{
  class DistanceMap
  {
    private UInt16[,] Dist_square;
    private UInt16[,] Edge;
    private int MapWidth;
    private int MapHeight;

    // Useful SOftware Tools for Real World Problems: Improvisation in the
    // Presence of a-Priori and a-Posteriori Information Knowledge.
    // http://www.wseas.us/e-library/conferences/2009/merida/USTS/USTS35.pdf
    void CalcDistances_square()
    {
      Dist_square = new UInt16[MapHeight, MapWidth];

      for (int y = 0; y < MapHeight; y++)
      {
        for (int x = 0; x < MapWidth; x++)
        {
          Dist_square[y, x] = 10000;
        }
      }

      Int32[] Horz = new Int32[MapWidth];

      for (int i = 1; i >= -1; i -= 2)
      {
        int line, stop;
        if (i == 1)
        {
          line = 0;
          stop = MapHeight - 1;
        }
        else
        {
          line = MapHeight - 1;
          stop = 0;
        }
        for (int x = 0; x < MapWidth; x++)
        {
          Horz[x] = 10000;
        }
        for (;;)
        {
          Int32 temp1, temp2, temp;
          temp = 10000;


          // The forward and backward sweeps give each pixel twice its horizontal distance to the
          // nearest edge in this row, unless the carried value is smaller.
          for (int x = 0; x < MapWidth; x++)
          {
            if (Edge[line, x] != 0) temp = 0;
            if (Horz[x] > temp) Horz[x] = temp;
            temp = temp + 2;
          }
          temp = 10000;
          for (int x = MapWidth - 1; x >= 0; x--)
          {
            if (Edge[line, x] != 0) temp = 0;
            if (Horz[x] > temp) Horz[x] = temp;
            temp = temp + 2;
          }

          for (int x = 0; x < MapWidth; x++)
          {
            if (Dist_square[line, x] > Horz[x]) Dist_square[line, x] = (UInt16)Horz[x];
          }
          // Prepares Horz for the next row: each entry takes the minimum of itself and its
          // neighbours' old values plus 1, then adds 2. e.g. an edge at column 0 gives the next
          // row 2 at column 0 and 3 at column 1.
          temp1 = 10000;
          int x1;
          for (x1 = 0; x1 < MapWidth - 1; x1++)
          {
            temp2 = Horz[x1];
            if (temp2 > (temp1 + 1)) temp2 = temp1 + 1;
            if (temp2 > (Horz[x1 + 1] + 1)) temp2 = Horz[x1 + 1] + 1;
            temp1 = Horz[x1];
            Horz[x1] = temp2 + 2;
          }

          temp = Horz[x1];
          if (temp1 + 1 < temp) temp = temp1 + 1;
          Horz[x1] = temp + 2;
          if (line == stop)
            break;
          line += i;
        }
      }

    }


    public UInt16[,] CalcDistMap(UInt16[,] EdgeMap, int Width, int Height)
    {
      Edge = EdgeMap;
      MapWidth = Width;
      MapHeight = Height;

      CalcDistances_square();

      return Dist_square;
    }




  }
}
