using System.Security.Permissions;
using System.Security;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BigPrint
{
	public class MainForm : Form
	{
		/// <summary>
		/// How SetScale picks the scale: ToFit fits the whole page grid into the view, ToMonitorPix
		/// uses one screen pixel per image pixel, ActualSize divides the image's cm per pixel by
		/// the monitor's, and Any keeps the scale passed in.
		/// </summary>
		public enum ZoomMode
		{
			ToFit,
			ToMonitorPix,
			ActualSize,
			Any
		}

		private System.ComponentModel.IContainer components;
		private StatusStrip statusStrip1;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem oneToOnePixelToolStripMenuItem;
		private ToolStripMenuItem zoomInToolStripMenuItem;
		private ToolStripMenuItem zoomOutToolStripMenuItem;
		private ToolStripMenuItem fitToScreenToolStripMenuItem;
		private ToolStripMenuItem printToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripStatusLabel StatusBar_Zoom;
		private ToolStripMenuItem imageToolStripMenuItem;
		private ToolStripMenuItem calibrateImageScale;
		private ToolStripMenuItem cropToolStripMenuItem;
		private ToolStripStatusLabel StatusBar_Cal;
		private ToolStripMenuItem gridToolStripMenuItem;
		private ToolStripMenuItem inkSaverToolStripMenuItem;
		private HScrollBar hScrollBar;
		private VScrollBar vScrollBar;
		private DisplayArea myDispArea;
		private ToolStripMenuItem enterImageResolutionToolStripMenuItem;
		private ToolStripMenuItem selectToolStripMenuItem;
		private ToolStripMenuItem undoCropToolStripMenuItem;
		private ToolStripStatusLabel StatusBar_selection;
		private ToolStripMenuItem normalColorsToolStripMenuItem;
		private ToolStripMenuItem lightenAreasToolStripMenuItem;
		private ToolStripMenuItem lightenMoreToolStripMenuItem;
		private ToolStripMenuItem customToolStripMenuItem;
		private ToolStripMenuItem horizVertGridToolStripMenuItem;
		private ToolStripMenuItem diagnoalGridToolStripMenuItem;
		private ToolStripMenuItem customizeToolStripMenuItem;
		private ToolStripMenuItem closeToolStripMenuItem;
		private ToolStripMenuItem actualSizeToolStripMenuItem;
		private ToolStripMenuItem enterMonitorSizeToolStripMenuItem;
		private ToolStripMenuItem measureToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem1;
		private ToolStripMenuItem checkUpdatesToolStripMenuItem;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripMenuItem buyToolStripMenuItem;
		private ToolStripMenuItem pixelPitchToolStripMenuItem;
		private ToolStripMenuItem landscapeToolStripMenuItem;
		private ToolStripMenuItem printSettingsToolStripMenuItem;
		private ToolStripMenuItem printPreviewToolStripMenuItem;
		private ToolStripMenuItem printToolStripMenuItem1;
		private ToolStripMenuItem toolStripPasteImage;
		private ToolStripMenuItem unitsToolStripMenuItem;
		private ToolStripMenuItem inchesToolStripMenuItem;
		private ToolStripMenuItem centimetersToolStripMenuItem;
		private ToolStripMenuItem millimetersToolStripMenuItem;
		private ToolStripStatusLabel StatusBar_action;
		private ToolStripMenuItem tutorialToolStripMenuItem;
		private ToolStripMenuItem saveImageAsToolStripMenuItem;
		private ToolStripMenuItem adjustColorsToolStripMenuItem;
		private ToolStripMenuItem saveAsBigPrintFileToolStripMenuItem;
		private ToolStripMenuItem autocropToolStripMenuItem;

		/// <summary>
		/// The single form, assigned in the constructor; static methods such as
		/// NewPageBoundaries_interface and ReprocessBitmap forward to it once it is set.
		/// </summary>
		public static MainForm MainFormS;
		public static MonitorSize_t MonitorSize;
		/// <summary>
		/// Monitor cm per screen pixel, set by UpdateMonitorSizeMenu (0.03 until a monitor size is
		/// entered); only the ActualSize zoom reads it.
		/// </summary>
		public static double MonitorCmPerPix;
		/// <summary>
		/// Screen pixels per processed-image pixel, kept between 0.02 and 32 by SetScale.
		/// </summary>
		private float DisplayScale;
		private ZoomMode Zoom;
		/// <summary>
		/// Scroll position, in scaled pixels, of the view's left and top edges within the page
		/// grid; it is negative when UpdateScrollbars centres content smaller than the view.
		/// </summary>
		private int ScrolledX;
		private int ScrolledY;
		/// <summary>
		/// Screen position of image pixel (0,0), recomputed from ScrolledX/Y and the page centering
		/// offset at the start of each paint.
		/// </summary>
		private int XDisplayOffset;
		private int YDisplayOffset;
		/// <summary>
		/// Set while code changes the scrollbar values itself, so the ValueChanged handlers update
		/// the scroll without forcing a repaint on every step.
		/// </summary>
		private bool DeferPaint;
		public bool InteractedWith;
		/// <summary>
		/// What pressing the mouse at the current position would do; UpdateMousePos picks it and
		/// shows it in StatusBar_action, and MouseDown switches on it.
		/// </summary>
		public enum MouseActions
		{
			Set_p1,
			Set_p2,
			Drag_Point,
			Sel_area,
			Change_sel,
			Pan_image
		}
		/// <summary>
		/// Hit-test result: the s_ flags are true within 3 display pixels of each selection edge,
		/// and OnCalPoint is the crosshair index under the mouse or -1.
		/// </summary>
		public struct MouseOverItems
		{
			public bool Window;
			public bool Image;
			public bool OnSelection;
			public bool s_left;
			public bool s_right;
			public bool s_top;
			public bool s_bottom;
			public int OnCalPoint;
			public MouseActions Action;
		}
		private MouseOverItems MouseOver;
		/// <summary>
		/// Index (0 or 1) of the crosshair being placed or dragged, -1 when none; MouseUp reads it
		/// to decide whether to finish a calibration and then resets it.
		/// </summary>
		private int DraggingCalPoint = -1;
		/// <summary>
		/// Selection drags move only x2/y2 of Loaded.SelectPoints: Select_W changes x2 only,
		/// Select_H changes y2 only, and Select_WH changes both.
		/// </summary>
		private enum DragModes
		{
			none,
			calpoint,
			pan,
			Select_WH,
			Select_W,
			Select_H
		}

		private DragModes DragMode;

		/// <summary>
		/// SelectMode makes the next press start a selection even when the view could pan;
		/// SetPointsMode makes presses place crosshairs.
		/// </summary>
		private bool SelectMode;
		private bool SetPointsMode;
		/// <summary>
		/// Selection outline in display pixels as last drawn, kept so UpdateSelectionRectangleShown
		/// can invalidate only the strip that changed.
		/// </summary>
		private Rectangle SelectRectDrawnPix;
		private Point MousePoint;

		/// <summary>
		/// Page layout in processed-image pixels; CenteringOffsetX/Y is how far the page grid
		/// starts to the left of and above image pixel 0.
		/// </summary>
		private static PageEdgesPx PageEdges;
		public static GridSize_t GridSize;
		/// <summary>
		/// Copy of the last calibration points NewCalCmPerPix accepted; it stays null until a first
		/// calibration is accepted.
		/// </summary>
		private static PointF[] CalPointsOk;

		/// <summary>
		/// Mouse position in processed-image pixels as a float; it may lie outside the image or be
		/// negative.
		/// </summary>
		private PointF MouseImagePos;
		private GridSetup GridWindow;
		private ColorBalance ColorBalanceWindow;

		/// <summary>
		/// File name given to the constructor; MainForm_Load opens it after the settings have been
		/// loaded.
		/// </summary>
		private string InitialOpen;

		/// <summary>
		/// Rebuilds the processed image from the source bitmap with the current crop, drops the
		/// selection, which no longer matches the new pixels, and recounts the pages before a full
		/// repaint.
		/// </summary>
		private void CropImage()
		{
			DeferPaint = true;
			Process.ProcessBitmap(out Loaded.Processed, Loaded.Bitmap, Loaded.CurrentCropping);
			Loaded.SelectPoints.Active = false;
			UpdateSelectionStatusBar();
			PrintSetup.CalcPagesAcross();
			DeferPaint = false;
			myDispArea.Refresh();
		}

		/// <summary>
		/// Ticks the matching View item, then lets SetScale replace the 0 argument with the mode's
		/// own scale; for Any the caller sets the scale itself.
		/// </summary>
		private void SetZoomMode(ZoomMode Mode)
		{
			actualSizeToolStripMenuItem.Checked = Mode == ZoomMode.ActualSize;
			fitToScreenToolStripMenuItem.Checked = Mode == ZoomMode.ToFit;
			oneToOnePixelToolStripMenuItem.Checked = Mode == ZoomMode.ToMonitorPix;
			Zoom = Mode;
			if (! (Mode == ZoomMode.Any))
			{
				SetScale(0f);
			}
		}

		/// <summary>
		/// Changes the zoom while keeping one image point at the same screen position: the point
		/// under the mouse if the mouse is over the window, otherwise the centre of the view.
		/// Example: focus x 100, CenteringOffsetX 50, new scale 2 and mouse at screen x 300 give
		/// ScrolledX (150×2−300) = 0; the next paint gets XDisplayOffset 0+100+1 = 101, so image x
		/// 100 lands at 301, one pixel off because of the border.
		/// </summary>
		private void SetScale(float NewScale)
		{
			// Must run first, so MouseImagePos is measured with the old scale and offsets before
			// they change.
			UpdateMousePos();
			switch (Zoom)
			{
				case ZoomMode.ActualSize:
					// Example: 0.01 cm per image pixel on a 0.03 cm-per-pixel monitor gives a
					// scale of 0.333, so three image pixels fill one screen pixel.
					NewScale = (float)((Loaded.CalCmPerPix / MonitorCmPerPix));
					break;
				case ZoomMode.ToFit:
					// The 2 pixels left out are the one-pixel border on each side that Do_Paint's
					// +1 offsets use. Example: a 602-pixel-wide view and a 1200-pixel page grid
					// give 600/1200 = 0.5, unless the height ratio is smaller.
					NewScale = (float)Math.Min((myDispArea.Width - 2) / PageEdges.PixTotPagesWidth, (myDispArea.Height - 2) / PageEdges.PixTotPagesHeight);
					fitToScreenToolStripMenuItem.Checked = true;
					break;
				case ZoomMode.ToMonitorPix:
					NewScale = 1;
					break;
				case ZoomMode.Any:
					//don't change
					break;
			}
			// Clamp to 2%–3200%; this also stops the wheel and keyboard zoom from running off to
			// extreme values.
			if (NewScale > 32)
			{
				NewScale = 32;
			}
			if (NewScale < 0.02f)
			{
				NewScale = 0.02f;
			}

			PointF focusPoint;
			Point screenFocusPoint;
			if (MouseOver.Window)
			{
				screenFocusPoint = MousePoint;
				focusPoint = MouseImagePos;
				// Clamp the focus to the image so zooming with the mouse over the surrounding desk
				// or blank paper anchors on the nearest image edge.
				if (focusPoint.X < 0)
				{
					focusPoint.X = 0;
				}
				if (focusPoint.X >= Loaded.Processed.Width)
				{
					focusPoint.X = Loaded.Processed.Width - 1;
				}
				if (focusPoint.Y < 0)
				{
					focusPoint.Y = 0;
				}
				if (focusPoint.Y >= Loaded.Processed.Height)
				{
					focusPoint.Y = Loaded.Processed.Height - 1;
				}
			}
			else
			{
				// Without the mouse, the image point at the view centre is recovered with the old
				// scale and offsets.
				focusPoint = new PointF((myDispArea.Width / 2 - XDisplayOffset) / DisplayScale, (myDispArea.Height / 2 - YDisplayOffset) / DisplayScale);
				screenFocusPoint = new Point(myDispArea.Width / 2, myDispArea.Height / 2);
			}
			ScrolledX = (int)((focusPoint.X + PageEdges.CenteringOffsetX) * NewScale - screenFocusPoint.X);
			ScrolledY = (int)((focusPoint.Y + PageEdges.CenteringOffsetY) * NewScale - screenFocusPoint.Y);
			DisplayScale = NewScale;
			// UpdateScrollbars may override the new ScrolledX/Y again, to centre small content or
			// to keep the scroll inside the scrollbar range.
			UpdateScrollbars();
			UpdateCalStatusText();
		}

		/// <summary>
		/// Decides whether the image is dark around (xo, yo) by sampling 7 nearby pixels, so
		/// crosshairs and labels can use a colour that contrasts with it. Brightness is 2×G+R
		/// (range 0–765) and a pixel counts as dark below 360. All 7 samples inside the image give
		/// a threshold of (int)(7×2/3+1) = 5, so 6 or 7 must be dark; near a corner with only 3
		/// samples inside, the threshold is 3, so the result is false.
		/// </summary>
		private static bool IsImageDark(int xo, int yo)
		{
			int DarkCount = 0;
			int PixelCount = 0;
			int x;
			int y;
			int[] xseq = new int[] {0, 2, 1, -1, -2, -1, 1};
			int[] yseq = new int[] {0, 1, 2, 2, -1, -2, -2};

			int i;
			for (i = 0; i < xseq.Length; i++)
			{
				x = xo + xseq[i];
				y = yo + yseq[i];
				if (x >= 0 && y >= 0 && x < Loaded.Processed.Width && y < Loaded.Processed.Height)
				{
					Color imgclr = Loaded.Processed.GetPixel(x, y);
					int PixelBrightness = imgclr.G * 2 + imgclr.R;
					if (PixelBrightness < 360)
					{
						DarkCount++;
					}
					PixelCount++;

				}
			}
			if (DarkCount > (int)(PixelCount * 2 / 3.0 + 1))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Draws the grid in image pixels times the scale, with the caller's transform already
		/// placing image pixel 0 at the origin. All the work happens in the constructor, so callers
		/// create an instance only for that side effect.
		/// </summary>
		private class DrawGrid
		{
			private double Xo;
			private double Yo;
			private double Left;
			private double Right;
			private double Top;
			private double Bottom;
			private double SpaceX;
			private double SpaceY;
			private Graphics g;
			public DrawGrid(Graphics g, double ScaleX, double ScaleY)
			{
				this.g = g;

				// Grid spacing in drawn pixels: for example a 1 cm grid at 0.01 cm per pixel and
				// scale 0.5 gives 50.
				SpaceX = GridSize.SpacingCm / Loaded.CalCmPerPix *  ScaleX;
				SpaceY = GridSize.SpacingCm / Loaded.CalCmPerPix * ScaleY;
				Xo = Yo = 0;
				// Line positions are anchored at (Xo, Yo): the page grid's corner when aligned to
				// the page, or when there is no image; otherwise the image's own corner.
				if (GridSize.AlignToPage || Loaded.NoImageLoaded)
				{
					Xo -= PageEdges.CenteringOffsetX * ScaleX;
					Yo -= PageEdges.CenteringOffsetY * ScaleY;
				}

				// The grid covers the image by default, or the whole page area when
				// ExtendPastImage is set or there is no image.
				Left = 0;
				Top = 0;
				Right = Left + Loaded.Processed.Width * ScaleX;
				Bottom = Top + Loaded.Processed.Height * ScaleY;
				if (GridSize.ExtendPastImage || Loaded.NoImageLoaded)
				{
					Left -= PageEdges.CenteringOffsetX * ScaleX;
					Top -= PageEdges.CenteringOffsetY * ScaleY;
					Right = Left + PageEdges.PixTotPagesWidth * ScaleX;
					Bottom = Top + PageEdges.PixTotPagesHeight * ScaleY;
					if (GridSize.AlignToPage)
					{
						Xo = Left;
						Yo = Top;
					}
					else
					{
						// Steps the anchor left by whole spacings to the first line at or right of
						// Left, so the lines still pass through the image corner. Example: Xo 0,
						// Left −130 and spacing 50 give floor(130/50) = 2, so Xo becomes −100.
						Xo -= SpaceX * Math.Floor((Xo - Left) / SpaceX);
						Yo -= SpaceY * Math.Floor((Yo - Top) / SpaceY);
					}
				}


				if (GridSize.ShowGrid)
				{
					// A zero spacing would make the line loops below never end, so that axis is
					// skipped.
					if (SpaceX > 0)
					{

						double X = Xo;
						while (X < Right)
						{
							g.DrawLine(Pens.Green, (float)X, (float)Top, (float)X, (float)Bottom);
							X += SpaceX;
						}
					}
					if (SpaceY > 0)
					{
						double Y = Yo;
						while (Y < Bottom)
						{
							g.DrawLine(Pens.Green, (float)Left, (float)Y, (float)Right, (float)Y);
							Y += SpaceY;
						}
					}
				}

				// Diagonals run through opposite corners of the grid cells, with slope
				// SpaceY/SpaceX, in two directions; each direction has a line every second column,
				// 2×SpaceX apart along the top edge.
				if (GridSize.ShowDiagonals)
				{
					double Start;

					// Start is where a line must cross the top to end at the bottom-left corner;
					// StartTest is where the line through the anchor crosses the top; Start is
					// then moved onto StartTest's 2×SpaceX sequence at or left of that corner
					// line.
					Start = Left - (Bottom - Top) / SpaceY * SpaceX;
					double StartTest = Xo - (Yo - Top) * SpaceX / SpaceY;
					Start = StartTest - Math.Floor(((StartTest - Start) / SpaceX) / 2) * SpaceX * 2;

					double X = Start;
					while (X < Right)
					{
						DrawClipLine(X, Top, X + (Bottom - Top) * SpaceX / SpaceY, Bottom);
						X += SpaceX * 2;
					}
					// Second direction: X is where each line meets the top, stepping right from
					// the line through the anchor until its bottom end would lie past the right
					// edge (EndTest).
					double EndTest = Right + (Bottom - Top) / SpaceY * SpaceX;
					double End = Xo + (Yo - Top) * SpaceX / SpaceY;
					X = End + SpaceX * 2;
					while (X < EndTest)
					{
						DrawClipLine(X - (Bottom - Top) * SpaceX / SpaceY, Bottom, X, Top);
						X += SpaceX * 2;
					}
				}
			}

			/// <summary>
			/// Clips a line to Left..Right only; both diagonal loops pass the end with the smaller
			/// x first and both ends already on Top and Bottom, so no vertical clipping is needed.
			/// Example: x1 −20, x2 80 and Left 0 give fract 0.2, so y1 moves a fifth of the way
			/// toward y2.
			/// </summary>
			private void DrawClipLine(double x1, double y1, double x2, double y2)
			{
				if (x1 < Left)
				{
					double fract = (Left - x1) / (x2 - x1);
					y1 += (y2 - y1) * fract;
					x1 = Left;
				}
				if (x2 > Right)
				{
					double fract = (Right - x1) / (x2 - x1);
					y2 = y1 + (y2 - y1) * fract;
					x2 = Right;
				}
				g.DrawLine(Pens.Green, (float)x1, (float)y1, (float)x2, (float)y2);
			}
		}

		/// <summary>
		/// Draws the image, grid, page edges and crosshairs with the image's top-left at the
		/// origin; the caller sets any translation. Separate X and Y scales and the three flags let
		/// one routine serve the screen and other outputs.
		/// </summary>
		public static void DrawDisplay(Graphics g, double ScaleX, double ScaleY, bool ShowPageEdges, bool ShowCursors, bool ShowDist)
		{
			if (GridSize.ShowGrid || GridSize.ShowDiagonals)
			{
				if (GridSize.GridBehindImage)
				{
					new DrawGrid(g, ScaleX, ScaleY);
				}
			}

			System.Drawing.Drawing2D.PixelOffsetMode oldpixmode = g.PixelOffsetMode;
			// Half pixel offset places each scaled image pixel's block on its scaled coordinates;
			// the old mode is restored so the grid and page lines keep the default.
			g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
			g.DrawImage(Loaded.Processed, 0f, 0f, (float)(Loaded.Processed.Width * ScaleX), (float)(Loaded.Processed.Height * ScaleY));
			g.PixelOffsetMode = oldpixmode;

			if (GridSize.ShowGrid || GridSize.ShowDiagonals)
			{
				if (! GridSize.GridBehindImage)
				{
					new DrawGrid(g, ScaleX, ScaleY);
				}
			}


			//draw page boundaries
			if (ShowPageEdges)
			{
				float startX = (float)( - PageEdges.CenteringOffsetX * ScaleX);
				float startY = (float)( - PageEdges.CenteringOffsetY * ScaleY);
				float printwidth_pix = (float)(PageEdges.PixTotPagesWidth * ScaleX);
				float printheight_pix = (float)(PageEdges.PixTotPagesHeight * ScaleY);
				int i;

				// Pages+1 lines are drawn, one per page boundary; the last one is snapped to the
				// total width so the rounding of page widths cannot leave it short.
				for (i = 0; i <= PageEdges.PagesWide; i++)
				{
					float x;

					x = (float)(i * PageEdges.PixPerPageWidth * ScaleX + startX);
					if (i == PageEdges.PagesWide)
					{
						x = printwidth_pix + startX;
					}

					g.DrawLine(Pens.Red, x, startY, x, printheight_pix + startY);
				}
				for (i = 0; i <= PageEdges.PagesHigh; i++)
				{
					float y;

					y = (float)(i * PageEdges.PixPerPageHeight * ScaleY + startY);
					if (i == PageEdges.PagesHigh)
					{
						y = printheight_pix + startY;
					}
					g.DrawLine(Pens.Red, startX, y, startX + printwidth_pix, y);
				}
			}

			//draw cursors
			if (ShowCursors)
			{

				Pen pen;
				Pen Epen;
				Brush brush;
				Brush Ebrush;

				// Normal calibration uses yellow or blue and measuring uses light or dark green;
				// the light colour is for dark image areas, the dark colour for light ones.
				if (! Loaded.MeasureMode)
				{
					pen = Pens.Yellow;
					brush = Brushes.Yellow;
					Epen = Pens.Blue;
					Ebrush = Brushes.Blue;
				}
				else
				{
					pen = Pens.LightGreen;
					brush = Brushes.LightGreen;
					Epen = Pens.DarkGreen;
					Ebrush = Brushes.DarkGreen;
				}
				// Counts crosshairs on dark areas; the distance label uses the light colour only
				// if the midpoint is dark and at least one crosshair is dark too.
				int DarkPoints = 0;
				int j;
				for (j = 0; j < 2; j++)
				{
					// An X of Invalid_cal or below marks a point as unset.
					if (Loaded.CalPoint[j].X > Loaded.Invalid_cal)
					{
						PointF p = new PointF((float)(Loaded.CalPoint[j].X * ScaleX), (float)(Loaded.CalPoint[j].Y * ScaleY));
						Pen CrosshairPen;
						// Cast to int: IsImageDark samples whole pixels.
						if (IsImageDark((int)Loaded.CalPoint[j].X, (int)Loaded.CalPoint[j].Y))
						{
							CrosshairPen = pen;
							DarkPoints++;
						}
						else
						{
							CrosshairPen = Epen;
						}
						int CrosshairSize = 15;
						g.DrawLine(CrosshairPen, p.X - CrosshairSize, p.Y, p.X + CrosshairSize, p.Y);
						g.DrawLine(CrosshairPen, p.X, p.Y - CrosshairSize, p.X, p.Y + CrosshairSize);
					}
				}
				if (Loaded.CalPoint[0].X > Loaded.Invalid_cal && Loaded.CalPoint[1].X > Loaded.Invalid_cal)
				{
					if (ShowDist)
					{
						// Calibration distances are shown only once MouseUp has accepted the
						// points (CalDistValid); in measure mode they are always shown.
						if (Loaded.CalDistValid || Loaded.MeasureMode)
						{
							float X1;
							float Y1;
							float deltax;
							float deltay;
							float len;
							float angle;
							X1 = (float)(Loaded.CalPoint[0].X * ScaleX);
							Y1 = (float)(Loaded.CalPoint[0].Y * ScaleY);
							deltax = (float)(Loaded.CalPoint[1].X * ScaleX) - X1;
							deltay = (float)(Loaded.CalPoint[1].Y * ScaleY) - Y1;
							// Flip the line so it runs left to right; the rotation then stays
							// within ±90° and the label is never drawn upside down.
							if (deltax < 0)
							{
								X1 += deltax;
								Y1 += deltay;
								deltax = - deltax;
								deltay = - deltay;
							}
							len = (float)(Math.Sqrt(deltax * deltax + deltay * deltay));
							angle = (float)(Math.Atan2(deltay, deltax) * 180 / Math.PI);
							// After this translate and rotate, the line runs from (0,0) to (len,0)
							// along x, so arrows and text are drawn in that frame; the saved
							// transform is put back at the end.
							var ot = g.Transform.Clone();
							g.TranslateTransform(X1, Y1);
							g.RotateTransform(angle);

							Pen drawpen;
							Brush drawbrush;
							if (IsImageDark((int)(Loaded.CalPoint[0].X + Loaded.CalPoint[1].X) / 2, (int)(Loaded.CalPoint[0].Y + Loaded.CalPoint[1].Y) / 2) && DarkPoints > 0)
							{
								drawpen = pen;
								drawbrush = brush;
							}
							else
							{
								drawpen = Epen;
								drawbrush = Ebrush;
							}
							drawpen = (Pen)drawpen.Clone();
							drawpen.Width = 2;
							g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
							float ArrowLen = 15;
							// Arrow heads shrink to a third of the line on short lines so both
							// heads still fit.
							if (ArrowLen > len / 3)
							{
								ArrowLen = len / 3;
							}
							g.DrawLine(drawpen, 0, 0, ArrowLen, ArrowLen / 2);
							g.DrawLine(drawpen, 0, 0, ArrowLen, -ArrowLen / 2);
							g.DrawLine(drawpen, len, 0, len - ArrowLen, ArrowLen / 2);
							g.DrawLine(drawpen, len, 0, len - ArrowLen, -ArrowLen / 2);

							//calibration measurement text
							string DispString = " ? ";
							bool ShortOnly = false;
							double dist;
							// Measuring converts the pixel distance with the current scale;
							// calibrating shows the distance entered, and CalDistCm 0 (none
							// entered yet) leaves the " ? " placeholder.
							if (Loaded.MeasureMode)
							{
								double dist_px;
								dist_px = Math.Sqrt(Math.Pow(Loaded.CalPoint[0].X - Loaded.CalPoint[1].X, 2) + Math.Pow(Loaded.CalPoint[0].Y - Loaded.CalPoint[1].Y, 2));
								dist = dist_px * Loaded.CalCmPerPix;
							}
							else
							{
								dist = Loaded.CalDistCm;
								if (Loaded.CalDistCm == 0)
								{
									ShortOnly = true;
								}
							}
							if (! ShortOnly)
							{
								DispString = Program.FormatDist(dist);
							}
							Font DistFont = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);
							// At most two passes: the full text first, then the short form; if
							// even that does not fit between the arrow heads, a plain line is
							// drawn with no text. When the text fits, the line is split into two
							// segments with a gap for it.
							while (true)
							{
								float ts = g.MeasureString(DispString, DistFont).Width;
								if (ts < len - ArrowLen * 2)
								{
									g.DrawLine(drawpen, 0, 0, (len - ts - ArrowLen) / 2, 0);
									g.DrawLine(drawpen, (len + ts + ArrowLen) / 2, 0, len, 0);
									StringFormat sf = new StringFormat();
									sf.LineAlignment = StringAlignment.Center;
									sf.Alignment = StringAlignment.Center;
									g.DrawString(DispString, DistFont, drawbrush, len / 2, 0, sf);
									sf.Dispose();
									break;
								}
								if (ShortOnly)
								{
									g.DrawLine(drawpen, 0, 0, len, 0);
									break;
								}
								DispString = Program.FormatDistShort(dist);
								ShortOnly = true;
							}
							g.Transform = ot;
							ot.Dispose();
							DistFont.Dispose();
							drawpen.Dispose();
						}
					}
				}
			}
		}


		/// <summary>
		/// Fills Area except for Hole using up to four bands: a full-width band above the hole,
		/// bands left and right of it, and a full-width band below. Example: Area (0,0,100,100) and
		/// Hole (20,30,50,40) give 100×30 on top, 20×40 left, 30×40 right from x 70, and 100×30
		/// below from y 70.
		/// </summary>
		private void PaintRectAroundRect(Graphics g, Brush brush, Rectangle Area, Rectangle Hole)
		{


			// Clipping the hole to the area first keeps the bands from reaching outside it.
			Hole = Rectangle.Intersect(Area, Hole);

			if (Hole.Top > Area.Top)
			{
				g.FillRectangle(brush, Area.Left, Area.Top, Area.Width, Hole.Top - Area.Top);
			}
			if (Area.Left < Hole.Left)
			{
				g.FillRectangle(brush, Area.Left, Hole.Top, Hole.Left - Area.Left, Hole.Height);
			}
			if (Area.Right > Hole.Right)
			{
				g.FillRectangle(brush, Hole.Right, Hole.Top, Area.Right - Hole.Right, Hole.Height);
			}
			if (Hole.Bottom < Area.Bottom)
			{
				g.FillRectangle(brush, Area.Left, Hole.Bottom, Area.Width, Area.Bottom - Hole.Bottom);
			}
		}

		/// <summary>
		/// Paints the view: gray desk outside the pages, light gray paper outside the image, then
		/// the image with its overlays and the selection outline. Example: ScrolledX −100,
		/// CenteringOffsetX 50 and scale 0.5 give XDisplayOffset 100+25+1 = 126.
		/// </summary>
		public void Do_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			XDisplayOffset = -ScrolledX + (int)(PageEdges.CenteringOffsetX * DisplayScale) + 1;
			YDisplayOffset = -ScrolledY + (int)(PageEdges.CenteringOffsetY * DisplayScale) + 1;

			float startX = (float)( - PageEdges.CenteringOffsetX * DisplayScale + XDisplayOffset);
			float startY = (float)( - PageEdges.CenteringOffsetY * DisplayScale + YDisplayOffset);
			float printwidth_pix = (float)(PageEdges.PixTotPagesWidth * DisplayScale);
			float printheight_pix = (float)(PageEdges.PixTotPagesHeight * DisplayScale);

			Rectangle HolePaper = new Rectangle((int)(startX + 0.5), (int)(startY + 0.5), (int)printwidth_pix + 1, (int)printheight_pix + 1);
			int ImageWidthD = (int)(Loaded.Processed.Width * DisplayScale);
			int ImageHeightD = (int)(Loaded.Processed.Height * DisplayScale);
			Rectangle HoleImage = new Rectangle(XDisplayOffset, YDisplayOffset, ImageWidthD, ImageHeightD);
			Brush DeskBrush = Brushes.Gray;
			Brush BlankPaperBrush = Brushes.LightGray;
			// The desk is painted only inside the clip rectangle, leaving the paper area as the
			// hole.
			PaintRectAroundRect(g, DeskBrush, e.ClipRectangle, HolePaper);
			PaintRectAroundRect(g, BlankPaperBrush, HolePaper, HoleImage);

			// Nearest neighbour from 200% upward, so enlarged pixels appear as sharp blocks for
			// placing crosshairs; high-quality filtering when the image is shrunk.
			if (DisplayScale >= 2)
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			}
			else
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
			}
			var op = g.Transform.Clone();
			g.TranslateTransform(XDisplayOffset, YDisplayOffset);
			// The distance label is hidden while a crosshair is being dragged, so it does not
			// follow every mouse move.
			DrawDisplay(g, DisplayScale, DisplayScale, true, true, (DragMode != DragModes.calpoint));
			g.Transform = op;
			op.Dispose();

			if (Loaded.SelectPoints.Active)
			{
				Rectangle SelRect = SelectCoordToDispRect();
				g.DrawRectangle(Pens.BlueViolet, SelRect);
				// The first painted selection rectangle is recorded, so
				// UpdateSelectionRectangleShown has a previous rectangle to compare against.
				if (SelectRectDrawnPix.IsEmpty)
				{
					SelectRectDrawnPix = SelRect;
				}
			}

		}

		/// <summary>
		/// Truncates to whole display pixels, the same way UpdateMousePos places crosshairs for
		/// hit-testing.
		/// </summary>
		private Point ImageToScreen(PointF ImageLoc)
		{
			return new Point((int)(ImageLoc.X * DisplayScale + XDisplayOffset), (int)(ImageLoc.Y * DisplayScale + YDisplayOffset));
		}

		/// <summary>
		/// Clamps v into 0..max; max is tested last, so a negative max wins over 0.
		/// </summary>
		private void Bind(ref int v, int max)
		{
			if (v < 0)
			{
				v = 0;
			}
			if (v > max)
			{
				v = max;
			}
		}

		/// <summary>
		/// Limits the selection corners to 0..Width and 0..Height; the corners are pixel edges, so
		/// Width itself is the right edge of the last pixel.
		/// </summary>
		private void BoundSelection()
		{
			Bind(ref Loaded.SelectPoints.x1, Loaded.Processed.Width);
			Bind(ref Loaded.SelectPoints.x2, Loaded.Processed.Width);
			Bind(ref Loaded.SelectPoints.y1, Loaded.Processed.Height);
			Bind(ref Loaded.SelectPoints.y2, Loaded.Processed.Height);
		}


		/// <summary>
		/// Returns the selection in processed-image pixels, with corners in either order made into
		/// a positive width and height; an empty rectangle when there is no active selection.
		/// </summary>
		public RectangleF SelectionRectangle()
		{
			RectangleF r = new RectangleF();
			if (! Loaded.SelectPoints.Active)
			{
				return default(RectangleF);
			}
			if (Loaded.SelectPoints.x1 < Loaded.SelectPoints.x2)
			{
				r.X = Loaded.SelectPoints.x1;
				r.Width = Loaded.SelectPoints.x2 - Loaded.SelectPoints.x1;
			}
			else
			{
				r.X = Loaded.SelectPoints.x2;
				r.Width = Loaded.SelectPoints.x1 - Loaded.SelectPoints.x2;
			}
			if (Loaded.SelectPoints.y1 < Loaded.SelectPoints.y2)
			{
				r.Y = Loaded.SelectPoints.y1;
				r.Height = Loaded.SelectPoints.y2 - Loaded.SelectPoints.y1;
			}
			else
			{
				r.Y = Loaded.SelectPoints.y2;
				r.Height = Loaded.SelectPoints.y1 - Loaded.SelectPoints.y2;
			}
			return r;
		}

		private Rectangle SelectCoordToDispRect()
		{
			RectangleF r = SelectionRectangle();

			// RectangleF.IsEmpty is also true for a zero width or height, so a selection that has
			// not yet been stretched draws nothing.
			if (r.IsEmpty)
			{
				return default(Rectangle);
			}
			Point tl;
			Point br;
			tl = ImageToScreen(r.Location);
			// The far corner is converted as a point rather than by scaling the width, so both
			// corners get the same truncation.
			br = ImageToScreen(new PointF((int)r.Right, (int)r.Bottom));
			return new Rectangle(tl.X, tl.Y, br.X - tl.X, br.Y - tl.Y);
		}

		/// <summary>
		/// Invalidates only the band between the old and new outlines: the union of both, minus
		/// their common interior shrunk by a pixel, where an unchanged edge is not repainted.
		/// Example: old (10,10,100,50), new (10,10,120,50) leave an invalid strip from x 110 to 130
		/// at full height, covering the old right edge and the new one.
		/// </summary>
		private void UpdateSelectionRectangleShown()
		{
			Rectangle OldRect = SelectRectDrawnPix;

			SelectRectDrawnPix = SelectCoordToDispRect();

			Rectangle CombinedRect = new Rectangle();

			CombinedRect.X = Math.Min(SelectRectDrawnPix.X, OldRect.X);
			CombinedRect.Y = Math.Min(SelectRectDrawnPix.Y, OldRect.Y);
			CombinedRect.Width = Math.Max(SelectRectDrawnPix.Right, OldRect.Right) - CombinedRect.X;
			CombinedRect.Height = Math.Max(SelectRectDrawnPix.Bottom, OldRect.Bottom) - CombinedRect.Y;

			Rectangle Intersection = OldRect;
			Intersection.Intersect(SelectRectDrawnPix);


			Intersection.X += 1;
			Intersection.Width -= 1;
			Intersection.Y += 1;
			Intersection.Height -= 1;

			// DrawRectangle covers one pixel beyond Width and Height, so the union grows by one to
			// include the right and bottom outlines.
			CombinedRect.Width += 1;
			CombinedRect.Height += 1;

			// On each side where the edge did not move, the kept interior is widened out to the
			// union's edge, so that outline stays out of the invalid region.
			if (SelectRectDrawnPix.Right == OldRect.Right)
			{
				Intersection.Width = CombinedRect.Right - Intersection.Left;
			}
			if (SelectRectDrawnPix.Bottom == OldRect.Bottom)
			{
				Intersection.Height = CombinedRect.Bottom - Intersection.Top;
			}
			if (SelectRectDrawnPix.Left == OldRect.Left)
			{
				Intersection.Width = Intersection.Right - CombinedRect.Left;
				Intersection.X = CombinedRect.Left;
			}
			if (SelectRectDrawnPix.Top == OldRect.Top)
			{
				Intersection.Height = Intersection.Bottom - CombinedRect.Top;
				Intersection.Y = CombinedRect.Top;
			}

			Region InvalidRegion = new Region(CombinedRect);
			if (Intersection.Width > 0 && Intersection.Height > 0)
			{
				InvalidRegion.Exclude(Intersection);
			}
			myDispArea.Invalidate(InvalidRegion);


		}


		/// <summary>
		/// Invalidates the screen area of one crosshair, or with index −1 a box around both
		/// crosshairs and the line between them; the 15-pixel padding matches the crosshair arms,
		/// and the width and height get 32 so both sides are covered.
		/// </summary>
		private void InvalidateCrosshair(int index)
		{
			Rectangle r;

			Point tl = ImageToScreen(Loaded.CalPoint[(index >= 0 ? index : 0)]);

			r = new Rectangle(tl.X, tl.Y, 0, 0);

			//if 2 cursors then invalidate area around line

			if (index < 0)
			{
				Point tl2 = ImageToScreen(Loaded.CalPoint[1]);
				r.Width = Math.Abs(tl.X - tl2.X);
				r.Height = Math.Abs(tl.Y - tl2.Y);
				if (tl2.X < r.X)
				{
					r.X = tl2.X;
				}
				if (tl2.Y < r.Y)
				{
					r.Y = tl2.Y;
				}
			}

			r.X -= 15;
			r.Y -= 15;
			r.Width += 32;
			r.Height += 32;

			myDispArea.Invalidate(r);
		}

		/// <summary>
		/// Sets the scrollbars for the scaled page grid, or centres the grid when it is smaller
		/// than the view or the zoom is ToFit. Example: a 602-pixel view (600 inside the border)
		/// and a 400-pixel grid give ScrolledX −(600−400)/2 = −100.
		/// </summary>
		private void UpdateScrollbars()
		{
			int printwidth_pix = (int)(PageEdges.PixTotPagesWidth * DisplayScale);
			int printheight_pix = (int)(PageEdges.PixTotPagesHeight * DisplayScale);

			DeferPaint = true;

			// A width of 2 or less would give a view with no size, so the scroll state is left
			// untouched.
			if (myDispArea.Width <= 2)
			{
				return;
			}

			if (printwidth_pix < myDispArea.Width - 2 || Zoom == ZoomMode.ToFit)
			{
				hScrollBar.Enabled = false;
				ScrolledX = -(myDispArea.Width - 2 - printwidth_pix) / 2;
			}
			else
			{
				hScrollBar.Enabled = true;
				hScrollBar.Minimum = 0;
				// With LargeChange set to the view width, the largest Value the user can reach is
				// about Maximum − view width, which the Bind below also enforces for programmatic
				// scrolls.
				hScrollBar.Maximum = printwidth_pix;
				hScrollBar.LargeChange = myDispArea.Width - 2;
				Bind(ref ScrolledX, printwidth_pix - (myDispArea.Width - 2));
				hScrollBar.Value = ScrolledX;
			}

			if (printheight_pix < myDispArea.Height - 2 || Zoom == ZoomMode.ToFit)
			{
				vScrollBar.Enabled = false;
				ScrolledY = -(myDispArea.Height - 2 - printheight_pix) / 2;
			}
			else
			{
				vScrollBar.Enabled = true;
				vScrollBar.Minimum = 0;
				vScrollBar.Maximum = printheight_pix;
				vScrollBar.LargeChange = myDispArea.Height - 2;
				Bind(ref ScrolledY, printheight_pix - (myDispArea.Height - 2));
				vScrollBar.Value = ScrolledY;
			}

			// Cleared so the next paint records the selection outline at its new screen position.
			SelectRectDrawnPix = default(Rectangle);
			myDispArea.Invalidate();
			DeferPaint = false;
		}

		/// <summary>
		/// Takes a new page layout; when it differs, the scroll is moved so image pixel 0 keeps its
		/// screen position. Because XDisplayOffset = −ScrolledX + (int)(offset×scale) + 1,
		/// ScrolledX is solved from the old XDisplayOffset; ToFit instead recomputes the scale.
		/// </summary>
		private void NewPageBoundaries(PageEdgesPx PixEdges)
		{
			Debug.Print("New page boundaries.  ScrolledX = {0} XDisplayOffset = {1}", ScrolledX, XDisplayOffset);
			if (PixEdges.PixPerPageHeight != PageEdges.PixPerPageHeight || PixEdges.PixPerPageWidth != PageEdges.PixPerPageWidth || PixEdges.PixTotPagesWidth != PageEdges.PixTotPagesWidth || PixEdges.PixTotPagesHeight != PageEdges.PixTotPagesHeight || PixEdges.CenteringOffsetX != PageEdges.CenteringOffsetX || PixEdges.CenteringOffsetY != PageEdges.CenteringOffsetY)
			{
				if (MainFormS != null)
				{
					PageEdges = PixEdges;
					if (Zoom != ZoomMode.ToFit)
					{
						ScrolledX = (int)(PageEdges.CenteringOffsetX * DisplayScale + 1 - XDisplayOffset);
						ScrolledY = (int)(PageEdges.CenteringOffsetY * DisplayScale + 1 - YDisplayOffset);
						UpdateScrollbars();
					}
					else
					{
						SetScale(0);
					}
				}

			}
			else
			{
				PageEdges = PixEdges;
			}
			// Keeps the Landscape tick in step, whichever way orientation was changed.
			landscapeToolStripMenuItem.Checked = PrintSetup.printsettings.IsLandscape;
		}


		/// <summary>
		/// Applies a new cm-per-pixel scale if the image would stay within printable limits, and
		/// returns whether it was accepted. Example: a 3000×2000 image at 0.1 cm per pixel is
		/// 300×200 cm (60000 cm²) and is accepted; 4000 pixels at 0.3 cm per pixel is 1200 cm and
		/// is refused.
		/// </summary>
		private bool NewCalCmPerPix(double NewCmPerPix)
		{
			double WidthCm;
			double HeightCm;
			WidthCm = Loaded.Processed.Width * NewCmPerPix;
			HeightCm = Loaded.Processed.Height * NewCmPerPix;
			// Calibrations over 1000 cm on a side, or over 100000 cm² in area, are refused. The
			// points are rolled back to the last accepted pair and measured again, or cleared if
			// none was ever accepted.
			if (WidthCm > 1000 || HeightCm > 1000 || WidthCm * HeightCm > 100000)
			{
				MessageBox.Show("This calibration would result in an image spanning too many pages");
				if (CalPointsOk != null)
				{
					Loaded.CalPoint = (PointF[])CalPointsOk.Clone();
					UpdateCalDistPx();
				}
				else
				{
					Loaded.CalPoint[0].X = Loaded.CalPoint[1].X = Loaded.Invalid_cal;
				}
				return false;
			}

			Loaded.CalCmPerPix = NewCmPerPix;
			// The accepted points are copied, here and on rollback, so later dragging cannot
			// change the rollback copy.
			CalPointsOk = (PointF[])Loaded.CalPoint.Clone();
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus, status bar, scrollbars and display area, and wires the handlers.
		/// Several items share a handler that tells them apart by sender: the three unit items,
		/// resolution and pixel pitch, the four ink-saver items, and the two grid toggles.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.statusStrip1 = new StatusStrip();
			this.StatusBar_Zoom = new ToolStripStatusLabel();
			this.StatusBar_selection = new ToolStripStatusLabel();
			this.StatusBar_Cal = new ToolStripStatusLabel();
			this.StatusBar_action = new ToolStripStatusLabel();
			this.menuStrip1 = new MenuStrip();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this.openToolStripMenuItem = new ToolStripMenuItem();
			this.closeToolStripMenuItem = new ToolStripMenuItem();
			this.saveAsBigPrintFileToolStripMenuItem = new ToolStripMenuItem();
			this.saveImageAsToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripPasteImage = new ToolStripMenuItem();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.viewToolStripMenuItem = new ToolStripMenuItem();
			this.oneToOnePixelToolStripMenuItem = new ToolStripMenuItem();
			this.zoomInToolStripMenuItem = new ToolStripMenuItem();
			this.zoomOutToolStripMenuItem = new ToolStripMenuItem();
			this.fitToScreenToolStripMenuItem = new ToolStripMenuItem();
			this.actualSizeToolStripMenuItem = new ToolStripMenuItem();
			this.enterMonitorSizeToolStripMenuItem = new ToolStripMenuItem();
			this.unitsToolStripMenuItem = new ToolStripMenuItem();
			this.inchesToolStripMenuItem = new ToolStripMenuItem();
			this.centimetersToolStripMenuItem = new ToolStripMenuItem();
			this.millimetersToolStripMenuItem = new ToolStripMenuItem();
			this.imageToolStripMenuItem = new ToolStripMenuItem();
			this.calibrateImageScale = new ToolStripMenuItem();
			this.enterImageResolutionToolStripMenuItem = new ToolStripMenuItem();
			this.pixelPitchToolStripMenuItem = new ToolStripMenuItem();
			this.measureToolStripMenuItem = new ToolStripMenuItem();
			this.selectToolStripMenuItem = new ToolStripMenuItem();
			this.cropToolStripMenuItem = new ToolStripMenuItem();
			this.undoCropToolStripMenuItem = new ToolStripMenuItem();
			this.adjustColorsToolStripMenuItem = new ToolStripMenuItem();
			this.printToolStripMenuItem = new ToolStripMenuItem();
			this.landscapeToolStripMenuItem = new ToolStripMenuItem();
			this.printSettingsToolStripMenuItem = new ToolStripMenuItem();
			this.printPreviewToolStripMenuItem = new ToolStripMenuItem();
			this.printToolStripMenuItem1 = new ToolStripMenuItem();
			this.gridToolStripMenuItem = new ToolStripMenuItem();
			this.horizVertGridToolStripMenuItem = new ToolStripMenuItem();
			this.diagnoalGridToolStripMenuItem = new ToolStripMenuItem();
			this.customizeToolStripMenuItem = new ToolStripMenuItem();
			this.inkSaverToolStripMenuItem = new ToolStripMenuItem();
			this.normalColorsToolStripMenuItem = new ToolStripMenuItem();
			this.lightenAreasToolStripMenuItem = new ToolStripMenuItem();
			this.lightenMoreToolStripMenuItem = new ToolStripMenuItem();
			this.customToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.tutorialToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem1 = new ToolStripMenuItem();
			this.checkUpdatesToolStripMenuItem = new ToolStripMenuItem();
			this.aboutToolStripMenuItem = new ToolStripMenuItem();
			this.buyToolStripMenuItem = new ToolStripMenuItem();
			this.hScrollBar = new HScrollBar();
			this.vScrollBar = new VScrollBar();
			this.myDispArea = new DisplayArea();
			this.autocropToolStripMenuItem = new ToolStripMenuItem();
			this.statusStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.StatusBar_Zoom,
				this.StatusBar_selection,
				this.StatusBar_Cal,
				this.StatusBar_action});
			this.statusStrip1.Location = new Point(0, 516);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(664, 23);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// StatusBar_Zoom
			// 
			this.StatusBar_Zoom.Name = "StatusBar_Zoom";
			this.StatusBar_Zoom.Size = new Size(33, 18);
			this.StatusBar_Zoom.Text = "Zoom";
			// 
			// StatusBar_selection
			// 
			this.StatusBar_selection.AutoSize = false;
			this.StatusBar_selection.Name = "StatusBar_selection";
			this.StatusBar_selection.Size = new Size(180, 18);
			this.StatusBar_selection.Text = "(No selection)";
			// 
			// StatusBar_Cal
			// 
			this.StatusBar_Cal.AutoSize = false;
			this.StatusBar_Cal.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.StatusBar_Cal.Name = "StatusBar_Cal";
			this.StatusBar_Cal.Size = new Size(115, 18);
			this.StatusBar_Cal.Text = "State";
			// 
			// StatusBar_action
			// 
			this.StatusBar_action.AutoSize = false;
			this.StatusBar_action.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.StatusBar_action.Name = "StatusBar_action";
			this.StatusBar_action.Size = new Size(180, 18);
			this.StatusBar_action.Text = "Action";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.viewToolStripMenuItem,
				this.imageToolStripMenuItem,
				this.printToolStripMenuItem,
				this.gridToolStripMenuItem,
				this.inkSaverToolStripMenuItem,
				this.helpToolStripMenuItem,
				this.buyToolStripMenuItem});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(664, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.openToolStripMenuItem,
				this.closeToolStripMenuItem,
				this.saveAsBigPrintFileToolStripMenuItem,
				this.saveImageAsToolStripMenuItem,
				this.toolStripPasteImage,
				this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new Size(168, 22);
			this.openToolStripMenuItem.Text = "&Open";
			this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new Size(168, 22);
			this.closeToolStripMenuItem.Text = "&Close";
			this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// saveAsBigPrintFileToolStripMenuItem
			// 
			this.saveAsBigPrintFileToolStripMenuItem.Name = "saveAsBigPrintFileToolStripMenuItem";
			this.saveAsBigPrintFileToolStripMenuItem.Size = new Size(168, 22);
			this.saveAsBigPrintFileToolStripMenuItem.Text = "Save as BigPrint file";
			this.saveAsBigPrintFileToolStripMenuItem.Click += new EventHandler(this.saveAsBigPrintFileToolStripMenuItem_Click);
			// 
			// saveImageAsToolStripMenuItem
			// 
			this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
			this.saveImageAsToolStripMenuItem.Size = new Size(168, 22);
			this.saveImageAsToolStripMenuItem.Text = "Save image &as";
			this.saveImageAsToolStripMenuItem.Click += new EventHandler(this.saveImageAsToolStripMenuItem_Click);
			// 
			// toolStripPasteImage
			// 
			this.toolStripPasteImage.Name = "toolStripPasteImage";
			this.toolStripPasteImage.Size = new Size(168, 22);
			this.toolStripPasteImage.Text = "&Paste image";
			this.toolStripPasteImage.Click += new EventHandler(this.toolStripPasteImage_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new Size(168, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.oneToOnePixelToolStripMenuItem,
				this.zoomInToolStripMenuItem,
				this.zoomOutToolStripMenuItem,
				this.fitToScreenToolStripMenuItem,
				this.actualSizeToolStripMenuItem,
				this.enterMonitorSizeToolStripMenuItem,
				this.unitsToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new Size(41, 20);
			this.viewToolStripMenuItem.Text = "View";
			// 
			// oneToOnePixelToolStripMenuItem
			// 
			this.oneToOnePixelToolStripMenuItem.Name = "oneToOnePixelToolStripMenuItem";
			this.oneToOnePixelToolStripMenuItem.Size = new Size(160, 22);
			this.oneToOnePixelToolStripMenuItem.Text = "1:1 screen pixels";
			this.oneToOnePixelToolStripMenuItem.Click += new EventHandler(this.zoomToMonitorPix_Click);
			// 
			// zoomInToolStripMenuItem
			// 
			this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
			this.zoomInToolStripMenuItem.Size = new Size(160, 22);
			this.zoomInToolStripMenuItem.Text = "Zoom in (+)";
			this.zoomInToolStripMenuItem.Click += new EventHandler(this.zoomInToolStripMenuItem_Click);
			// 
			// zoomOutToolStripMenuItem
			// 
			this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
			this.zoomOutToolStripMenuItem.Size = new Size(160, 22);
			this.zoomOutToolStripMenuItem.Text = "Zoom out (-)";
			this.zoomOutToolStripMenuItem.Click += new EventHandler(this.zoomOutToolStripMenuItem_Click);
			// 
			// fitToScreenToolStripMenuItem
			// 
			this.fitToScreenToolStripMenuItem.Name = "fitToScreenToolStripMenuItem";
			this.fitToScreenToolStripMenuItem.Size = new Size(160, 22);
			this.fitToScreenToolStripMenuItem.Text = "Fit to screen";
			this.fitToScreenToolStripMenuItem.Click += new EventHandler(this.fitToScreenToolStripMenuItem_Click);
			// 
			// actualSizeToolStripMenuItem
			// 
			this.actualSizeToolStripMenuItem.Name = "actualSizeToolStripMenuItem";
			this.actualSizeToolStripMenuItem.Size = new Size(160, 22);
			this.actualSizeToolStripMenuItem.Text = "Actual size";
			this.actualSizeToolStripMenuItem.Click += new EventHandler(this.actualSizeToolStripMenuItem1_Click);
			// 
			// enterMonitorSizeToolStripMenuItem
			// 
			this.enterMonitorSizeToolStripMenuItem.Name = "enterMonitorSizeToolStripMenuItem";
			this.enterMonitorSizeToolStripMenuItem.Size = new Size(160, 22);
			this.enterMonitorSizeToolStripMenuItem.Text = "Enter monitor size";
			this.enterMonitorSizeToolStripMenuItem.Click += new EventHandler(this.enterMonitorSizeToolStripMenuItem_Click);
			// 
			// unitsToolStripMenuItem
			// 
			this.unitsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.inchesToolStripMenuItem,
				this.centimetersToolStripMenuItem,
				this.millimetersToolStripMenuItem});
			this.unitsToolStripMenuItem.Name = "unitsToolStripMenuItem";
			this.unitsToolStripMenuItem.Size = new Size(160, 22);
			this.unitsToolStripMenuItem.Text = "Units";
			this.unitsToolStripMenuItem.DropDownOpening += new EventHandler(this.unitsToolStripMenuItem_DropDownOpening);
			// 
			// inchesToolStripMenuItem
			// 
			this.inchesToolStripMenuItem.Name = "inchesToolStripMenuItem";
			this.inchesToolStripMenuItem.Size = new Size(132, 22);
			this.inchesToolStripMenuItem.Text = "Inches";
			this.inchesToolStripMenuItem.Click += new EventHandler(this.unitsChangeMenuItem_Click);
			// 
			// centimetersToolStripMenuItem
			// 
			this.centimetersToolStripMenuItem.Name = "centimetersToolStripMenuItem";
			this.centimetersToolStripMenuItem.Size = new Size(132, 22);
			this.centimetersToolStripMenuItem.Text = "Centimeters";
			this.centimetersToolStripMenuItem.Click += new EventHandler(this.unitsChangeMenuItem_Click);
			// 
			// millimetersToolStripMenuItem
			// 
			this.millimetersToolStripMenuItem.Name = "millimetersToolStripMenuItem";
			this.millimetersToolStripMenuItem.Size = new Size(132, 22);
			this.millimetersToolStripMenuItem.Text = "Millimeters";
			this.millimetersToolStripMenuItem.Click += new EventHandler(this.unitsChangeMenuItem_Click);
			// 
			// imageToolStripMenuItem
			// 
			this.imageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.calibrateImageScale,
				this.enterImageResolutionToolStripMenuItem,
				this.pixelPitchToolStripMenuItem,
				this.measureToolStripMenuItem,
				this.selectToolStripMenuItem,
				this.cropToolStripMenuItem,
				this.undoCropToolStripMenuItem,
				this.adjustColorsToolStripMenuItem,
				this.autocropToolStripMenuItem});
			this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
			this.imageToolStripMenuItem.Size = new Size(49, 20);
			this.imageToolStripMenuItem.Text = "Image";
			this.imageToolStripMenuItem.Click += new EventHandler(this.imageToolStripMenuItem_Click);
			// 
			// calibrateImageScale
			// 
			this.calibrateImageScale.Name = "calibrateImageScale";
			this.calibrateImageScale.Size = new Size(202, 22);
			this.calibrateImageScale.Text = "Calibrate scale by distance";
			this.calibrateImageScale.Click += new EventHandler(this.setScaleByDistanceToolstripMenuItem_Click);
			// 
			// enterImageResolutionToolStripMenuItem
			// 
			this.enterImageResolutionToolStripMenuItem.Name = "enterImageResolutionToolStripMenuItem";
			this.enterImageResolutionToolStripMenuItem.Size = new Size(202, 22);
			this.enterImageResolutionToolStripMenuItem.Text = "Enter image resolution";
			this.enterImageResolutionToolStripMenuItem.Click += new EventHandler(this.enterImageResolutionToolStripMenuItem_Click);
			// 
			// pixelPitchToolStripMenuItem
			// 
			this.pixelPitchToolStripMenuItem.Name = "pixelPitchToolStripMenuItem";
			this.pixelPitchToolStripMenuItem.Size = new Size(202, 22);
			this.pixelPitchToolStripMenuItem.Text = "Enter pixel pitch";
			this.pixelPitchToolStripMenuItem.Click += new EventHandler(this.enterImageResolutionToolStripMenuItem_Click);
			// 
			// measureToolStripMenuItem
			// 
			this.measureToolStripMenuItem.Name = "measureToolStripMenuItem";
			this.measureToolStripMenuItem.Size = new Size(202, 22);
			this.measureToolStripMenuItem.Text = "Measure image";
			this.measureToolStripMenuItem.Click += new EventHandler(this.measureToolStripMenuItem_Click);
			// 
			// selectToolStripMenuItem
			// 
			this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
			this.selectToolStripMenuItem.Size = new Size(202, 22);
			this.selectToolStripMenuItem.Text = "Select";
			this.selectToolStripMenuItem.Click += new EventHandler(this.selectToolStripMenuItem_Click);
			// 
			// cropToolStripMenuItem
			// 
			this.cropToolStripMenuItem.Name = "cropToolStripMenuItem";
			this.cropToolStripMenuItem.Size = new Size(202, 22);
			this.cropToolStripMenuItem.Text = "Crop";
			this.cropToolStripMenuItem.Click += new EventHandler(this.cropToolStripMenuItem_Click);
			// 
			// undoCropToolStripMenuItem
			// 
			this.undoCropToolStripMenuItem.Name = "undoCropToolStripMenuItem";
			this.undoCropToolStripMenuItem.Size = new Size(202, 22);
			this.undoCropToolStripMenuItem.Text = "Undo crop";
			this.undoCropToolStripMenuItem.Click += new EventHandler(this.undoCropToolStripMenuItem_Click);
			// 
			// adjustColorsToolStripMenuItem
			// 
			this.adjustColorsToolStripMenuItem.Name = "adjustColorsToolStripMenuItem";
			this.adjustColorsToolStripMenuItem.Size = new Size(202, 22);
			this.adjustColorsToolStripMenuItem.Text = "Adjust colors";
			this.adjustColorsToolStripMenuItem.Click += new EventHandler(this.adjustColorsToolStripMenuItem_Click);
			// 
			// printToolStripMenuItem
			// 
			this.printToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.landscapeToolStripMenuItem,
				this.printSettingsToolStripMenuItem,
				this.printPreviewToolStripMenuItem,
				this.printToolStripMenuItem1});
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Size = new Size(41, 20);
			this.printToolStripMenuItem.Text = "Print";
			// 
			// landscapeToolStripMenuItem
			// 
			this.landscapeToolStripMenuItem.Name = "landscapeToolStripMenuItem";
			this.landscapeToolStripMenuItem.Size = new Size(180, 22);
			this.landscapeToolStripMenuItem.Text = "Landscape orientation";
			this.landscapeToolStripMenuItem.Click += new EventHandler(this.landscapeToolStripMenuItem_Click);
			// 
			// printSettingsToolStripMenuItem
			// 
			this.printSettingsToolStripMenuItem.Name = "printSettingsToolStripMenuItem";
			this.printSettingsToolStripMenuItem.Size = new Size(180, 22);
			this.printSettingsToolStripMenuItem.Text = "Print settings";
			this.printSettingsToolStripMenuItem.Click += new EventHandler(this.printSettingsToolStripMenuItem_Click);
			// 
			// printPreviewToolStripMenuItem
			// 
			this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			this.printPreviewToolStripMenuItem.Size = new Size(180, 22);
			this.printPreviewToolStripMenuItem.Text = "Print preview";
			this.printPreviewToolStripMenuItem.Click += new EventHandler(this.printPreviewToolStripMenuItem_Click);
			// 
			// printToolStripMenuItem1
			// 
			this.printToolStripMenuItem1.Name = "printToolStripMenuItem1";
			this.printToolStripMenuItem1.Size = new Size(180, 22);
			this.printToolStripMenuItem1.Text = "Print";
			this.printToolStripMenuItem1.Click += new EventHandler(this.printToolStripMenuItem1_Click);
			// 
			// gridToolStripMenuItem
			// 
			this.gridToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.horizVertGridToolStripMenuItem,
				this.diagnoalGridToolStripMenuItem,
				this.customizeToolStripMenuItem});
			this.gridToolStripMenuItem.Name = "gridToolStripMenuItem";
			this.gridToolStripMenuItem.Size = new Size(38, 20);
			this.gridToolStripMenuItem.Text = "Grid";
			// 
			// horizVertGridToolStripMenuItem
			// 
			this.horizVertGridToolStripMenuItem.Name = "horizVertGridToolStripMenuItem";
			this.horizVertGridToolStripMenuItem.Size = new Size(143, 22);
			this.horizVertGridToolStripMenuItem.Text = "Horiz/Vert grid";
			this.horizVertGridToolStripMenuItem.Click += new EventHandler(this.horizVertDiagGridToolStripMenuItem_Click);
			// 
			// diagnoalGridToolStripMenuItem
			// 
			this.diagnoalGridToolStripMenuItem.Name = "diagnoalGridToolStripMenuItem";
			this.diagnoalGridToolStripMenuItem.Size = new Size(143, 22);
			this.diagnoalGridToolStripMenuItem.Text = "Diagonal grid";
			this.diagnoalGridToolStripMenuItem.Click += new EventHandler(this.horizVertDiagGridToolStripMenuItem_Click);
			// 
			// customizeToolStripMenuItem
			// 
			this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
			this.customizeToolStripMenuItem.Size = new Size(143, 22);
			this.customizeToolStripMenuItem.Text = "Customize";
			this.customizeToolStripMenuItem.Click += new EventHandler(this.gridToolStripMenuItem_Click);
			// 
			// inkSaverToolStripMenuItem
			// 
			this.inkSaverToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.normalColorsToolStripMenuItem,
				this.lightenAreasToolStripMenuItem,
				this.lightenMoreToolStripMenuItem,
				this.customToolStripMenuItem});
			this.inkSaverToolStripMenuItem.Name = "inkSaverToolStripMenuItem";
			this.inkSaverToolStripMenuItem.Size = new Size(65, 20);
			this.inkSaverToolStripMenuItem.Text = "Ink Saver";
			// 
			// normalColorsToolStripMenuItem
			// 
			this.normalColorsToolStripMenuItem.Name = "normalColorsToolStripMenuItem";
			this.normalColorsToolStripMenuItem.Size = new Size(139, 22);
			this.normalColorsToolStripMenuItem.Text = "Normal colors";
			this.normalColorsToolStripMenuItem.Click += new EventHandler(this.InkSaverMenuItem_Click);
			// 
			// lightenAreasToolStripMenuItem
			// 
			this.lightenAreasToolStripMenuItem.Name = "lightenAreasToolStripMenuItem";
			this.lightenAreasToolStripMenuItem.Size = new Size(139, 22);
			this.lightenAreasToolStripMenuItem.Text = "Lighten areas";
			this.lightenAreasToolStripMenuItem.Click += new EventHandler(this.InkSaverMenuItem_Click);
			// 
			// lightenMoreToolStripMenuItem
			// 
			this.lightenMoreToolStripMenuItem.Name = "lightenMoreToolStripMenuItem";
			this.lightenMoreToolStripMenuItem.Size = new Size(139, 22);
			this.lightenMoreToolStripMenuItem.Text = "Lighten more";
			this.lightenMoreToolStripMenuItem.Click += new EventHandler(this.InkSaverMenuItem_Click);
			// 
			// customToolStripMenuItem
			// 
			this.customToolStripMenuItem.Name = "customToolStripMenuItem";
			this.customToolStripMenuItem.Size = new Size(139, 22);
			this.customToolStripMenuItem.Text = "Custom";
			this.customToolStripMenuItem.Click += new EventHandler(this.InkSaverMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.tutorialToolStripMenuItem,
				this.helpToolStripMenuItem1,
				this.checkUpdatesToolStripMenuItem,
				this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new Size(40, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// tutorialToolStripMenuItem
			// 
			this.tutorialToolStripMenuItem.Name = "tutorialToolStripMenuItem";
			this.tutorialToolStripMenuItem.Size = new Size(162, 22);
			this.tutorialToolStripMenuItem.Text = "Tutorial";
			this.tutorialToolStripMenuItem.Click += new EventHandler(this.tutorialToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem1
			// 
			this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
			this.helpToolStripMenuItem1.Size = new Size(162, 22);
			this.helpToolStripMenuItem1.Text = "Help";
			this.helpToolStripMenuItem1.Click += new EventHandler(this.helpMenu_Click);
			// 
			// checkUpdatesToolStripMenuItem
			// 
			this.checkUpdatesToolStripMenuItem.Name = "checkUpdatesToolStripMenuItem";
			this.checkUpdatesToolStripMenuItem.Size = new Size(162, 22);
			this.checkUpdatesToolStripMenuItem.Text = "Check for updates";
			this.checkUpdatesToolStripMenuItem.Click += new EventHandler(this.checkUpdatesToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new Size(162, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// buyToolStripMenuItem
			// 
			this.buyToolStripMenuItem.Name = "buyToolStripMenuItem";
			this.buyToolStripMenuItem.Size = new Size(37, 20);
			this.buyToolStripMenuItem.Text = "Buy";
			this.buyToolStripMenuItem.Click += new EventHandler(this.buyToolStripMenuItem_Click);
			// 
			// hScrollBar
			// 
			this.hScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.hScrollBar.Location = new Point(0, 500);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new Size(647, 16);
			this.hScrollBar.TabIndex = 3;
			this.hScrollBar.ValueChanged += new EventHandler(this.hScrollBar_ValueChanged);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
			this.vScrollBar.Location = new Point(648, 24);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new Size(16, 470);
			this.vScrollBar.TabIndex = 4;
			this.vScrollBar.ValueChanged += new EventHandler(this.vScrollBar_ValueChanged);
			// 
			// myDispArea
			// 
			this.myDispArea.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.myDispArea.ColumnCount = 1;
			this.myDispArea.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.myDispArea.Location = new Point(0, 24);
			this.myDispArea.Margin = new Padding(0);
			this.myDispArea.Name = "myDispArea";
			this.myDispArea.RowCount = 1;
			this.myDispArea.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.myDispArea.Size = new Size(647, 476);
			this.myDispArea.TabIndex = 5;
			this.myDispArea.Paint += new PaintEventHandler(this.myDisplay_Paint);
			this.myDispArea.MouseMove += new MouseEventHandler(this.myDisplay_MouseMove);
			this.myDispArea.MouseDown += new MouseEventHandler(this.myDisplay_MouseDown);
			this.myDispArea.MouseUp += new MouseEventHandler(this.myDisplay_MouseUp);
			this.myDispArea.SizeChanged += new EventHandler(this.myDisplay_Resize);
			// 
			// autocropToolStripMenuItem
			// 
			this.autocropToolStripMenuItem.Name = "autocropToolStripMenuItem";
			this.autocropToolStripMenuItem.Size = new Size(202, 22);
			this.autocropToolStripMenuItem.Text = "Auto-crop";
			this.autocropToolStripMenuItem.Click += new EventHandler(this.autocropToolStripMenuItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(664, 539);
			this.Controls.Add(this.myDispArea);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.Text = "BigPrint";
			this.Load += new EventHandler(this.MainForm_Load);
			this.Activated += new EventHandler(this.MainForm_Activated);
			this.DragDrop += new DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
			this.KeyPress += new KeyPressEventHandler(this.MainForm_KeyPress);
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Console mode: Args[1] is the input, the middle arguments are steps run in order ("acrop"
		/// auto-crops, "colors" balances colours, anything else is printed and skipped), and the
		/// last argument is the PNG output. Returns −1 with fewer than three arguments, otherwise
		/// 0.
		/// </summary>
		public static int CmdLineMode(string[] Args)
		{
			if (Args.Length < 3)
			{
				Console.WriteLine("Syntas: bigprint -cl infile <do> <do> <do> .... outfile");
				return -1;
			}
			Console.Write("Loading {0}", Args[1]);
			// The settings put in the defaults (gamma, colour multipliers) that processing needs.
			settings.LoadSettings();
			// The 1x1 start bitmap the window's constructor sets; a project file's restore reads it.
			Loaded.Processed = new Bitmap(1, 1);
			Loaded.LoadImageDo(Args[1], null);
			// The calibration points are reset to unset, because the display code treats Invalid_cal
			// as unset.
			Loaded.CalPoint = new PointF[2];
			Loaded.CalPoint[0].X = Loaded.Invalid_cal;
			Loaded.CalPoint[1].X = Loaded.Invalid_cal;
			int i;
			for (i = 2; i < Args.Length - 1; i++)
			{
				string Arg = Args[i];
				Console.WriteLine("Argument {0}", Arg);
				switch (Arg)
				{
					case "acrop":
						// Auto-crop searches the whole source bitmap, so the result is absolute
						// and becomes the crop directly.
						Rectangle WholeImage = new Rectangle(new Point(0, 0), Loaded.Bitmap.Size);
						Rectangle CropRect = Process.AutoCrop(Loaded.Bitmap, WholeImage);
						Console.WriteLine("Auto-crop {0}", CropRect);
						Loaded.CurrentCropping = CropRect;
						Process.ProcessBitmap(out Loaded.Processed, Loaded.Bitmap, CropRect);
						break;
					case "colors":
						// With no selection, the neutral balance is taken over the current crop.
						Console.WriteLine("color adjust");
						ColorBalance.SetNeutral(Process.AverageValues(Loaded.Bitmap, Loaded.CurrentCropping));
						Process.ProcessBitmap(out Loaded.Processed, Loaded.Bitmap, Loaded.CurrentCropping);
						break;
				}
			}
			Loaded.WriteAsBitmapFile(Args[Args.Length - 1], "image/png", 100);
			Console.WriteLine("all done");
			return 0;
		}

		/// <summary>
		/// Loaded gets a default scale, a 1×1 image, two crosshair slots and an empty crop history
		/// before the controls exist, so sizing and painting code run during setup has values to
		/// read.
		/// </summary>
		public MainForm(string FileName)
		{
			InitialOpen = FileName;
			Loaded.CalCmPerPix = 0.05;
			Loaded.Processed = new Bitmap(1, 1);
			Loaded.CalPoint = new PointF[2];
			MainFormS = this;
			Loaded.PreviousCroppings = new Rectangle[0];
			InitializeComponent();
			// The wheel handler is attached to the form rather than the display area.
			this.MouseWheel += myDisplay_MouseWheel;
			undoCropToolStripMenuItem.Enabled = false;
			if (Verify.Licensee.IsFullVersion)
			{
				buyToolStripMenuItem.Visible = false;
			}
			AllowDrop = true;
		}

		/// <summary>
		/// Loads a file, or clipboard data when clipboard is given; a null name (Close) ends up
		/// showing no image. Every call returns to fit-to-screen and shows the Image and Ink Saver
		/// menus only when an image loaded.
		/// </summary>
		private void LoadImage(string FileName, System.Windows.Forms.IDataObject clipboard)
		{
			bool HaveAnImage;
			if (Loaded.LoadImageDo(FileName, clipboard))
			{
				Text = FileName + " - BigPrint - " + Verify.Licensee.Name;
				UpdateCalDistPx();
				UpdateCalStatusText();
				HaveAnImage = true;
				measureToolStripMenuItem.Checked = Loaded.MeasureMode;
			}
			else
			{
				Text = "BigPrint";
				Text = FileName + "(no file opened) - BigPrint - " + Verify.Licensee.Name;
				StatusBar_Cal.Text = "No image loaded";
				HaveAnImage = false;
			}
			Zoom = ZoomMode.ToFit;
			SetScale(0);
			imageToolStripMenuItem.Visible = HaveAnImage;
			inkSaverToolStripMenuItem.Visible = HaveAnImage;
			// Colour adjustment and auto-crop are offered only when Program.TestFeatures is set.
			adjustColorsToolStripMenuItem.Visible = Program.TestFeatures;
			autocropToolStripMenuItem.Visible = Program.TestFeatures;
		}

		private void toolStripPasteImage_Click(System.Object sender, System.EventArgs e)
		{

			IDataObject data = Clipboard.GetDataObject();

			// Mono gives null for an empty clipboard.
			if (data != null && data.GetDataPresent(DataFormats.Bitmap))
			{
				LoadImage("<clipboard>", data);
				return;
			}

			MessageBox.Show(this, "Cipboard does not cointain a bitmap" + "\n" + "Select a bitmap in another program" + "\n" + "then \"Copy\" from that program's menu", "bigprint", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// ToFit must recompute the scale for the new size; other modes keep the scale and only
		/// rescale the scrollbars.
		/// </summary>
		private void myDisplay_Resize(object sender, System.EventArgs e)
		{
			if (Zoom == ZoomMode.ToFit)
			{
				SetScale(0);
			}
			else
			{
				UpdateScrollbars();
			}
		}

		/// <summary>
		/// Static entry for code without a form reference; before the form exists, the new layout
		/// is dropped.
		/// </summary>
		public static void NewPageBoundaries_interface(PageEdgesPx PixEdges)
		{

			if (MainFormS != null)
			{
				MainFormS.NewPageBoundaries(PixEdges);
			}
		}

		/// <summary>
		/// Rebuilds the processed image from the source with the current crop, after settings that
		/// affect processing change; with no source bitmap it does nothing.
		/// </summary>
		public static void ReprocessBitmap()
		{

			if (Loaded.Bitmap != null)
			{
				Process.ProcessBitmap(out Loaded.Processed, Loaded.Bitmap, Loaded.CurrentCropping);
				if (MainFormS != null)
					MainFormS.myDispArea.Refresh();
			}
		}



		/// <summary>
		/// Hit-tests the mouse and sets MousePoint, MouseImagePos, the MouseOver flags, the cursor
		/// and the status text. Later checks override earlier ones: select-or-pan is the default,
		/// selection edges override it, a crosshair within 5 pixels overrides those, and
		/// point-setting mode overrides everything.
		/// </summary>
		private void UpdateMousePos()
		{
			MouseActions NewAction;
			MousePoint = myDispArea.PointToClient(Control.MousePosition);
			// Selecting is the default when select mode is on, when there is nothing to scroll, or
			// with Shift alone held; otherwise a drag pans.
			if (SelectMode || ((! hScrollBar.Enabled && ! vScrollBar.Enabled) || ModifierKeys == Keys.Shift))
			{
				NewAction = MouseActions.Sel_area;
			}
			else
			{
				NewAction = MouseActions.Pan_image;
			}

			MouseOver.Window = ClientRectangle.Contains(MousePoint);
			MouseImagePos.X = (MousePoint.X - XDisplayOffset) / DisplayScale;
			MouseImagePos.Y = (MousePoint.Y - YDisplayOffset) / DisplayScale;
			MouseOver.Image = MouseOver.Window;
			if (MouseImagePos.X < 0 || MouseImagePos.X > Loaded.Processed.Width)
			{
				MouseOver.Image = false;
			}
			if (MouseImagePos.Y < 0 || MouseImagePos.Y > Loaded.Processed.Height)
			{
				MouseOver.Image = false;
			}

			if ((vScrollBar.Enabled || hScrollBar.Enabled) && ! SelectMode)
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				Cursor = Cursors.Arrow;
			}

			MouseOver.OnSelection = false;
			if (Loaded.SelectPoints.Active)
			{
				var r = SelectCoordToDispRect();
				// The edge zone reaches 3 pixels outside the outline as well as 3 inside it.
				if (! ((MousePoint.X < r.X - 3 || MousePoint.X > r.Right + 3 || MousePoint.Y < r.Y - 3 || MousePoint.Y > r.Bottom + 3)))
				{
					MouseOver.OnSelection = true;
					MouseOver.s_left = MousePoint.X <= r.X + 3;
					MouseOver.s_right = MousePoint.X >= r.Right - 3;
					MouseOver.s_top = MousePoint.Y <= r.Top + 3;
					MouseOver.s_bottom = MousePoint.Y >= r.Bottom - 3;


					if (MouseOver.s_top)
					{

						if (MouseOver.s_left)
						{
							Cursor = Cursors.SizeNWSE;
						}
						else if (MouseOver.s_right)
						{
							Cursor = Cursors.SizeNESW;
						}
						else
						{
							Cursor = Cursors.SizeNS;
						}

						NewAction = MouseActions.Change_sel;
					}
					else if (MouseOver.s_bottom)
					{
						if (MouseOver.s_left)
						{
							Cursor = Cursors.SizeNESW;
						}
						else if (MouseOver.s_right)
						{
							Cursor = Cursors.SizeNWSE;
						}
						else
						{
							Cursor = Cursors.SizeNS;
						}
						NewAction = MouseActions.Change_sel;
					}
					else if (MouseOver.s_left || MouseOver.s_right)
					{
						Cursor = Cursors.SizeWE;
						NewAction = MouseActions.Change_sel;
					}
				}
				// A width-only drag becomes a two-axis drag once the mouse leaves above or below:
				// y1 is anchored on the far edge so y2 can follow the mouse. Example: edges at y
				// 50 and 120 with the mouse above give y1 = 120.
				if (DragMode == DragModes.Select_W)
				{
					if (MousePoint.Y < r.Top)
					{
						Loaded.SelectPoints.y1 = Math.Max(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);
						DragMode = DragModes.Select_WH;
					}
					if (MousePoint.Y > r.Bottom)
					{
						Loaded.SelectPoints.y1 = Math.Min(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);
						DragMode = DragModes.Select_WH;
					}
				}
				else if (DragMode == DragModes.Select_H)
				{
					if (MousePoint.X < r.Left)
					{
						Loaded.SelectPoints.x1 = Math.Max(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2);
						DragMode = DragModes.Select_WH;
					}
					if (MousePoint.X > r.Right)
					{
						Loaded.SelectPoints.x1 = Math.Min(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2);
						DragMode = DragModes.Select_WH;
					}
				}
			}

			MouseOver.OnCalPoint = - 1;
			int i;
			int x;
			int y;
			for (i = 0; i < 2; i++)
			{
				// Index 1 is tested last, so when both crosshairs are within reach the second one
				// is picked.
				if (Loaded.CalPoint[i].X != Loaded.Invalid_cal)
				{

					x = (int)(Loaded.CalPoint[i].X * DisplayScale + XDisplayOffset);
					y = (int)(Loaded.CalPoint[i].Y * DisplayScale + YDisplayOffset);
					if ((Math.Abs(x - MousePoint.X) <= 5) && Math.Abs(y - MousePoint.Y) <= 5)
					{
						Cursor = Cursors.Arrow;
						MouseOver.OnCalPoint = i;
						NewAction = MouseActions.Drag_Point;
					}
				}
			}

			if (SetPointsMode)
			{
				// In point-setting mode the first press sets point 0 until it exists, and later
				// presses set point 1.
				if (Loaded.CalPoint[0].X == Loaded.Invalid_cal)
				{
					NewAction = MouseActions.Set_p1;
				}
				else
				{
					NewAction = MouseActions.Set_p2;
				}
			}
			// The status text is written only when the action changes, not on every mouse move.
			if (MouseOver.Action != NewAction)
			{
				MouseOver.Action = NewAction;
				Debug.Print("Message {0}", NewAction);
				switch (NewAction)
				{
					case MouseActions.Set_p1:
						StatusBar_action.Text = "Set first point";
						break;
					case MouseActions.Set_p2:
						StatusBar_action.Text = "Set second point";
						break;
					case MouseActions.Drag_Point:
						StatusBar_action.Text = "Drag crosshair";
						break;
					case MouseActions.Sel_area:
						StatusBar_action.Text = "Use mouse to select area";
						break;
					case MouseActions.Change_sel:
						StatusBar_action.Text = "Use mouse to change selection";
						break;
					case MouseActions.Pan_image:
						StatusBar_action.Text = "Use mouse to pan image";
						break;
				}
			}

		}

		/// <summary>
		/// Straight-line pixel distance between the crosshairs; left unchanged while either is
		/// unset. Example: (0,0) and (30,40) give 50.
		/// </summary>
		private void UpdateCalDistPx()
		{
			if (Loaded.CalPoint[0].X > Loaded.Invalid_cal && Loaded.CalPoint[1].X > Loaded.Invalid_cal)
			{
				Loaded.CalDistPx = Math.Sqrt(Math.Pow(Loaded.CalPoint[0].X - Loaded.CalPoint[1].X, 2) + Math.Pow(Loaded.CalPoint[0].Y - Loaded.CalPoint[1].Y, 2));
			}
		}

		/// <summary>
		/// Shows the zoom as a percentage, and the scale as either the entered distance against its
		/// pixel length or the pixel count of one user unit.
		/// </summary>
		private void UpdateCalStatusText()
		{
			StatusBar_Zoom.Text = string.Format("Zoom:{0:0.0}%  ", DisplayScale * 100);
			if (Loaded.CalDistCm > 0)
			{
				StatusBar_Cal.Text = string.Format("{0:0.0}px = ", Loaded.CalDistPx) + Program.FormatDist(Loaded.CalDistCm);
			}
			else
			{
				StatusBar_Cal.Text = string.Format("{0:0.0}px = ", Program.UnitSize(Program.UserUnitsCurrent) / Loaded.CalCmPerPix) + Program.FormatDist(Program.UnitSize(Program.UserUnitsCurrent));
			}
		}

		/// <summary>
		/// Status text in order of priority: the measured distance when both points are set in
		/// measure mode, otherwise the selection size, otherwise the whole image size, all in the
		/// user's units.
		/// </summary>
		private void UpdateSelectionStatusBar()
		{
			if (Loaded.MeasureMode && Loaded.CalPoint[0].X != Loaded.Invalid_cal && Loaded.CalPoint[1].X != Loaded.Invalid_cal)
			{
				double dist_px;
				double dist_real;
				dist_px = Math.Sqrt(Math.Pow(Loaded.CalPoint[0].X - Loaded.CalPoint[1].X, 2) + Math.Pow(Loaded.CalPoint[0].Y - Loaded.CalPoint[1].Y, 2));
				dist_real = dist_px * Loaded.CalCmPerPix;
				StatusBar_selection.Text = string.Format("Distance: {0}", Program.FormatDist(dist_real));
			}
			else if (Loaded.SelectPoints.Active)
			{
				RectangleF r;
				r = SelectionRectangle();
				StatusBar_selection.Text = string.Format("Selected: {0} x {1}  ", Program.FormatDist(r.Width * Loaded.CalCmPerPix), Program.FormatDist(r.Height * Loaded.CalCmPerPix));
			}
			else
			{
				StatusBar_selection.Text = string.Format("Image: {0} x {1}  ", Program.FormatDist(Loaded.Processed.Width * Loaded.CalCmPerPix), Program.FormatDist(Loaded.Processed.Height * Loaded.CalCmPerPix));
			}
		}

		/// <summary>
		/// Asks for the real distance between the crosshairs and applies it as the scale; returns
		/// false only when the dialog is cancelled, which MouseUp treats as a switch to measuring.
		/// </summary>
		private bool GetCalibrationDist()
		{
			EnterNumber Calibrate = new EnterNumber(NumEnter.Caldist);

			if (Calibrate.ShowDialog() == DialogResult.OK)
			{
				// CalDistPx must already hold the pixel distance between the points; a zero would
				// give an infinite scale, which NewCalCmPerPix then rejects as too large. A refused
				// distance is not kept: the rolled-back points have given CalDistPx again, and their
				// distance at the scale in force comes back with them.
				if (NewCalCmPerPix(Calibrate.CalDistEntered / Loaded.CalDistPx))
				{
					Loaded.CalDistCm = Calibrate.CalDistEntered;
					Loaded.Calstate = Loaded.CalState.Calibrated_dist;
				}
				else if (Loaded.CalPoint[0].X > Loaded.Invalid_cal)
				{
					Loaded.CalDistCm = Loaded.CalDistPx * Loaded.CalCmPerPix;
				}
				UpdateCalStatusText();
				PrintSetup.CalcPagesAcross();
				UpdateSelectionStatusBar();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Carries out the drag chosen at MouseDown; without a drag it only refreshes the hit-test.
		/// </summary>
		private void myDisplay_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			InteractedWith = true;

			switch (DragMode)
			{
				case DragModes.calpoint:
					UpdateMousePos();
					// The old position is invalidated before the move and the new one after it, so
					// the crosshair is erased and drawn again.
					InvalidateCrosshair(DraggingCalPoint);
					Loaded.CalPoint[DraggingCalPoint] = MouseImagePos;
					InvalidateCrosshair(DraggingCalPoint);
					UpdateCalDistPx();
					UpdateCalStatusText();
					if (Loaded.MeasureMode)
					{
						UpdateSelectionStatusBar();
					}
					break;
				case DragModes.pan:
					// MouseImagePos is not refreshed while panning, so it keeps the image point
					// grabbed at MouseDown, and the scroll is solved to keep that point under the
					// cursor.
					Point NewPos = myDispArea.PointToClient(Control.MousePosition);
					ScrolledX = (int)((MouseImagePos.X + PageEdges.CenteringOffsetX) * DisplayScale - NewPos.X);
					ScrolledY = (int)((MouseImagePos.Y + PageEdges.CenteringOffsetY) * DisplayScale - NewPos.Y);
					UpdateScrollbars();
					break;
				case DragModes.Select_WH:
				case DragModes.Select_W:
				case DragModes.Select_H:
					UpdateMousePos();
					if (DragMode != DragModes.Select_H)
					{
						Loaded.SelectPoints.x2 = (int)MouseImagePos.X;
					}
					if (DragMode != DragModes.Select_W)
					{
						Loaded.SelectPoints.y2 = (int)MouseImagePos.Y;
					}
					BoundSelection();
					UpdateSelectionStatusBar();
					UpdateSelectionRectangleShown();
					break;
				default:
					UpdateMousePos();
					break;
			}
		}

		/// <summary>
		/// Ends any drag. Once both crosshairs exist, it finishes a measurement, or, for a
		/// calibration, requires more than 32 pixels between the points before asking for or
		/// reapplying the distance.
		/// </summary>
		private void myDisplay_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DragMode = DragModes.none;
			if (DraggingCalPoint == 0 && Loaded.CalPoint[1].X == Loaded.Invalid_cal)
			{
				StatusBar_Cal.Text = "Set cal point 2";
			}
			if (DraggingCalPoint >= 0 && Loaded.CalPoint[0].X > Loaded.Invalid_cal && Loaded.CalPoint[1].X > Loaded.Invalid_cal)
			{
				//show distnace between the crosshairs
				UpdateCalDistPx();

				if (Loaded.MeasureMode)
				{
					SetPointsMode = false;
					InvalidateCrosshair(-1);
				}
				else
				{
					// Points 32 image pixels or closer are refused, with CalDistValid cleared so
					// no distance label is drawn.
					if (Loaded.CalDistPx > 32)
					{

						Loaded.CalDistValid = true;
						if (DraggingCalPoint == 1 && SetPointsMode)
						{
							InvalidateCrosshair(-1);
							// Cancelling the distance dialog keeps the points and switches to
							// measuring with them.
							if (! GetCalibrationDist())
							{
								Loaded.MeasureMode = true;
								measureToolStripMenuItem.Checked = Loaded.MeasureMode;
								InvalidateCrosshair(-1);
								StatusBar_Cal.Text = "";
								return;
							}
						}
						else
						{
							// Moving an existing crosshair keeps the entered distance and
							// recomputes the scale. Example: 10 cm over 200 pixels gives 0.05 cm
							// per pixel.
							NewCalCmPerPix(Loaded.CalDistCm / Loaded.CalDistPx);
						}
						UpdateCalStatusText();
						PrintSetup.CalcPagesAcross();
						UpdateSelectionStatusBar();
						// At actual size a new scale changes the zoom, so SetScale runs; other
						// modes just repaint.
						if (Zoom == ZoomMode.ActualSize)
						{
							SetScale(0);
						}
						else
						{
							MainFormS.myDispArea.Refresh();
						}

						SetPointsMode = false;
					}
					else
					{
						MessageBox.Show("Not enough distance between points");
						Loaded.CalDistValid = false;
					}
				}
			}
			DraggingCalPoint = - 1;
		}

		private void openToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			InteractedWith = true;
			OpenFileDialog OpenDialog = new OpenFileDialog();
			OpenDialog.Filter = "Image Files(*.JPG;*.GIF;*.PNG;*.BMP;)|*.JPG;*.GIF;*.PNG;*.BMP;|BigPrint files (*.bpf)|*.bpf|All files (*.*)|*.*";
			OpenDialog.Title = "Open Image";

			if (OpenDialog.ShowDialog() == DialogResult.OK)
			{
				LoadImage(OpenDialog.FileName, null);
			}
		}

		private void closeToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			LoadImage(null, null);
		}

		private void zoomToMonitorPix_Click(System.Object sender, System.EventArgs e)
		{
			SetZoomMode(ZoomMode.ToMonitorPix);
		}

		private void fitToScreenToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			SetZoomMode(ZoomMode.ToFit);
		}

		private void actualSizeToolStripMenuItem1_Click(System.Object sender, System.EventArgs e)
		{
			// The switch still happens, using the default monitor scale until a size is entered.
			if (MonitorSize.UnitsEntered == UnitType.Unknown)
			{
				MessageBox.Show(this, "To make images appear actual size on monitor correctly," + "\n" + "you must enter the monitor size under View->Enter Monitor Size");
			}
			SetZoomMode(ZoomMode.ActualSize);
		}

		/// <summary>
		/// Multiplies the current zoom and leaves fit and fixed modes. Example: 0.5 × 1.25 gives
		/// 0.625.
		/// </summary>
		private void AdjustZoom(float Multiplier)
		{
			SetZoomMode(ZoomMode.Any);
			SetScale(DisplayScale * Multiplier);
		}

		private void myDisplay_MouseWheel(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetZoomMode(ZoomMode.Any);
			// One wheel notch of 120 gives a factor of 620/500 = 1.24, and −120 gives 0.76.
			AdjustZoom((500 + e.Delta) / 500f);
		}

		private void zoomInToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			AdjustZoom(1.25f);
		}

		private void zoomOutToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			AdjustZoom(0.8f);
		}

		/// <summary>
		/// Starts a new distance calibration: clears both crosshairs, leaves measure mode and sets
		/// CalDistCm to 0 so the label shows " ? " until a distance is entered.
		/// </summary>
		private void setScaleByDistanceToolstripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i < 2; i++)
			{
				if (Loaded.CalPoint[i].X > Loaded.Invalid_cal)
				{
					// Invalidated before clearing, while the old positions can still be converted
					// to screen.
					InvalidateCrosshair(-1);
					Loaded.CalPoint[i].X = Loaded.CalPoint[i].Y = Loaded.Invalid_cal;
				}
			}
			SetPointsMode = true;
			Loaded.MeasureMode = false;
			measureToolStripMenuItem.Checked = Loaded.MeasureMode;
			Loaded.CalDistCm = 0;
			StatusBar_Cal.Text = "Set point 1";
		}

		/// <summary>
		/// Sets the scale from a resolution or a pixel pitch; both menu items use this handler and
		/// the sender decides which.
		/// </summary>
		private void enterImageResolutionToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			bool SetPitch;

			SetPitch = (sender == pixelPitchToolStripMenuItem);

			EnterNumber dialog = new EnterNumber(SetPitch ? NumEnter.PixelPitch : NumEnter.DPI);

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				if (dialog.CalDistValue != 0)
				{
					if (SetPitch)
					{
						//cm/pix
						NewCalCmPerPix(dialog.CalDistEntered);
					}
					else
					{
						// The resolution is pixels per user unit, so cm per pixel is the unit's
						// size in cm divided by it.
						NewCalCmPerPix(Program.UnitSize(Program.UserUnitsCurrent) / dialog.CalDistValue);
					}
					// After a distance calibration, the points' pixel distance gets a new cm
					// value; otherwise the reference becomes one user unit. CalDistPx is then
					// rederived from it so the status text stays consistent.
					if (Loaded.Calstate == Loaded.CalState.Calibrated_dist)
					{
						Loaded.CalDistCm = Loaded.CalDistPx * Loaded.CalCmPerPix;
					}
					else
					{
						Loaded.CalDistCm = Program.UnitSize(Program.UserUnitsCurrent);
					}
					Loaded.CalDistPx = Loaded.CalDistCm / Loaded.CalCmPerPix;
					Loaded.Calstate = Loaded.CalState.Calibrated_dpi;
					UpdateCalStatusText();
					UpdateSelectionStatusBar();
					PrintSetup.CalcPagesAcross();
					if (SetPointsMode)
					{
						Loaded.CalPoint[0].X = Loaded.CalPoint[1].X = Loaded.Invalid_cal;
						SetPointsMode = false;
						if (Loaded.MeasureMode)
						{
							Loaded.MeasureMode = false;
							measureToolStripMenuItem.Checked = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts the action picked by a fresh hit-test.
		/// </summary>
		private void myDisplay_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Debug.Print("mouseover action = {0}", MouseOver.Action);
			UpdateMousePos();
			Debug.Print("mouseover action2 = {0}", MouseOver.Action);
			switch (MouseOver.Action)
			{
				case MouseActions.Set_p1:
				case MouseActions.Set_p2:
					// Crosshairs can only be placed inside the image.
					if (MouseImagePos.X >= 0 && MouseImagePos.X < Loaded.Processed.Width && MouseImagePos.Y >= 0 && MouseImagePos.Y < Loaded.Processed.Height)
					{
						if (Loaded.CalPoint[0].X <= Loaded.Invalid_cal)
						{
							//Point1
							UpdateMousePos();
							Loaded.CalPoint[0] = MouseImagePos;
							DraggingCalPoint = 0;
						}
						else
						{
							Loaded.CalPoint[1] = MouseImagePos;
							DraggingCalPoint = 1;
						}
						DragMode = DragModes.calpoint;
						InvalidateCrosshair(DraggingCalPoint);
					}
					break;
				case MouseActions.Drag_Point:
					DraggingCalPoint = MouseOver.OnCalPoint;
					DragMode = DragModes.calpoint;
					InvalidateCrosshair(-1);
					break;
				// Drags move only x2/y2, so the grabbed edge is swapped into x2 or y2 and the
				// opposite edge into x1 or y1. Example: grabbing the left edge of 20..80 sets x1 =
				// 80 and x2 = 20. At a corner, y2 jumps straight to the mouse.
				case MouseActions.Change_sel:

					if (MouseOver.s_left || MouseOver.s_right)
					{
						int left = Math.Min(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2);
						int right = Math.Max(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2);

						if (MouseOver.s_left)
						{
							Loaded.SelectPoints.x1 = right;
							Loaded.SelectPoints.x2 = left;
						}
						else
						{
							Loaded.SelectPoints.x1 = left;
							Loaded.SelectPoints.x2 = right;
						}
						if (MouseOver.s_top)
						{
							Loaded.SelectPoints.y1 = Math.Max(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);
							Loaded.SelectPoints.y2 = (int)MouseImagePos.Y;
							DragMode = DragModes.Select_WH;
						}
						else if (MouseOver.s_bottom)
						{
							Loaded.SelectPoints.y1 = Math.Min(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);
							Loaded.SelectPoints.y2 = (int)MouseImagePos.Y;
							DragMode = DragModes.Select_WH;
						}
						else
						{
							DragMode = DragModes.Select_W;
						}
					}
					else
					{
						int Top = Math.Min(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);
						int Bottom = Math.Max(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2);

						if (MouseOver.s_top)
						{
							Loaded.SelectPoints.y1 = Bottom;
							Loaded.SelectPoints.y2 = Top;
							DragMode = DragModes.Select_H;
						}
						else if (MouseOver.s_bottom)
						{
							Loaded.SelectPoints.y1 = Top;
							Loaded.SelectPoints.y2 = Bottom;
							DragMode = DragModes.Select_H;
						}
					}
					BoundSelection();
					UpdateSelectionStatusBar();
					SelectMode = false;
					selectToolStripMenuItem.Checked = false;
					break;

				case MouseActions.Sel_area:
					// Starts a zero-size selection at the mouse that MouseMove stretches; select
					// mode ends after this one use.
					if (SelectMode || ((! hScrollBar.Enabled && ! vScrollBar.Enabled) || ModifierKeys == Keys.Shift))
					{
						DragMode = DragModes.Select_WH;
						Loaded.SelectPoints.x1 = Loaded.SelectPoints.x2 = (int)MouseImagePos.X;
						Loaded.SelectPoints.y1 = Loaded.SelectPoints.y2 = (int)MouseImagePos.Y;
						BoundSelection();
						Loaded.SelectPoints.Active = true;
						SelectMode = false;
						selectToolStripMenuItem.Checked = false;
					}
					break;
				case MouseActions.Pan_image:
					DragMode = DragModes.pan;
					break;
			}
		}

		private void printToolStripMenuItem1_Click(System.Object sender, System.EventArgs e)
		{
			PrintSetup.ShowWindow();
		}

		private void printSettingsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			PrintSetup.ShowWindow();
		}

		private void exitToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The scrollbar value becomes the scroll position directly; painting is skipped while
		/// DeferPaint is set.
		/// </summary>
		private void hScrollBar_ValueChanged(System.Object sender, System.EventArgs e)
		{
			ScrolledX = hScrollBar.Value;
			if (! DeferPaint)
			{
				myDispArea.Refresh();
			}
		}
		private void vScrollBar_ValueChanged(System.Object sender, System.EventArgs e)
		{
			ScrolledY = vScrollBar.Value;
			if (! DeferPaint)
			{
				myDispArea.Refresh();
			}
		}

		/// <summary>
		/// Toggling select mode also cancels any unfinished point setting and leaves measure mode.
		/// </summary>
		private void selectToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			SelectMode = ! SelectMode;
			selectToolStripMenuItem.Checked = SelectMode;
			if (SetPointsMode)
			{
				Loaded.CalPoint[0].X = Loaded.CalPoint[1].X = Loaded.Invalid_cal;
				SetPointsMode = false;
				if (Loaded.MeasureMode)
				{
					Loaded.MeasureMode = false;
					measureToolStripMenuItem.Checked = false;
				}
			}
		}

		/// <summary>
		/// Crops to the selection, which is given in processed-image pixels and therefore relative
		/// to the current crop; it is turned into source pixels by adding the old crop's origin.
		/// Example: old crop at (100,50) and selection x 20..220, y 10..110 give (120,60,200,100);
		/// a crosshair at x 70 moves to 50.
		/// </summary>
		private void cropToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			if (Loaded.SelectPoints.Active)
			{
				Rectangle oldcrop = Loaded.CurrentCropping;

				Loaded.CurrentCropping = new Rectangle(Math.Min(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2), Math.Min(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2), Math.Max(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2), Math.Max(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2));
				Loaded.CurrentCropping.Width -= Loaded.CurrentCropping.X;
				Loaded.CurrentCropping.Height -= Loaded.CurrentCropping.Y;

				//above is relative to current cropping, calculate relative to original image now

				Loaded.CalPoint[0].X -= Loaded.CurrentCropping.X;
				Loaded.CalPoint[1].X -= Loaded.CurrentCropping.X;
				Loaded.CalPoint[0].Y -= Loaded.CurrentCropping.Y;
				Loaded.CalPoint[1].Y -= Loaded.CurrentCropping.Y;

				Loaded.CurrentCropping.Offset(oldcrop.Location);

				CropImage();
				UpdateSelectionStatusBar();
				// The previous crop goes to the front of the history, which Undo takes first.
				Rectangle[] temp = Loaded.PreviousCroppings;


				Loaded.PreviousCroppings = new Rectangle[Loaded.PreviousCroppings.Length + 1];
				Loaded.PreviousCroppings[0] = oldcrop;
				Array.Copy(temp, 0, Loaded.PreviousCroppings, 1, temp.Length);

				undoCropToolStripMenuItem.Enabled = true;
			}
			else
			{
				MessageBox.Show(this, "You must select an area before cropping." + "\n" + "Select Image->Select, then use the mouse" + "\n" + "to select part of the image", "cropping", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Restores the most recent earlier crop and shifts the crosshairs back by the difference
		/// between the two crop origins.
		/// </summary>
		private void undoCropToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Loaded.PreviousCroppings.Length > 0)
			{
				Loaded.SelectPoints.Active = false;
				Loaded.CalPoint[0].X += Loaded.CurrentCropping.X - Loaded.PreviousCroppings[0].X;
				Loaded.CalPoint[1].X += Loaded.CurrentCropping.X - Loaded.PreviousCroppings[0].X;
				Loaded.CalPoint[0].Y += Loaded.CurrentCropping.Y - Loaded.PreviousCroppings[0].Y;
				Loaded.CalPoint[1].Y += Loaded.CurrentCropping.Y - Loaded.PreviousCroppings[0].Y;
				Loaded.CurrentCropping = Loaded.PreviousCroppings[0];

				Rectangle[] prev = Loaded.PreviousCroppings;
				Loaded.PreviousCroppings = new Rectangle[Loaded.PreviousCroppings.Length - 1];
				Array.Copy(prev, 1, Loaded.PreviousCroppings, 0, Loaded.PreviousCroppings.Length);

				CropImage();
			}
			if (Loaded.PreviousCroppings.Length == 0)
			{
				undoCropToolStripMenuItem.Enabled = false;
			}
		}


		/// <summary>
		/// Average colour over the selected area in source pixels, or transparent black after a
		/// message when nothing is selected.
		/// </summary>
		public Color getAverageColor()
		{
			if (! Loaded.SelectPoints.Active)
			{
				MessageBox.Show(this, "You must select an area before cropping." + "\n" + "Select Image->Select, then use the mouse" + "\n" + "to select part of the image", "cropping", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return Color.FromArgb(0, 0, 0, 0);
			}
			else
			{
				Rectangle newcrop = new Rectangle(Math.Min(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2), Math.Min(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2), Math.Max(Loaded.SelectPoints.x1, Loaded.SelectPoints.x2), Math.Max(Loaded.SelectPoints.y1, Loaded.SelectPoints.y2));

				newcrop.Width -= newcrop.X;
				newcrop.Height -= newcrop.Y;

				newcrop.X += Loaded.CurrentCropping.Left;
				newcrop.Y += Loaded.CurrentCropping.Top;

				return Process.AverageValues(Loaded.Bitmap, newcrop);
			}
		}


		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Settings are loaded before the first image so processing uses them.
			settings.LoadSettings();
			LoadImage(InitialOpen, null);
		}

		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
                {
			settings.SaveSettings();
		}



		public void UpdateInkSaverMenuChecks(InkSaveMode currentmode)
		{
			normalColorsToolStripMenuItem.Checked = false;
			lightenAreasToolStripMenuItem.Checked = false;
			lightenMoreToolStripMenuItem.Checked = false;
			customToolStripMenuItem.Checked = false;

			switch (currentmode)
			{
				case InkSaveMode.Normal:
					normalColorsToolStripMenuItem.Checked = true;
					break;
				case InkSaveMode.Some:
					lightenAreasToolStripMenuItem.Checked = true;
					break;
				case InkSaveMode.More:
					lightenMoreToolStripMenuItem.Checked = true;
					break;
				case InkSaveMode.Custom:
					customToolStripMenuItem.Checked = true;
					break;
			}

		}


		/// <summary>
		/// Maps the clicked item to a mode; Custom also opens the ink saver window before the mode
		/// is applied.
		/// </summary>
		private void InkSaverMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			InkSaveMode newmode = InkSaveMode.Normal;
			if (item == customToolStripMenuItem)
			{
				newmode = InkSaveMode.Custom;
				inksaver.ShowWindow();
			}
			else
			{
				if (item == normalColorsToolStripMenuItem)
				{
					newmode = InkSaveMode.Normal;
				}
				if (item == lightenAreasToolStripMenuItem)
				{
					newmode = InkSaveMode.Some;
				}

				if (item == lightenMoreToolStripMenuItem)
				{
					newmode = InkSaveMode.More;
				}

			}
			inksaver.NewInkSaveMode(newmode);
		}

		public void UpdateGridMenuChecks()
		{
			horizVertGridToolStripMenuItem.Checked = GridSize.ShowGrid;
			diagnoalGridToolStripMenuItem.Checked = GridSize.ShowDiagonals;
		}

		/// <summary>
		/// Ticks the grid items and repaints after grid settings change.
		/// </summary>
		public static void NewGridParms()
		{
			if (MainFormS != null)
			{
				MainFormS.UpdateGridMenuChecks();
			}
			MainFormS.myDispArea.Refresh();
		}


		/// <summary>
		/// Only one grid window exists at a time; a closed one is replaced and an open one is
		/// brought to the front.
		/// </summary>
		private void gridToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			if (GridWindow == null || GridWindow.IsDisposed)
			{
				GridWindow = new GridSetup();
				GridWindow.Show();
			}
			else
			{
				GridWindow.Focus();
			}
		}

		/// <summary>
		/// Toggles the grid type that was clicked, then updates the ticks, an open grid window and
		/// the view.
		/// </summary>
		private void horizVertDiagGridToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;

			if (item == horizVertGridToolStripMenuItem)
			{
				GridSize.ShowGrid = ! GridSize.ShowGrid;

			}

			if (item == diagnoalGridToolStripMenuItem)
			{
				GridSize.ShowDiagonals = ! GridSize.ShowDiagonals;
			}
			UpdateGridMenuChecks();
			if (GridWindow != null && ! GridWindow.IsDisposed)
			{
				GridWindow.UpdateForm();
			}
			NewGridParms();
		}

		private void myDisplay_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Do_Paint(sender, e);
		}

		private void MainForm_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
		{
			string path = FilenameFromDragEvent(e);
			if (path != null)
			{
				LoadImage(path, null);
			}
		}

		private string FilenameFromDragEvent(System.Windows.Forms.DragEventArgs e)
		{
			Debug.Print("Dragenter");
			string[] extensions = new[]
			{
				".jpg",
				"jpeg",
				".bmp",
				".gif",
				".png",
				".bpf"
			};
			string path = null;
			string ext;
			if (e.Data.GetDataPresent(DataFormats.Text, true))
			{
				//from web browser?
				string UrlString = (string)e.Data.GetData(DataFormats.Text);
				Debug.Print("as text: {0}", UrlString);
				if (UrlString.StartsWith("file:///", StringComparison.Ordinal))
				{
					string filename = UrlString.Substring(8);
					filename = filename.Replace('/', '\\');
					if (System.IO.File.Exists(filename))
					{
						path = filename;
					}
				}
				if (UrlString.StartsWith("http://", StringComparison.Ordinal))
				{
					ext = UrlString.Substring(UrlString.Length - 4).ToLower();
					int i;
					for (i = 0; i < extensions.Length; i++)
					{
						if (extensions[i] == ext)
						{
							path = UrlString;
						}
					}
				}

			}

			if (path == null && e.Data.GetDataPresent(DataFormats.FileDrop, true))
			{
				// From windows explorer?
				string[] sa = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (sa.Length >= 1)
				{
					path = sa[0];
				}
			}

			if (path == null || path.Length < 4)
			{
				return null;
			}

			ext = path.Substring(path.Length - 4).ToLower();

			int j;
			for (j = 0; j < extensions.Length; j++)
			{
				if (extensions[j] == ext)
				{
					return path;
				}
			}
			return null;
		}


		/// <summary>
		/// The drop effect is set only for acceptable data, so other drops are refused.
		/// </summary>
		private void MainForm_DragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e)
		{
			InteractedWith = true;
			if (FilenameFromDragEvent(e) != null)
			{
				e.Effect = DragDropEffects.All;
			}
		}

		/// <summary>
		/// The monitor size is its diagonal, so cm per pixel is the diagonal length in cm over the
		/// primary screen's diagonal in pixels; for example 1920×1080 gives about 2202.9 pixels.
		/// </summary>
		public void UpdateMonitorSizeMenu()
		{
			if (MonitorSize.ValueEntered > 0)
			{
				double DisplayPix;
				Rectangle Rect = Screen.PrimaryScreen.Bounds;
				DisplayPix = Math.Sqrt(Math.Pow(Rect.Width, 2) + Math.Pow(Rect.Height, 2));
				MonitorCmPerPix = Program.UnitSize(MonitorSize.UnitsEntered) * MonitorSize.ValueEntered / DisplayPix;

				string ustr = "cm";
				switch (MonitorSize.UnitsEntered)
				{
					case UnitType.Mm:
						ustr = "mm";
						break;
					case UnitType.Inch:
						ustr = "\"";
						break;
				}
				enterMonitorSizeToolStripMenuItem.Text = string.Format("Enter monitor size (current {0:0.##}{1})", MonitorSize.ValueEntered, ustr);
			}
			else
			{
				enterMonitorSizeToolStripMenuItem.Text = "Enter monitor size";
				MonitorCmPerPix = 3.0 / 100;
			}
		}

		private void enterMonitorSizeToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			EnterNumber dialog = new EnterNumber(NumEnter.MonitorSize);

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				MonitorSize.UnitsEntered = dialog.UnitsUsed;
				MonitorSize.ValueEntered = (float)dialog.CalDistValue;
				UpdateMonitorSizeMenu();
			}
		}



		/// <summary>
		/// Toggles measuring, with point setting on or off to match; both crosshairs are cleared
		/// either way, and select mode ends.
		/// </summary>
		private void measureToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
		{
			if (Loaded.MeasureMode)
			{
				Loaded.MeasureMode = false;
				SetPointsMode = false;
			}
			else
			{
				Loaded.MeasureMode = true;
				SetPointsMode = true;
			}
			SelectMode = false;
			selectToolStripMenuItem.Checked = false;
			Loaded.CalPoint[0].X = Loaded.CalPoint[1].X = Loaded.Invalid_cal;
			MainFormS.myDispArea.Refresh();
			measureToolStripMenuItem.Checked = Loaded.MeasureMode;

		}

		private void MainForm_Activated(System.Object sender, System.EventArgs e)
		{
			// The evaluation notice is shown once, on the first activation after the flag is set.
			if (Verify.Licensee.ShowMessage)
			{
				Verify.Licensee.ShowMessage = false;
				string lname = "This is an evaluation copy." + "\n" + "The eval copy is identical to the full copy" + "\n" + "but adds [Eval] over every page of printer output";

				string msgname = "Eval copy";
				MessageBox.Show(this, lname, msgname, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void helpMenu_Click(object sender, EventArgs e)
		{
			Help.PopupHtml("menus.html");
		}

                private void tutorialToolStripMenuItem_Click(object sender, EventArgs e)
                {
                    Help.PopupHtml("tutorial.html");
                }


		private void checkUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Help.CheckUpdates();
		}

		private void buyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Help.Buy();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AboutBox dialog = new AboutBox();
			dialog.ShowDialog();
		}

		/// <summary>
		/// Refreshes the resolution and pitch labels each time the Image menu is clicked. Example:
		/// 0.05 cm per pixel shows 20.000 px/cm and 0.05000 cm/px, 0.50 mm per pixel, or 50.8 px
		/// per inch.
		/// </summary>
		private void imageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string sppi = "";
			string scpi = "";

			switch (Program.UserUnitsCurrent)
			{
				case UnitType.Cm:
					sppi = string.Format("({0:0.000} px/cm)", 1 / Loaded.CalCmPerPix);
					scpi = string.Format("({0:0.00000} cm/px)", Loaded.CalCmPerPix);
					break;
				case UnitType.Mm:
					sppi = string.Format("({0:0.00} px/mm)", 1 / 10.0 / Loaded.CalCmPerPix);
					scpi = string.Format("({0:0.0000} mm/px)", Loaded.CalCmPerPix * 10);
					break;
				case UnitType.Inch:
					sppi = string.Format("({0:0.0} px/inch)", 2.54 / Loaded.CalCmPerPix);
					scpi = string.Format("({0:0.00000} inch/px)", Loaded.CalCmPerPix / 2.54);
					break;
			}

			enterImageResolutionToolStripMenuItem.Text = "Enter image resolution " + sppi;
			pixelPitchToolStripMenuItem.Text = "Enter pixel pitch " + scpi;
		}

		private void landscapeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PrintSetup.SetLandscape(! PrintSetup.printsettings.IsLandscape);
		}

		private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PrintSetup.PrintPreview();
		}

		/// <summary>
		/// Changing units reformats the status text and the on-image distance label.
		/// </summary>
		private void unitsChangeMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			if (item == inchesToolStripMenuItem)
			{
				Program.UserUnitsCurrent = UnitType.Inch;
			}
			if (item == millimetersToolStripMenuItem)
			{
				Program.UserUnitsCurrent = UnitType.Mm;
			}
			if (item == centimetersToolStripMenuItem)
			{
				Program.UserUnitsCurrent = UnitType.Cm;
			}
			UpdateCalStatusText();
			UpdateSelectionStatusBar();
			myDispArea.Refresh();
		}

		private void unitsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			inchesToolStripMenuItem.Checked = Program.UserUnitsCurrent == UnitType.Inch;
			millimetersToolStripMenuItem.Checked = Program.UserUnitsCurrent == UnitType.Mm;
			centimetersToolStripMenuItem.Checked = Program.UserUnitsCurrent == UnitType.Cm;
		}

		/// <summary>
		/// Keyboard shortcuts: Esc clears the selection, + and − zoom, 1 to 5 set that zoom factor
		/// ('1' − 48 = 1), and letters run crop, measure, landscape, actual size and fit.
		/// </summary>
		private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
		{

			char c = e.KeyChar;

			switch (c)
			{
				case (char)27:
					if (Loaded.SelectPoints.Active)
					{
						// The default SelPoints_t is inactive, so the outline is erased and the
						// status shows the whole image.
						Loaded.SelectPoints = default(Loaded.SelPoints_t);
						UpdateSelectionRectangleShown();
						UpdateSelectionStatusBar();
					}

					break;
				case '+':
					AdjustZoom(1.25f);
					break;
				case '-':
					AdjustZoom(0.8f);
					break;
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
					SetZoomMode(ZoomMode.Any);
					SetScale(c - 48);
					break;
				case 'c':
					cropToolStripMenuItem_Click(null, null);
					break;
				case 'm':
					measureToolStripMenuItem_Click(null, null);
					break;
				case 'l':
					PrintSetup.SetLandscape(! PrintSetup.printsettings.IsLandscape);
					break;
				case 'a':
					SetZoomMode(ZoomMode.ActualSize);
					break;
				case 'f':
					SetZoomMode(ZoomMode.ToFit);
					break;
			}
		}

		private void adjustColorsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ColorBalanceWindow == null || ColorBalanceWindow.IsDisposed)
			{
				ColorBalanceWindow = new ColorBalance();
				ColorBalanceWindow.Show();
			}
			else
			{
				ColorBalanceWindow.Focus();
			}
		}

		/// <summary>
		/// Turns the auto-crop rectangle from source pixels into a selection relative to the
		/// current crop, then reuses the Crop handler so history and undo work the same way.
		/// </summary>
		private void autocropToolStripMenuItem_Click(object sender, EventArgs e)
		{


			Rectangle r = Process.AutoCrop(Loaded.Bitmap, Loaded.CurrentCropping);
			Loaded.SelectPoints.x1 = r.Left - Loaded.CurrentCropping.X;
			Loaded.SelectPoints.x2 = r.Right - Loaded.CurrentCropping.X;
			Loaded.SelectPoints.y1 = r.Top - Loaded.CurrentCropping.Y;
			Loaded.SelectPoints.y2 = r.Bottom - Loaded.CurrentCropping.Y;
			Loaded.SelectPoints.Active = true;

			cropToolStripMenuItem_Click(sender, e);
		}


		private void saveImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Loaded.SaveAsDo();
		}

		private void saveAsBigPrintFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Saving projects is refused in the evaluation version.
			if (!Verify.Licensee.IsFullVersion )
			{
				MessageBox.Show(this, "Saving of projects only available in full version", "BigPrint", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			Loaded.SaveAsBigPrintDo();
		}
	}
}
