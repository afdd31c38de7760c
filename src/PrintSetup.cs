/*
 * Tiles the loaded image across a grid of printer pages and provides the dialog that sets up that
 * printout. CalcPagesAcross turns the printable area, the calibration factors and the page overlap
 * into centimetres per page, page counts, an output scale and centering offsets. It keeps these in
 * static fields and hands the pixel grid to the main form. The form's handlers write edits into
 * the static settings, recalculate and refresh the controls, while UpdatingForm mutes their own
 * change events. Preview and print share one PrintDocument: BeginPrint puts a page cursor at the
 * top left of the pages to print, and each PrintPage call draws one tile and advances the cursor
 * row by row. Calibration factors are remembered per printer name and paper size in a short list,
 * most recent first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;
using BigPrint;

namespace BigPrint
{
	public class PrintSetup : System.Windows.Forms.Form
	{
		/// <summary>
		/// The one open dialog, or null. ShowWindow reuses it, FormClosed clears it, and
		/// SetLandscape refreshes its controls only while it is set. The rest of the state is
		/// static so that printing and preview also work with no dialog open.
		/// </summary>
		static PrintSetup Window = null;

		/// <summary>
		/// Printer settings used by every document. InitPrintSettings creates them on first use,
		/// and the printer dialog replaces them.
		/// </summary>
		public static PrinterSettings CurrentPrintSettings;
		/// <summary>
		/// Printer name and paper size that the current calibration factors belong to. A
		/// Paper.Width of zero makes the next CalcPagesAcross reread all of them from the printer.
		/// </summary>
		static myPageSettings_t myPageSettings;
		/// <summary>
		/// Printable area in hundredths of an inch, as returned by PrintableSize.
		/// </summary>
		static SizeF myPageSize;
		/// <summary>
		/// Page grid in image pixels: page step, grid total, centering offset and page counts,
		/// filled by CalcPagesAcross.
		/// </summary>
		static PageEdgesPx PixEdges;

		/// <summary>
		/// Calibrations used before, with entry 0 the current one. CheckScaleCals keeps at most
		/// four entries.
		/// </summary>
		public static myPageSettings_t[] prevPageSettings;

		/// <summary>
		/// Image centimetres that fit in the printable area once the paper length is divided by the
		/// calibration factor.
		/// </summary>
		static double PrintableCmWidth, PrintableCmHeight;
		/// <summary>
		/// Image centimetres that each next page moves on by: printable size minus overlap, held at
		/// 1 or more.
		/// </summary>
		static double HorizCmPerPage, VertCmPerPage;
		/// <summary>
		/// Negative centering offset in centimetres, added to each page's position when drawing so
		/// the image sits in the middle of the page grid.
		/// </summary>
		static double CenteringCmX, CenteringCmY;
		static double CmWidth, CmHeight;
		static int PagesWide, PagesHigh;
		/// <summary>
		/// Hundredths of an inch per image pixel, calibration included; the scale that the image is
		/// drawn at.
		/// </summary>
		static double OutScaleH, OutScaleV;

		/// <summary>
		/// Options kept after the dialog closes. Overlaps are in centimetres.
		/// </summary>
		public struct PrintSettings
		{
			public bool IsLandscape;
			public bool PrintOnOverlap;
			public bool CenterPrintout;
			public bool ShowCalDistance;
			public double HorizOverlap;
			public double VertOverlap;
		}

		public static PrintSettings printsettings;

		/// <summary>
		/// Starts true, so the value-changed events raised while InitializeComponent sets the first
		/// control values are ignored. Every handler returns at once while it is set, and code that
		/// writes to controls sets it around those writes.
		/// </summary>
		bool UpdatingForm = true;
		UnitType SelectedUnitType;
		/// <summary>
		/// Centimetres per displayed unit: control values are multiplied by it to get centimetres,
		/// and centimetres are divided by it for display.
		/// </summary>
		double UUSize;

		// 
		// Printing
		// 
		static PrintContext_t PrintContext;

		/// <summary>
		/// Key under which calibration is remembered, a printer name plus paper size. CalNarrow and
		/// CalWide are scale factors where 1.0 means 100 %; CalNarrow acts across the portrait
		/// width and CalWide along the portrait height.
		/// </summary>
		public struct myPageSettings_t
		{
			public Size Paper;
			public string PrinterName;
			public double CalNarrow;
			public double CalWide;
		}

		/// <summary>
		/// While true, every printed page gets a stamp drawn over the image.
		/// </summary>
		public static bool EvalStamping = true;

		/// <summary>
		/// Page cursor and page range of the running print job; all members count pages, not
		/// pixels.
		/// </summary>
		private struct PrintContext_t
		{
			public int PageAcross;
			public int PageDown;
			public bool PrintSelectedOnly;
			public Rectangle ToPrint; // x,y  width, height
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button PrintConfig;
		private System.Windows.Forms.Button Preview;
		private System.Windows.Forms.Button Print;
		private System.Windows.Forms.NumericUpDown PrinterCalNarrow;
		private System.Windows.Forms.NumericUpDown PrinterCalWide;
		private System.Windows.Forms.Label Scalecal_label;
		private System.Windows.Forms.Label scl_short;
		private System.Windows.Forms.Label scl_long;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown PerPageHoriz;
		private System.Windows.Forms.NumericUpDown PerPageVert;
		private System.Windows.Forms.RadioButton Mm;
		private System.Windows.Forms.RadioButton Inch;
		private System.Windows.Forms.RadioButton Cm;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown PageHorizOverlap;
		private System.Windows.Forms.NumericUpDown PageVertOverlap;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.RadioButton Or_Portrait;
		private System.Windows.Forms.RadioButton Or_Landscape;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox PrintOverlap;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label PagesDown;
		public System.Windows.Forms.Label PagesAcross;
		private System.Windows.Forms.CheckBox Center;
		private System.Windows.Forms.CheckBox ShowCalDist;
		private System.Windows.Forms.CheckBox PrintSelectedOnly;

		public PrintSetup ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// CalcPagesAcross runs before the controls are filled, so the calibration and page
			// sizes they show are current. Every control write below happens with UpdatingForm
			// set, so no handler recalculates partway through.
			UpdatingForm = true;
			SelectedUnitType = Program.UserUnitsCurrent;
			UUSize = Program.UnitSize (SelectedUnitType);
			CalcPagesAcross();

			UpdatingForm = true;
			switch (SelectedUnitType){
			    case UnitType.Cm:
				Cm.Checked = true;
				break;
			    case UnitType.Inch:
				Inch.Checked = true;
				break;
			    case UnitType.Mm:
				Mm.Checked = true;
				break;
			}

			// The spin boxes hold percentages and the factors are fractions. Example: 1.02 shows
			// as 102.
			PrinterCalNarrow.Value = (decimal)(myPageSettings.CalNarrow * 100.0);
			PrinterCalWide.Value = (decimal)(myPageSettings.CalWide * 100.0);

			PrintOverlap.Checked = printsettings.PrintOnOverlap;
			ShowCalDist.Checked = printsettings.ShowCalDistance;
			Center.Checked = printsettings.CenterPrintout;
			// Selection-only printing starts off in each new dialog, whatever the designer set.
			PrintSelectedOnly.Checked = false;

			UpdatePageSizeDialog();
			UpdatePagesAcrossDialog();

			UpdatingForm = false;
		}

		static void InitPrintSettings ()
		{
			// Fresh settings for the default printer, one-sided, in the remembered orientation.
			CurrentPrintSettings = new PrinterSettings();
			CurrentPrintSettings.Duplex = Duplex.Simplex;
			CurrentPrintSettings.DefaultPageSettings.Landscape = printsettings.IsLandscape;
			myPageSettings.Paper.Width = 0; // Forces recalculations after calculated
		}

		/// <summary>
		/// Moves the current printer and paper to the front of prevPageSettings. If that pair was
		/// used before, its calibration comes back and its old entry is removed; if not, both
		/// factors are reset to 1. The list then holds the current entry plus at most three older
		/// ones.
		/// </summary>
		static void CheckScaleCals ()
		{
			if (prevPageSettings != null){
				int p;
				// When no entry matches, p ends equal to Length, which is how the test below tells
				// a miss.
				for (p=0; p < prevPageSettings.Length; p++){
					myPageSettings_t prev;

					prev = prevPageSettings[p];
					Debug.Print ("Prev page {0} {1} x {2}  {3}", p, prev.Paper.Width, prev.Paper.Height, prev.PrinterName);
					if (prevPageSettings[p].PrinterName == myPageSettings.PrinterName &&
						prev.Paper == myPageSettings.Paper){
						break;
					}
				}
				int nnew = prevPageSettings.Length;;
				if (p < prevPageSettings.Length){
					Debug.Print ("found old paper size at index {0}.  Reuse scale {1} {2}", p, prevPageSettings[p].CalNarrow, prevPageSettings[p].CalWide);
					myPageSettings.CalNarrow = prevPageSettings[p].CalNarrow;
					myPageSettings.CalWide = prevPageSettings[p].CalWide;

					// Shuffle down
					Array.Copy (prevPageSettings, p+1, prevPageSettings, p, prevPageSettings.Length-p-1);
					nnew--;
				} else {
					Debug.Print ("None related found.  Reset", p);
					myPageSettings.CalNarrow = myPageSettings.CalWide = 1;
				}

				// Caps the older entries at three. Example: a miss with [A,B,C,D] keeps A, B and C
				// and drops D.
				if (nnew > 3) {
					nnew = 3;
				}

				myPageSettings_t[] newprev = new myPageSettings_t[nnew+1];
				// Older entries shift one place down; slot 0 is filled with the current settings
				// below.
				Array.Copy (prevPageSettings, 0, newprev, 1, nnew);
				prevPageSettings = newprev;

			} else {
				// First use, with no history: the factors are left as they are. CalcPagesAcross
				// then turns zero factors into 1.
				prevPageSettings = new myPageSettings_t[1];
			}
			prevPageSettings[0] = myPageSettings;


		}

		/// <summary>
		/// Recomputes the whole page layout from the printer, the calibration, the overlaps and the
		/// processed image size. It publishes the pixel grid to the main form and refreshes the
		/// page range. It is static and opens the printer settings itself, so it can run before any
		/// dialog exists.
		/// </summary>
		public static void CalcPagesAcross ()
		{
			if (CurrentPrintSettings == null){
				InitPrintSettings ();
			}

			// Only after a printer, paper or orientation change: reads the paper and printable
			// size again and looks up calibration for that pair.
			if (myPageSettings.Paper.Width == 0) {
				myPageSettings.Paper.Width = CurrentPrintSettings.DefaultPageSettings.PaperSize.Width;
				myPageSettings.Paper.Height = CurrentPrintSettings.DefaultPageSettings.PaperSize.Height;
				myPageSettings.PrinterName = CurrentPrintSettings.PrinterName;

				myPageSize = PrintableSize (CurrentPrintSettings);
				CheckScaleCals();
			}

			// Put some limits on
			if (myPageSettings.CalNarrow == 0.0 || myPageSettings.CalWide == 0.0) {
				myPageSettings.CalNarrow = 1.0;
				myPageSettings.CalWide = 1.0;
			}

			double cmPerPix = Loaded.CalCmPerPix;

			// In landscape the paper's narrow direction runs vertically, so the two factors swap
			// axes.
			if (!printsettings.IsLandscape) {
				// Example: a printable width of 800 hundredths is 8 in, or 20.32 cm; with
				// CalNarrow 1.02 this gives about 19.92 cm of image.
				PrintableCmWidth = (myPageSize.Width / 100.0f * 2.54) / myPageSettings.CalNarrow;
				PrintableCmHeight = (myPageSize.Height / 100.0f * 2.54) / myPageSettings.CalWide;
				// Example: at 0.01 cm per pixel, 0.01 × 100 / 2.54 ≈ 0.394 hundredths of an inch
				// per pixel, or about 0.402 with a factor of 1.02.
				OutScaleH = cmPerPix * 100.0 / 2.54 * myPageSettings.CalNarrow;
				OutScaleV = cmPerPix * 100.0 / 2.54 * myPageSettings.CalWide;
			} else {
				PrintableCmWidth = (myPageSize.Width / 100.0f * 2.54) / myPageSettings.CalWide;
				PrintableCmHeight = (myPageSize.Height / 100.0f * 2.54) / myPageSettings.CalNarrow;
				OutScaleH = cmPerPix * 100.0 / 2.54 * myPageSettings.CalWide;
				OutScaleV = cmPerPix * 100.0 / 2.54 * myPageSettings.CalNarrow;
			}

			HorizCmPerPage = PrintableCmWidth - printsettings.HorizOverlap;
			VertCmPerPage = PrintableCmHeight - printsettings.VertOverlap;

			// Keeps each page step at 1 cm or more. The overlap is rewritten to match, so an
			// overlap larger than the page cannot make the step zero or negative.
			if (HorizCmPerPage < 1 || VertCmPerPage < 1) {
				if (HorizCmPerPage < 1) {
					HorizCmPerPage = 1;
					printsettings.HorizOverlap = PrintableCmWidth - HorizCmPerPage;
				}
				if (VertCmPerPage < 1) {
					VertCmPerPage = 1;
					printsettings.VertOverlap = PrintableCmHeight - VertCmPerPage;
				}

			}

			CmWidth = Loaded.Processed.Width * cmPerPix;
			CmHeight = Loaded.Processed.Height * cmPerPix;

			PixEdges.PixPerPageWidth = HorizCmPerPage / cmPerPix;
			PixEdges.PixPerPageHeight = VertCmPerPage / cmPerPix;

			// Example: a 50 cm wide image at 19 cm per page gives (int)2.63 + 1 = 3 pages, so the
			// grid spans 57 cm.
			PagesWide = (int)(CmWidth / HorizCmPerPage) + 1;
			PagesHigh = (int)(CmHeight / VertCmPerPage) + 1;

			// Pixel span of the whole page grid; it is at least the image size, because PagesWide
			// is rounded up.
			PixEdges.PixTotPagesWidth = HorizCmPerPage * PagesWide / cmPerPix;
			PixEdges.PixTotPagesHeight = VertCmPerPage * PagesHigh / cmPerPix;

			// Example, continued: at 0.01 cm per pixel the grid is 5700 px and the image 5000 px,
			// so the offset is 350 px (3.5 cm) on each side.
			if (printsettings.CenterPrintout) {
				PixEdges.CenteringOffsetX = (PixEdges.PixTotPagesWidth - Loaded.Processed.Width) / 2.0;
				PixEdges.CenteringOffsetY = (PixEdges.PixTotPagesHeight - Loaded.Processed.Height) / 2.0;
			} else {
				PixEdges.CenteringOffsetX = PixEdges.CenteringOffsetY = 0;
			}

			// Negated so that adding it to a page's position shifts the image right and down into
			// the middle of the grid.
			CenteringCmX = -PixEdges.CenteringOffsetX * cmPerPix;
			CenteringCmY = -PixEdges.CenteringOffsetY * cmPerPix;

			PixEdges.PagesWide = PagesWide;
			PixEdges.PagesHigh = PagesHigh;
			// The main form receives the grid in image pixels.
			MainForm.NewPageBoundaries_interface (PixEdges);

			UpdatePageCount();
		}

		/// <summary>
		/// VisibleClipBounds of the measurement graphics is the printable area in hundredths of an
		/// inch. Mono has no measurement graphics and an empty PrintableArea: there the whole
		/// paper is taken, turned for landscape.
		/// </summary>
		static SizeF PrintableSize (PrinterSettings settings)
		{
			try {
				return settings.CreateMeasurementGraphics().VisibleClipBounds.Size;
			} catch (NotImplementedException) {
				PaperSize paper = settings.DefaultPageSettings.PaperSize;
				if (settings.DefaultPageSettings.Landscape)
					return new SizeF (paper.Height, paper.Width);
				return new SizeF (paper.Width, paper.Height);
			}
		}

		private static void UpdatePageCount ()
		{
			// Fills PrintContext.ToPrint with the range of pages to print: the pages touched by
			// the selection, or the whole grid. When selection-only is set but the selection is
			// empty, ToPrint stays as it was.
			if (PrintContext.PrintSelectedOnly) {
				RectangleF sel = MainForm.MainFormS.SelectionRectangle();
				if (!sel.IsEmpty){
					// User has created a nonempty selection
					// There is a simple relationship between image
					// pixels, print pages and commands
					sel.X += (float)PixEdges.CenteringOffsetX;
					sel.Y += (float)PixEdges.CenteringOffsetY;
					
					// What is top left page(s) rectangle?
					PrintContext.ToPrint.X = (int)(sel.X / PixEdges.PixPerPageWidth);
					PrintContext.ToPrint.Y = (int)(sel.Y / PixEdges.PixPerPageHeight);
					// And bottom right?
					PrintContext.ToPrint.Width = (int)(sel.Right / PixEdges.PixPerPageWidth) + 1 - PrintContext.ToPrint.X;
					PrintContext.ToPrint.Height = (int)(sel.Bottom / PixEdges.PixPerPageHeight) + 1 - PrintContext.ToPrint.Y;
					
					Debug.Print ("pages rect = {0}", PrintContext.ToPrint);
					return;
				}
			} else {
				// Whole grid, starting at page 0.
				PrintContext.ToPrint.X = PrintContext.ToPrint.Y = 0;
				PrintContext.ToPrint.Width = PagesWide;
				PrintContext.ToPrint.Height = PagesHigh;
			}
		}

		// This is called when there is any change to any parameter
		// Update the internal calculations for # pages across,
		// Pixels covered, Cm covered, image overlap

		public void UpdateCalculations ()
		{
			CalcPagesAcross ();

			// Held true while controls are rewritten, so their ValueChanged handlers do not
			// recalculate in a loop. Each refresh has its own try, so one failing control does not
			// stop the others.
			UpdatingForm = true;
			try {
				UpdatePageSizeDialog ();
			} catch {
				Debug.Print ("Page size error?");
			}

			try {
				UpdatePageVertHorizDialog();
			} catch {
				Debug.Print ("Page v h error?");
			}

			try {
				UpdatePagesAcrossDialog ();
			} catch {
				Debug.Print ("Page across error?");
			}

			UpdatingForm = false;
		}

		private void UpdatePagesAcrossDialog ()
		{
			// Update the number of pages across necessary to print image, and other info
			UpdatePageCount();
			// The counts come from ToPrint, so with selection-only on they show only the selected
			// pages.
			PagesAcross.Text = String.Format ("{0} pages across", PrintContext.ToPrint.Width);
			PagesDown.Text = String.Format ("{0} pages high", PrintContext.ToPrint.Height);
		}

		private void UpdatePageVertHorizDialog ()
		{
			// Update the fields which indicate # units per page
			try {
				PerPageHoriz.Value = (decimal)(HorizCmPerPage / UUSize);
			} catch {
			}
			try {
				PerPageVert.Value = (decimal)(VertCmPerPage / UUSize);
			} catch {
			}
		}

		private void UpdatePageOverlapDialog ()
		{
			// Update the fields which indicate the overlap per page
			try {
				// Overlap is shown as printable size minus page step, which can differ from the
				// stored overlap after the 1 cm clamp in CalcPagesAcross.
				PageHorizOverlap.Value = (decimal)((PrintableCmWidth - HorizCmPerPage) / UUSize);
			} catch {
			}
			try {
				PageVertOverlap.Value = (decimal)((PrintableCmHeight - VertCmPerPage) / UUSize);
			} catch {
			}

			// Red marks zero or negative overlap, where pages leave gaps in the image rather than
			// overlapping.
			PageHorizOverlap.ForeColor = (PageHorizOverlap.Value < 0.001M) ? Color.Red : SystemColors.WindowText;
			PageVertOverlap.ForeColor = (PageVertOverlap.Value < 0.001M) ? Color.Red : SystemColors.WindowText;

			// Printing the overlap band is only offered when some overlap exists in at least one
			// direction.
			if ((double)PageHorizOverlap.Value > 1.0E-3 || (double)PageVertOverlap.Value > 1.0E-3) {
				PrintOverlap.Enabled = true;
			} else {
				PrintOverlap.Enabled = false;
			}
		}

		private void UpdatePageSizeDialog ()
		{
			UpdatePageVertHorizDialog();
			UpdatePageOverlapDialog();

			if (printsettings.IsLandscape){
				Or_Landscape.Checked = true;
			} else {
				Or_Portrait.Checked = true;
			}

			// In landscape the narrow factor acts on height, so the labels swap to match
			// CalcPagesAcross.
			if (printsettings.IsLandscape){
				scl_short.Text = "Height (%):";
				scl_long.Text = "Width (%):";
			} else {
				scl_short.Text = "Width (%):";
				scl_long.Text = "Height (%):";
			}
		}

		/// <summary>
		/// Sets the orientation from outside the dialog; the dialog's controls are refreshed only
		/// if it is open.
		/// </summary>
		public static void SetLandscape (bool IsLandscape)
		{
			if (CurrentPrintSettings == null){
				InitPrintSettings ();
			}

			printsettings.IsLandscape = IsLandscape;
			CurrentPrintSettings.DefaultPageSettings.Landscape = printsettings.IsLandscape;
			myPageSettings.Paper.Width = 0; // Forces recalculations after calculated
			if (Window != null){
				Window.UpdatePageSizeDialog();
			}

			CalcPagesAcross();
		}


		// Opens the window 
		public static void ShowWindow ()
		{
			// A second call brings the open dialog forward instead of opening another.
			if (Window == null) {
				Window = new PrintSetup();
				Window.Show();
			}
			else {
				Window.Focus();
			}
		}

		/// <summary>
		/// Draws one page per call: the whole image is drawn under a clip, shifted so that only the
		/// tile under the cursor shows. It then advances the cursor and sets HasMorePages while
		/// pages remain in ToPrint. All units are the page Graphics' hundredths of an inch.
		/// </summary>
		private static void MyPrintPage (object sender, PrintPageEventArgs pe)
		{
			Graphics g = pe.Graphics; // (Subject to clipping)
			// Mono hands the same Graphics to every page: its state is put back when the page ends.
			GraphicsState pageState = g.Save ();
			// Mono's page Graphics report an empty visible area; the sheet is then PageBounds,
			// already landscape-shaped there because NewDocument turns the paper itself.
			RectangleF sheet = g.VisibleClipBounds;
			if (sheet.IsEmpty)
				sheet = pe.PageBounds;

			// Stays zero when the overlap is printed, so the tile is then placed from the sheet's
			// origin.
			float clipX0, clipY0;

			clipX0 = clipY0 = 0;

			// The high-quality setting is only a default here; the loop below picks the mode from
			// the output scale.
			g.InterpolationMode = InterpolationMode.High;

			// If they want the overlap printed...
			if (printsettings.PrintOnOverlap) {
				// Clip to the whole printable area of the sheet
				g.Clip = new Region (new RectangleF (sheet.Left, sheet.Top,
					sheet.Width, sheet.Height));
			} else {
				// User wants page overlap bands removed from printout
				// 
				// Compute size of the non-overlapping part of the page in printer units
				float cmH, cmV, hclipAvail, vclipAvail, v;
				// The page step converted to printer units, calibration included. Example: 18 cm
				// with factor 1 is 18 / 2.54 × 100 ≈ 708.7 hundredths of an inch.
				if (!printsettings.IsLandscape){
					cmH = (float)(HorizCmPerPage * 100.0 / 2.54 * myPageSettings.CalNarrow);
					cmV = (float)(VertCmPerPage * 100.0 / 2.54 * myPageSettings.CalWide);
				} else {
					cmH = (float)(HorizCmPerPage * 100.0 / 2.54 * myPageSettings.CalWide);
					cmV = (float)(VertCmPerPage * 100.0 / 2.54 * myPageSettings.CalNarrow);
				}
				hclipAvail = sheet.Width;
				vclipAvail = sheet.Height;
				// Some drivers report a portrait-shaped sheet even in landscape; the sizes are
				// swapped so the horizontal step is centred along the long side.
				if (printsettings.IsLandscape &&  hclipAvail < vclipAvail){
					v = hclipAvail;
					hclipAvail = vclipAvail;
					vclipAvail = v;
				}

				// Compute location of printable rectangle to get placed equally distant top, left, right and bottom
				clipX0 = sheet.Left + (hclipAvail - cmH) / 2.0F;
				clipY0 = sheet.Top + (vclipAvail - cmV) / 2.0F;

				// Stretch it to match the horizontal/vert necessary amounts
				float clipX1, clipY1;
				// Example: a 708.7 wide band on an 800 wide sheet starts about 45.6 in from the
				// left edge.
				clipX1 = clipX0 + cmH;
				clipY1 = clipY0 + cmV;

				// Now clip it
				g.Clip = new  Region(new RectangleF (clipX0, clipY0, clipX1 - clipX0, clipY1 - clipY0));
			}		

			pe.HasMorePages = false; // until proven - but we must at least print a page w/o HasMorePages ever set true

			// Keep printing the next page to the right until
			// all the pages across have been done, then go to the next page down
			bool last = false;

			// Runs at most two passes: the first draws the current page and advances the cursor,
			// and the second only checks whether a page is left and then stops.
			for (;;) {
				double cmPerPix = Loaded.CalCmPerPix;

				// What subimage of the image should appear on this page?
				// The whole image is drawn, shifted so that only the part
				// belonging to this page falls inside the clipping region
				float atX, atY;

				// Page offset in image centimetres, turned into pixels and then into printer
				// units. Example: page 2 at 18 cm per page, centering −0.5 cm, 0.01 cm per pixel
				// and scale 0.394: (36 − 0.5) / 0.01 × 0.394 ≈ 1398.7.
				atX = (float) ((PrintContext.PageAcross * HorizCmPerPage + CenteringCmX) / cmPerPix * OutScaleH);
				atY = (float) ((PrintContext.PageDown * VertCmPerPage + CenteringCmY) / cmPerPix * OutScaleV);

				// Shift the origin so that the subimage of the print that will show
				// appears at the top left corner of the print area. 
				// To do this we shift origin of the entire "screen" by -x,-y
				atX -= clipX0;
				atY -= clipY0;

				// If this is our second time up thru this "last" is true and we were done last time at (n - 1)
				if (last) {
					pe.HasMorePages = true;
					// Done.  "last" was the last page.  Next in recognized by pe.HasMorePages
					break;
				}
				// Save these settings so that we can restore them later.
				Matrix matrix = g.Transform.Clone ();
				// Then, actually move the screen
				g.TranslateTransform (-atX, -atY);

				try {
					// At 2 or more hundredths of an inch per image pixel each pixel is enlarged,
					// and nearest neighbour keeps its edges sharp.
					if (OutScaleH >= 2.0) {
						g.InterpolationMode = InterpolationMode.NearestNeighbor;
					} else {
						g.InterpolationMode = InterpolationMode.High;
					}
					Debug.Print ("Print draw page");
					MainForm.DrawDisplay (g, OutScaleH, OutScaleV, false, printsettings.ShowCalDistance, printsettings.ShowCalDistance);
				}
				catch {
					MessageBox.Show ("You may not have enough memory to hold this many pages of preview\n" +
						"however, you can print that many pages without preview\n" +
						"You could also select some pages in the main window and then\n" +
						"check the \"print only pages in selection\" to preview only those pages\n\n" +
						"You wil need to restart BigPrint to recover from this error");
					pe.HasMorePages = false;
					break;
				}

				// Evaluation stamp
				if (EvalStamping) {
					// The stamp box is 70% of the sheet diagonal long and half as tall. The font
					// is 30% of the box height. Example: a 800 x 1050 sheet has a diagonal of
					// about 1320, giving a box of 924 x 462 and a font of about 139.
					// The saved transform is restored first, so the clip is found where it lies on
					// the sheet and the rotation pivots on its centre, not on the shifted image origin.
					g.Transform = matrix;
					// The box is that of the visible clip; Mono reports none, and its clip bounds stand in.
					RectangleF clip = g.VisibleClipBounds.IsEmpty ? g.ClipBounds : g.VisibleClipBounds;
					float buffsize = (float)Math.Sqrt (Math.Pow (clip.Width, 2) + Math.Pow (clip.Height, 2)) * 0.7f;
					Rectangle StampBox = new Rectangle (0, 0, (int)(buffsize), (int)(buffsize) / 2);
					Font StampFont = new Font ("Microsoft Sans Serif", StampBox.Height * .3f,FontStyle.Bold);

					// Make the center of the printed area zero for rotation.
					g.TranslateTransform (clip.X + clip.Width * 0.5f, clip.Y + clip.Height * 0.5f);

					// Rotate along the page diagonal so the stamp runs from corner to corner-ish.
					g.RotateTransform ((float)(180.0 / Math.PI * Math.Atan2 (clip.Height, clip.Width)));

					// Center the stamp at this point and draw it
					g.TranslateTransform (-0.5f * StampBox.Width, -0.5f * StampBox.Height);
					g.FillRectangle (Brushes.LightBlue, StampBox);
					g.DrawRectangle (Pens.Black, StampBox);
					g.DrawString ("Eval\n       copy", StampFont, Brushes.Red, 0, 0);
					StampFont.Dispose ();
				}
				// The clone of the transform was only needed for the stamp; g.Restore at the end
				// puts the page state back in every case.
				matrix.Dispose ();
				// Marks that a page was drawn, so the next pass ends the call instead of drawing
				// again.
				last = true;

				// Moves right along the row; past ToPrint's right edge it wraps to the left column
				// of the next row.
				PrintContext.PageAcross++;
				if (PrintContext.PageAcross >= PrintContext.ToPrint.Right) {
					PrintContext.PageAcross = PrintContext.ToPrint.Left;
					PrintContext.PageDown++;

					// Leaving here with HasMorePages still false tells the document this was the
					// last page.
					if (PrintContext.PageDown >= PrintContext.ToPrint.Bottom) {
						break; // from the paint loop
					}
				}
			}
			// Puts back the clip, transform and interpolation so the next page starts from the
			// same Graphics state.
			g.Restore (pageState);
		}

		/// <summary>
		/// Puts the page cursor at ToPrint's top-left page. It runs as the BeginPrint handler and
		/// is also called directly before printing.
		/// </summary>
		private static void MyBeginPrint (object sender, PrintEventArgs e)
		{
			PrintContext.PageAcross = PrintContext.ToPrint.Left;
			PrintContext.PageDown = PrintContext.ToPrint.Top;
		}

		/// <summary>
		/// Shows the system printer dialog on the current settings. Afterwards it rereads the
		/// paper, which may bring back calibration remembered for that printer and paper, and shows
		/// those factors.
		/// </summary>
		private void PrintConfig_Click (object sender, System.EventArgs e)
		{
			PrintDialog dlg = new PrintDialog ();
			dlg.AllowSomePages = true;
			dlg.AllowPrintToFile = true;
			dlg.PrinterSettings.MaximumPage = 100;
			dlg.PrinterSettings.MinimumPage = 1;
			dlg.PrinterSettings.FromPage = 1;
			dlg.PrinterSettings.ToPage = 1;
			dlg.UseEXDialog = true;
			dlg.PrinterSettings = CurrentPrintSettings;
			Debug.Print ("margins: {0}", PrintableSize (dlg.PrinterSettings));

			Debug.Print ("default margins: left {0} right {1} top {2} bottom {3}", dlg.PrinterSettings.DefaultPageSettings.Margins.Left,
				dlg.PrinterSettings.DefaultPageSettings.Margins.Right,
				dlg.PrinterSettings.DefaultPageSettings.Margins.Top,
				dlg.PrinterSettings.DefaultPageSettings.Margins.Bottom);

			// The result is not checked: the settings object is kept and the layout recalculated
			// whatever the dialog returns.
			dlg.ShowDialog ();
			CurrentPrintSettings = dlg.PrinterSettings;
			myPageSettings.Paper.Width = 0; // Forces recalculations after calculated

			CalcPagesAcross ();

			// The factors may have changed through CheckScaleCals; they are written to the spin
			// boxes without raising PrinterScaleCalChanged.
			UpdatingForm = true;
			PrinterCalNarrow.Value = (decimal)(myPageSettings.CalNarrow) * 100;
			PrinterCalWide.Value = (decimal)(myPageSettings.CalWide) * 100;
			UpdatingForm = false;
		}

		/// <summary>
		/// Wired only to Or_Portrait. Both buttons sit in panel1, so switching either way changes
		/// Portrait's Checked and raises this.
		/// </summary>
		private void Orientation_CheckChanged (object sender, System.EventArgs e)
		{
			if (UpdatingForm)
				return;

			printsettings.IsLandscape = Or_Landscape.Checked;
			CurrentPrintSettings.DefaultPageSettings.Landscape = printsettings.IsLandscape;
			myPageSettings.Paper.Width = 0; // Forces recalculations after calculated
			// Rereads the printable area for the new orientation before the controls are
			// refreshed; UpdateCalculations runs CalcPagesAcross again.
			CalcPagesAcross ();
			UpdateCalculations ();
		}

		/// <summary>
		/// Shows a modal preview of the same document that Print uses, then disposes the document
		/// and the dialog.
		/// </summary>
		static public void PrintPreview () {
			PrintPreviewDialog ppd = new PrintPreviewDialog ();
			ppd.Document = NewDocument ();
			ppd.Width = 640;
			ppd.Height = 500;
			ppd.ShowDialog ();
			ppd.Document.Dispose ();
			ppd.Dispose ();
		}
		private void PrintPreview_Click (object sender, System.EventArgs e)
		{
			PrintPreview ();
		}

		/// <summary>
		/// The document that Print preview and Print share: the current printer, the orientation and
		/// the page handlers. Mono keeps a document's page settings apart from its printer's, so the
		/// orientation is set on the document too. Mono (no PrintableArea) keeps preview pages and
		/// PageBounds portrait-shaped for landscape, and CUPS turns its landscape sheets after the
		/// first: there the paper itself is turned instead.
		/// </summary>
		internal static PrintDocument NewDocument ()
		{
			PrintDocument pd = new PrintDocument ();
			pd.PrinterSettings = CurrentPrintSettings;
			PageSettings page = pd.DefaultPageSettings;
			page.Landscape = printsettings.IsLandscape;
			// Example: a landscape 850 × 1100 paper becomes 1100 × 850 portrait, so the sheet
			// already has the landscape shape.
			if (page.Landscape && page.PrintableArea.IsEmpty) {
				page.PaperSize = new PaperSize (page.PaperSize.PaperName, page.PaperSize.Height, page.PaperSize.Width);
				page.Landscape = false;
			}
			// A new document gets fresh handlers; the page cursor and range stay in the static
			// PrintContext.
			pd.PrintPage += new PrintPageEventHandler (MyPrintPage);
			pd.BeginPrint += new PrintEventHandler (MyBeginPrint);
			return pd;
		}

		/// <summary>
		/// The cursor is reset directly before printing, as well as by BeginPrint.
		/// </summary>
		public static void PrintNow ()
		{
			PrintDocument pdoc = NewDocument ();
			MyBeginPrint (null, null);
			pdoc.Print ();
		}

		private void Print_Click (object sender, System.EventArgs e)
		{
			// The checkbox is read at print time, so the page range uses the current selection
			// state.
			PrintContext.PrintSelectedOnly = PrintSelectedOnly.Checked;
			MyBeginPrint (null, null);  // Reset the page to start printing at
			PrintNow ();
		}

		/// <summary>
		/// Changes only the display unit. UUSize changes, stored centimetres stay as they are, and
		/// the per-page and overlap fields are rewritten in the new unit.
		/// </summary>
		private void UnitsChanged (object sender, System.EventArgs e)
		{
			if (UpdatingForm)
				return;

			// Switching units raises this for the button that was unchecked and for the one now
			// checked; the checked button decides the unit.
			if (Cm.Checked){
				SelectedUnitType = UnitType.Cm;
			}
			if (Mm.Checked){
				SelectedUnitType = UnitType.Mm;
			}
			if (Inch.Checked){
				SelectedUnitType = UnitType.Inch;
			}
			UUSize = Program.UnitSize (SelectedUnitType);
			// Makes the choice the program-wide unit, which the next dialog opens with.
			Program.UserUnitsCurrent = SelectedUnitType;
			UpdatingForm = true;
			UpdatePageSizeDialog();
			UpdatingForm = false;
		}

		/// <summary>
		/// Takes the edited overlaps in display units, stores them in centimetres and recalculates.
		/// UpdateCalculations clears UpdatingForm when it finishes.
		/// </summary>
		private void Overlap_Changed (object sender, System.EventArgs e)
		{
			if (UpdatingForm)
				return;

			UpdatingForm = true;
			printsettings.HorizOverlap = (double)PageHorizOverlap.Value * UUSize;
			printsettings.VertOverlap = (double)PageVertOverlap.Value * UUSize;

			UpdateCalculations();
		}

		// When one of the several values that specifies the number of units covered per print page
		// is changed.  Update all of the other values and dialog front ends to match
		private void PerPageValueChanged (object sender, System.EventArgs e)
		{
			if (UpdatingForm)
				return;

			UpdatingForm = true;
			// Set overlap based on print width its actual size
			HorizCmPerPage = (double)PerPageHoriz.Value * UUSize;
			VertCmPerPage = (double)PerPageVert.Value * UUSize;
			printsettings.HorizOverlap = PrintableCmWidth - HorizCmPerPage;
			printsettings.VertOverlap = PrintableCmHeight - VertCmPerPage;

			// Update the actual form values;
			UpdatingForm = true;
			PageHorizOverlap.Value = (decimal)(printsettings.HorizOverlap / UUSize);
			PageVertOverlap.Value = (decimal)(printsettings.VertOverlap / UUSize);
			UpdatingForm = false;

			// Recomputes the page step from the new overlap, so it matches what was entered unless
			// the 1 cm clamp applies.
			UpdateCalculations();
		}

		/// <summary>
		/// Shared by the three option checkboxes. All three are read together, so it does not
		/// matter which one changed.
		/// </summary>
		private void Checks_Changed (object sender, EventArgs e)
		{
			if (UpdatingForm)
				return;

			printsettings.PrintOnOverlap = PrintOverlap.Checked;
			printsettings.CenterPrintout = Center.Checked;
			printsettings.ShowCalDistance = ShowCalDist.Checked;
			UpdateCalculations();
		}

		private void PrinterScaleCalChanged (object sender, EventArgs e)
		{
			if (UpdatingForm)
				return;

			// Percent to factor: 102 becomes 1.02.
			myPageSettings.CalNarrow = (double)PrinterCalNarrow.Value / 100;
			myPageSettings.CalWide = (double)PrinterCalWide.Value / 100;
			// Remember it
			prevPageSettings[0] = myPageSettings;

			// CalcPagesAcross applies the new factors, and UpdateCalculations refreshes the
			// controls.
			CalcPagesAcross ();
			UpdateCalculations();
		}

		private void PrintSetup_Activated (object sender, EventArgs e)
		{
			// Selection-only is turned off whenever there is no active selection, for example one
			// removed while another window had focus.
			if (!Loaded.SelectPoints.Active){
				PrintSelectedOnly.Checked = false;
			}
			PrintContext.PrintSelectedOnly = PrintSelectedOnly.Checked;
			UpdatePagesAcrossDialog ();
		}

		private void PrintSetup_FormClosed (object sender, FormClosedEventArgs e)
		{
			// Lets the next ShowWindow open a new dialog, and returns printing outside the dialog
			// to the whole grid.
			Window = null;
			PrintContext.PrintSelectedOnly = false;
		}

		private void PrintSelectedOnly_CheckedChanged (object sender, EventArgs e)
		{
			if (UpdatingForm)
				return;

			// Refuses selection-only without an active selection: a message is shown and the box
			// is unchecked.
			if (!Loaded.SelectPoints.Active && PrintSelectedOnly.Checked){
				MessageBox.Show ("You must select part of the image to use this option\nUse \"Select\" from the Image menu in the main window\nto select part of the image\n");
				PrintSelectedOnly.Checked = false;
			} else {
				UpdatePagesAcrossDialog ();
			}

			// The flag always follows the box, so a refused check leaves selection-only off.
			PrintContext.PrintSelectedOnly = PrintSelectedOnly.Checked;
			UpdatePagesAcrossDialog ();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls. Values set here raise ValueChanged while UpdatingForm is still
		/// true, so the handlers ignore them.
		/// </summary>
		private void InitializeComponent ()
		{
			this.PrintConfig = new System.Windows.Forms.Button();
			this.Preview = new System.Windows.Forms.Button();
			this.Print = new System.Windows.Forms.Button();
			this.PrinterCalNarrow = new System.Windows.Forms.NumericUpDown();
			this.PrinterCalWide = new System.Windows.Forms.NumericUpDown();
			this.Scalecal_label = new System.Windows.Forms.Label();
			this.scl_short = new System.Windows.Forms.Label();
			this.scl_long = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.PerPageHoriz = new System.Windows.Forms.NumericUpDown();
			this.PerPageVert = new System.Windows.Forms.NumericUpDown();
			this.Mm = new System.Windows.Forms.RadioButton();
			this.Inch = new System.Windows.Forms.RadioButton();
			this.Cm = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.PageHorizOverlap = new System.Windows.Forms.NumericUpDown();
			this.PageVertOverlap = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.Or_Portrait = new System.Windows.Forms.RadioButton();
			this.Or_Landscape = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.PrintOverlap = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.PagesAcross = new System.Windows.Forms.Label();
			this.PagesDown = new System.Windows.Forms.Label();
			this.Center = new System.Windows.Forms.CheckBox();
			this.ShowCalDist = new System.Windows.Forms.CheckBox();
			this.PrintSelectedOnly = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.PrinterCalNarrow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrinterCalWide)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PerPageHoriz)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PerPageVert)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PageHorizOverlap)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PageVertOverlap)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// PrintConfig
			// 
			this.PrintConfig.Location = new System.Drawing.Point(11, 12);
			this.PrintConfig.Name = "PrintConfig";
			this.PrintConfig.Size = new System.Drawing.Size(108, 30);
			this.PrintConfig.TabIndex = 0;
			this.PrintConfig.Text = "Configure printer";
			this.PrintConfig.UseVisualStyleBackColor = true;
			this.PrintConfig.Click += new System.EventHandler(this.PrintConfig_Click);
			// 
			// Preview
			// 
			this.Preview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Preview.Location = new System.Drawing.Point(12, 366);
			this.Preview.Name = "Preview";
			this.Preview.Size = new System.Drawing.Size(104, 30);
			this.Preview.TabIndex = 50;
			this.Preview.Text = "Print preview";
			this.Preview.UseVisualStyleBackColor = true;
			this.Preview.Click += new System.EventHandler(this.PrintPreview_Click);
			// 
			// Print
			// 
			this.Print.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Print.Location = new System.Drawing.Point(195, 366);
			this.Print.Name = "Print";
			this.Print.Size = new System.Drawing.Size(102, 30);
			this.Print.TabIndex = 51;
			this.Print.Text = "Print";
			this.Print.UseVisualStyleBackColor = true;
			this.Print.Click += new System.EventHandler(this.Print_Click);
			// 
			// PrinterCalNarrow
			// 
			this.PrinterCalNarrow.DecimalPlaces = 2;
			// decimal(int[]) keeps the scale in bits 16 to 23 of the last element: 131072 is scale
			// 2, so the step is 0.05.
			this.PrinterCalNarrow.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
			this.PrinterCalNarrow.Location = new System.Drawing.Point(69, 332);
			// Calibration is limited to 45 % through 220 % of nominal size.
			this.PrinterCalNarrow.Maximum = new decimal(new int[] { 220, 0, 0, 0 });
			this.PrinterCalNarrow.Minimum = new decimal(new int[] { 45, 0, 0, 0 });
			this.PrinterCalNarrow.Name = "PrinterCalNarrow";
			this.PrinterCalNarrow.Size = new System.Drawing.Size(61, 20);
			this.PrinterCalNarrow.TabIndex = 40;
			this.PrinterCalNarrow.Value = new decimal(new int[] { 100, 0, 0, 0 });
			this.PrinterCalNarrow.ValueChanged += new System.EventHandler(this.PrinterScaleCalChanged);
			// 
			// PrinterCalWide
			// 
			this.PrinterCalWide.DecimalPlaces = 2;
			this.PrinterCalWide.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
			this.PrinterCalWide.Location = new System.Drawing.Point(200, 332);
			this.PrinterCalWide.Maximum = new decimal(new int[] { 220, 0, 0, 0 });
			this.PrinterCalWide.Minimum = new decimal(new int[] { 45, 0, 0, 0 });
			this.PrinterCalWide.Name = "PrinterCalWide";
			this.PrinterCalWide.Size = new System.Drawing.Size(61, 20);
			this.PrinterCalWide.TabIndex = 41;
			this.PrinterCalWide.Value = new decimal(new int[] { 100, 0, 0, 0 });
			this.PrinterCalWide.ValueChanged += new System.EventHandler(this.PrinterScaleCalChanged);
			// 
			// Scalecal_label
			// 
			this.Scalecal_label.AutoSize = true;
			this.Scalecal_label.Location = new System.Drawing.Point(11, 297);
			this.Scalecal_label.Name = "Scalecal_label";
			this.Scalecal_label.Size = new System.Drawing.Size(119, 13);
			this.Scalecal_label.TabIndex = 3;
			this.Scalecal_label.Text = "Printer scale calibration:";
			// 
			// scl_short
			// 
			this.scl_short.AutoSize = true;
			this.scl_short.Location = new System.Drawing.Point(11, 334);
			this.scl_short.Name = "scl_short";
			this.scl_short.Size = new System.Drawing.Size(52, 13);
			this.scl_short.TabIndex = 4;
			this.scl_short.Text = "Width (%)";
			// 
			// scl_long
			// 
			this.scl_long.AutoSize = true;
			this.scl_long.Location = new System.Drawing.Point(139, 334);
			this.scl_long.Name = "scl_long";
			this.scl_long.Size = new System.Drawing.Size(55, 13);
			this.scl_long.TabIndex = 4;
			this.scl_long.Text = "Height (%)";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 89);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Horizontal:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 113);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(45, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Vertical:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(13, 54);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(288, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "You can specify how much each page is offset from the last";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 67);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(196, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "or you can specify how much it overlaps";
			// 
			// PerPageHoriz
			// 
			this.PerPageHoriz.DecimalPlaces = 2;
			// A scale of 1 (65536) makes the step 0.1 unit.
			this.PerPageHoriz.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.PerPageHoriz.Location = new System.Drawing.Point(73, 85);
			this.PerPageHoriz.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.PerPageHoriz.Name = "PerPageHoriz";
			this.PerPageHoriz.Size = new System.Drawing.Size(62, 20);
			this.PerPageHoriz.TabIndex = 20;
			this.PerPageHoriz.Value = new decimal(new int[] { 5, 0, 0, 0 });
			this.PerPageHoriz.ValueChanged += new System.EventHandler(this.PerPageValueChanged);
			// 
			// PerPageVert
			// 
			this.PerPageVert.DecimalPlaces = 2;
			this.PerPageVert.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.PerPageVert.Location = new System.Drawing.Point(73, 109);
			this.PerPageVert.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.PerPageVert.Name = "PerPageVert";
			this.PerPageVert.Size = new System.Drawing.Size(62, 20);
			this.PerPageVert.TabIndex = 22;
			this.PerPageVert.Value = new decimal(new int[] { 5, 0, 0, 0 });
			this.PerPageVert.ValueChanged += new System.EventHandler(this.PerPageValueChanged);
			// 
			// Mm
			// 
			this.Mm.AutoSize = true;
			this.Mm.Location = new System.Drawing.Point(132, 135);
			this.Mm.Name = "Mm";
			this.Mm.Size = new System.Drawing.Size(41, 17);
			this.Mm.TabIndex = 26;
			this.Mm.Text = "mm";
			this.Mm.UseVisualStyleBackColor = true;
			this.Mm.CheckedChanged += new System.EventHandler(this.UnitsChanged);
			// 
			// Inch
			// 
			this.Inch.AutoSize = true;
			this.Inch.Location = new System.Drawing.Point(180, 135);
			this.Inch.Name = "Inch";
			this.Inch.Size = new System.Drawing.Size(45, 17);
			this.Inch.TabIndex = 26;
			this.Inch.Text = "inch";
			this.Inch.UseVisualStyleBackColor = true;
			this.Inch.CheckedChanged += new System.EventHandler(this.UnitsChanged);
			// 
			// Cm
			// 
			this.Cm.AutoSize = true;
			this.Cm.Location = new System.Drawing.Point(86, 135);
			this.Cm.Name = "Cm";
			this.Cm.Size = new System.Drawing.Size(39, 17);
			this.Cm.TabIndex = 26;
			this.Cm.Text = "cm";
			this.Cm.UseVisualStyleBackColor = true;
			this.Cm.CheckedChanged += new System.EventHandler(this.UnitsChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(149, 89);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(47, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Overlap:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(149, 113);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(47, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Overlap:";
			// 
			// PageHorizOverlap
			// 
			this.PageHorizOverlap.DecimalPlaces = 2;
			this.PageHorizOverlap.ForeColor = System.Drawing.SystemColors.WindowText;
			this.PageHorizOverlap.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.PageHorizOverlap.Location = new System.Drawing.Point(202, 85);
			this.PageHorizOverlap.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			// The sign bit in the last element makes this −1000, so negative overlaps, which leave
			// gaps between pages, can be entered.
			this.PageHorizOverlap.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
			this.PageHorizOverlap.Name = "PageHorizOverlap";
			this.PageHorizOverlap.Size = new System.Drawing.Size(62, 20);
			this.PageHorizOverlap.TabIndex = 21;
			this.PageHorizOverlap.ValueChanged += new System.EventHandler(this.Overlap_Changed);
			// 
			// PageVertOverlap
			// 
			this.PageVertOverlap.DecimalPlaces = 2;
			this.PageVertOverlap.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.PageVertOverlap.Location = new System.Drawing.Point(202, 109);
			this.PageVertOverlap.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.PageVertOverlap.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
			this.PageVertOverlap.Name = "PageVertOverlap";
			this.PageVertOverlap.Size = new System.Drawing.Size(62, 20);
			this.PageVertOverlap.TabIndex = 23;
			this.PageVertOverlap.ValueChanged += new System.EventHandler(this.Overlap_Changed);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(46, 135);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(34, 13);
			this.label7.TabIndex = 3;
			this.label7.Text = "Units:";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(11, 314);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(241, 13);
			this.label10.TabIndex = 3;
			this.label10.Text = "Use these to compensate for printer inaccuracies:";
			// 
			// Or_Portrait
			// 
			this.Or_Portrait.AutoSize = true;
			this.Or_Portrait.Location = new System.Drawing.Point(7, 9);
			this.Or_Portrait.Name = "Or_Portrait";
			this.Or_Portrait.Size = new System.Drawing.Size(58, 17);
			this.Or_Portrait.TabIndex = 1;
			this.Or_Portrait.TabStop = true;
			this.Or_Portrait.Text = "Portrait";
			this.Or_Portrait.UseVisualStyleBackColor = true;
			this.Or_Portrait.CheckedChanged += new System.EventHandler(this.Orientation_CheckChanged);
			// 
			// Or_Landscape
			// 
			this.Or_Landscape.AutoSize = true;
			this.Or_Landscape.Location = new System.Drawing.Point(66, 9);
			this.Or_Landscape.Name = "Or_Landscape";
			this.Or_Landscape.Size = new System.Drawing.Size(78, 17);
			this.Or_Landscape.TabIndex = 2;
			this.Or_Landscape.TabStop = true;
			this.Or_Landscape.Text = "Landscape";
			// Or_Landscape has no handler of its own; changes reach Orientation_CheckChanged
			// through Or_Portrait.
			this.Or_Landscape.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.Or_Portrait);
			this.panel1.Controls.Add(this.Or_Landscape);
			this.panel1.Location = new System.Drawing.Point(133, 10);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(147, 32);
			this.panel1.TabIndex = 1;
			// 
			// PrintOverlap
			// 
			this.PrintOverlap.AutoSize = true;
			this.PrintOverlap.Checked = true;
			this.PrintOverlap.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PrintOverlap.Location = new System.Drawing.Point(26, 162);
			this.PrintOverlap.Name = "PrintOverlap";
			this.PrintOverlap.Size = new System.Drawing.Size(109, 17);
			this.PrintOverlap.TabIndex = 30;
			this.PrintOverlap.Text = "Print overlap area";
			this.PrintOverlap.UseVisualStyleBackColor = true;
			this.PrintOverlap.CheckedChanged += new System.EventHandler(this.Checks_Changed);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(23, 237);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(115, 13);
			this.label11.TabIndex = 4;
			this.label11.Text = "This printout will cover:";
			// 
			// PagesAcross
			// 
			this.PagesAcross.AutoSize = true;
			this.PagesAcross.Location = new System.Drawing.Point(151, 237);
			this.PagesAcross.Name = "PagesAcross";
			this.PagesAcross.Size = new System.Drawing.Size(13, 13);
			this.PagesAcross.TabIndex = 4;
			// Placeholder text; the constructor overwrites it with the real page counts.
			this.PagesAcross.Text = "3";
			// 
			// PagesDown
			// 
			this.PagesDown.AutoSize = true;
			this.PagesDown.Location = new System.Drawing.Point(151, 260);
			this.PagesDown.Name = "PagesDown";
			this.PagesDown.Size = new System.Drawing.Size(13, 13);
			this.PagesDown.TabIndex = 4;
			this.PagesDown.Text = "2";
			// 
			// Center
			// 
			this.Center.AutoSize = true;
			this.Center.Checked = true;
			this.Center.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Center.Location = new System.Drawing.Point(157, 162);
			this.Center.Name = "Center";
			this.Center.Size = new System.Drawing.Size(88, 17);
			this.Center.TabIndex = 31;
			this.Center.Text = "Center image";
			this.Center.UseVisualStyleBackColor = true;
			this.Center.CheckedChanged += new System.EventHandler(this.Checks_Changed);
			// 
			// ShowCalDist
			// 
			this.ShowCalDist.AutoSize = true;
			this.ShowCalDist.Checked = true;
			this.ShowCalDist.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ShowCalDist.Location = new System.Drawing.Point(26, 185);
			this.ShowCalDist.Name = "ShowCalDist";
			this.ShowCalDist.Size = new System.Drawing.Size(200, 17);
			this.ShowCalDist.TabIndex = 32;
			this.ShowCalDist.Text = "Show calibration distance on printout";
			this.ShowCalDist.UseVisualStyleBackColor = true;
			this.ShowCalDist.CheckedChanged += new System.EventHandler(this.Checks_Changed);
			// 
			// PrintSelectedOnly
			// 
			this.PrintSelectedOnly.AutoSize = true;
			// Checked here, but the constructor sets it to false once the form is built.
			this.PrintSelectedOnly.Checked = true;
			this.PrintSelectedOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PrintSelectedOnly.Location = new System.Drawing.Point(26, 208);
			this.PrintSelectedOnly.Name = "PrintSelectedOnly";
			this.PrintSelectedOnly.Size = new System.Drawing.Size(157, 17);
			this.PrintSelectedOnly.TabIndex = 33;
			this.PrintSelectedOnly.Text = "Print only pages in selection";
			this.PrintSelectedOnly.UseVisualStyleBackColor = true;
			this.PrintSelectedOnly.CheckedChanged += new System.EventHandler(this.PrintSelectedOnly_CheckedChanged);
			// 
			// PrintSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(309, 408);
			this.Controls.Add(this.Center);
			this.Controls.Add(this.PrintSelectedOnly);
			this.Controls.Add(this.ShowCalDist);
			this.Controls.Add(this.PrintOverlap);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.Mm);
			this.Controls.Add(this.Inch);
			this.Controls.Add(this.Cm);
			this.Controls.Add(this.PageVertOverlap);
			this.Controls.Add(this.PerPageVert);
			this.Controls.Add(this.PageHorizOverlap);
			this.Controls.Add(this.PerPageHoriz);
			this.Controls.Add(this.scl_long);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.PagesDown);
			this.Controls.Add(this.PagesAcross);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.scl_short);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.Scalecal_label);
			this.Controls.Add(this.PrinterCalWide);
			this.Controls.Add(this.PrinterCalNarrow);
			this.Controls.Add(this.Print);
			this.Controls.Add(this.Preview);
			this.Controls.Add(this.PrintConfig);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintSetup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Print Setup";
			// Activated checks the selection state again each time the dialog regains focus.
			this.Activated += new System.EventHandler(this.PrintSetup_Activated);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PrintSetup_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.PrinterCalNarrow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrinterCalWide)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PerPageHoriz)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PerPageVert)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PageHorizOverlap)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PageVertOverlap)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
