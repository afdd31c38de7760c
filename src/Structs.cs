/*
 * Plain data records: a monitor size with its unit, page-grid sizes in pixels with page counts,
 * and licensee details. None holds logic.
 */
namespace BigPrint
{
  public struct MonitorSize_t
  {
    public float ValueEntered;
    public UnitType UnitsEntered;
  }


  public struct PageEdgesPx
  {
    public double PixPerPageWidth;
    public double PixPerPageHeight;
    public double PixTotPagesWidth;
    public double PixTotPagesHeight;
    public double CenteringOffsetX;
    public double CenteringOffsetY;
    public int PagesWide;
    public int PagesHigh;
  }


  internal struct LicenseeInfo
  {
    public bool IsFullVersion;
    public bool ShowMessage;
    public string Name;
    public string Email;
    public string TxnParm;
    public string Address;
  }
}
