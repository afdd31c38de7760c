/*
 * A TableLayoutPanel whose OnPaintBackground override is left empty and never calls the base, so
 * no background gets painted.
 */
using System;
using System.Windows.Forms;

namespace BigPrint
{
public partial class DisplayArea : TableLayoutPanel
  {
  public DisplayArea()
    {
    InitializeComponent();
    }

    private void UserControl1_Load(object sender, EventArgs e)
      {
   }

    protected override void OnPaintBackground(PaintEventArgs pevent)
      {

      }
    }
}
