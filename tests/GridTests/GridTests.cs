/*
 * Tests a Windows Forms grid by showing its form, painting the grid to a bitmap, and then driving
 * the grid's protected mouse and key handlers through reflection. The tests check private fields
 * such as the state string, the edit box, the mark label and the scroll bars. A second class
 * checks the static cell lists directly: it erases them, adds a few cells, and then tests lookups
 * by point and by label, neighbour labels and erasing. Both classes read the same static lists, so
 * each relies on its constructor to set up the state it expects.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GridBase;
using MyForm;
using Xunit;

// The cell lists are static and shared, so no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GridTests
{
	/// <summary>
	/// Drives the grid that CreatedForm creates, through its protected handlers, after a paint.
	/// </summary>
	public class GridJobTests : IDisposable
	{
		/// <summary>
		/// Includes private and static members as well as public ones, so that get and call can
		/// reach the grid's fields and protected handlers.
		/// </summary>
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		CreatedForm myForm = new CreatedForm();
		GridControl myGrid;

		public GridJobTests()
		{
			myForm.Show();
			myGrid = (GridControl)get(myForm, "myGrid");
			// xUnit builds a new instance for each test, so every test gets a freshly shown form
			// and one paint.
			paint();
		}

		public void Dispose()
		{
			myForm.Dispose();
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a misspelt field name ends in a
		/// NullReferenceException rather than a failed assertion.
		/// </summary>
		static object get(object obj, string strName)
		{
			return obj.GetType().GetField(strName, ANY).GetValue(obj);
		}

		object call(string strName, params object[] args)
		{
			// For example, call("ProcessDialogKey", Keys.Tab) returns the handler's boxed bool,
			// which key unboxes.
			return typeof(GridControl).GetMethod(strName, ANY).Invoke(myGrid, args);
		}

		Bitmap paint()
		{
			// The bitmap matches the grid's size, so DrawToBitmap renders the whole control.
			Bitmap bmp = new Bitmap(myGrid.Width, myGrid.Height);
			myGrid.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
			return bmp;
		}

		void click(int x, int y)
		{
			call("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		void wheel(int intDelta)
		{
			// The wheel delta is the last argument, and -120 is one notch down; the pointer
			// position is fixed.
			call("OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 60, 30, intDelta));
		}

		bool key(Keys keyData)
		{
			return (bool)call("ProcessDialogKey", keyData);
		}

		TextBox txtEditBox { get { return (TextBox)get(myGrid, "txtEditBox"); } }
		Label lblEditBox { get { return (Label)get(myGrid, "lblEditBox"); } }
		VScrollBar vScrollBar { get { return (VScrollBar)get(myGrid, "vScrollBar"); } }
		HScrollBar hScrollBar { get { return (HScrollBar)get(myGrid, "hScrollBar"); } }
		string strGridState { get { return (string)get(myGrid, "strGridState"); } }

		[Fact]
		public void StartPaintsCellsLinesAndHeaders()
		{
			Bitmap bmp = paint();
			// 45 row headers and 900 value cells give 20 cells per row, so the last cell is
			// C19/44, with column 19 and row 44; labels read column first, then row.
			Assert.Equal(900, new TextCellDict().getTextCellDictCount());
			Assert.Equal(45, new RowHeaderDict().getTextCellDictCount());
			Assert.Equal(19, new TextCellDict().fetchTextCell("C19/44").getTextCellCol());
			Assert.Equal(Color.LightGray.ToArgb(), bmp.GetPixel(10, 30).ToArgb());
			Assert.Equal(Color.LightGray.ToArgb(), bmp.GetPixel(120, 40).ToArgb());
			int intDark = 0;
			// Any pixel in the C0/0 area whose red channel is below 128 counts as text.
			for (int x = 52; x < 100; x++)
				for (int y = 22; y < 40; y++)
					if (bmp.GetPixel(x, y).R < 128) intDark++;
			Assert.True(intDark > 0, "C0/0 has no text");
		}

		[Fact]
		public void ClickOnValueCellOpensEditBoxAndOutsideChangesNothing()
		{
			// The point (170, 90) hits C2/3, and its edit box opens at (151, 81). Tab then moves
			// on to C3/3, and the later click at (100, 5) leaves the grid in move state.
			click(170, 90);
			Assert.Equal("edit", strGridState);
			// A grid built on its own also starts in move state.
			Assert.Equal("move", (string)get(new GridControl(), "strGridState"));
			Assert.True(txtEditBox.Visible && txtEditBox.Enabled);
			Assert.Equal("C2/3", txtEditBox.Text);
			Assert.Equal(new Point(151, 81), txtEditBox.Location);
			key(Keys.Tab);
			click(100, 5);
			Assert.Equal("move", strGridState);
			Assert.False(txtEditBox.Visible);
			Assert.Equal("C3/3", (string)get(myGrid, "strActiveCell"));
		}

		[Fact]
		public void RowHeaderAtClickPointCarriesItsLabel()
		{
			// The point (25, 50) is found only in the row header list.
			Assert.Equal("RH0/1", new RowHeaderDict().fetchTextCell(25, 50).getTextCellText());
			Assert.Null(new TextCellDict().fetchTextCell(25, 50));
		}

		[Fact]
		public void KeysMoveTheMarkInMoveState()
		{
			click(170, 90);
			key(Keys.Tab);
			// Each label is where the mark should be after the matching key. Escape leaves the
			// mark on C3/3, and focus must not leave the grid.
			Keys[] aryKeys = { Keys.Down, Keys.Left, Keys.Right, Keys.Up, Keys.Tab | Keys.Shift, Keys.Tab, Keys.Escape };
			string[] aryLabels = { "C3/4", "C2/4", "C3/4", "C3/3", "C2/3", "C3/3", "C3/3" };
			Control focused = myGrid.ActiveControl;
			for (int i = 0; i < aryKeys.Length; i++) {
				key(aryKeys[i]);
				Assert.Equal(aryLabels[i], lblEditBox.Text);
				Assert.Same(focused, myGrid.ActiveControl);
			}
			// C3/3's mark sits 44 pixels to the right of C2/3's edit box at x 151.
			Assert.Equal(new Point(195, 81), lblEditBox.Location);
			Assert.False(key(Keys.A));
		}

		[Fact]
		public void MarkStopsAtEdgeAndScrollsBackAboveFirstVisibleRow()
		{
			// From C0/0, Shift+Tab, Left and Up all try to leave the grid and keep the mark on
			// C0/0.
			click(60, 30);
			key(Keys.Tab);
			key(Keys.Tab | Keys.Shift);
			key(Keys.Left);
			key(Keys.Up);
			Assert.Equal("C0/0", lblEditBox.Text);
			vScrollBar.Value = 2;
			paint();
			click(210, 10);
			key(Keys.Tab);
			// Up from the first visible row moves the bar from 2 back to 1 and puts the mark at
			// top 0.
			key(Keys.Up);
			Assert.Equal("C4/0", lblEditBox.Text);
			Assert.Equal(0, lblEditBox.Top);
			Assert.Equal(1, vScrollBar.Value);
			vScrollBar.Value = 2;
			paint();
			// Right still moves from C4/0 to C5/0 after the view scrolls back down past that row.
			key(Keys.Right);
			Assert.Equal("C5/0", lblEditBox.Text);
		}

		[Fact]
		public void TabInEditStateClosesEditBoxAndOtherKeysGoToIt()
		{
			click(170, 90);
			// In edit state the grid does not claim a plain letter, so the letter goes to the edit
			// box.
			Assert.False(key(Keys.A));
			Assert.Equal("edit", strGridState);
			txtEditBox.Focus();
			key(Keys.Tab);
			Assert.Equal("move", strGridState);
			Assert.False(txtEditBox.Visible || txtEditBox.Enabled || txtEditBox.Focused);
			Assert.Equal("C3/3", lblEditBox.Text);
			Assert.Equal(new Point(195, 81), lblEditBox.Location);
			click(170, 90);
			// Shift+Tab from C2/3 closes the box and moves the mark left to C1/3.
			key(Keys.Tab | Keys.Shift);
			Assert.Equal("C1/3", lblEditBox.Text);
			click(170, 90);
			txtEditBox.Focus();
			// Moving focus away from the edit box also returns the grid to move state.
			hScrollBar.Focus();
			Assert.Equal("move", strGridState);
		}

		[Fact]
		public void WheelAndScrollBarsShiftTheGridByWholeCells()
		{
			wheel(-120);
			Assert.Equal(2, vScrollBar.Value);
			hScrollBar.Value = 1;
			paint();
			// With the view scrolled two rows down and one column right, the top-left point (60,
			// 30) holds C1/2.
			Assert.Equal("C1/2", new TextCellDict().fetchTextCell(60, 30).getTextCellText());
			wheel(120);
			// The bar stops at 0 rather than going negative, and at Maximum - 1 a notch down keeps
			// it there.
			wheel(120);
			Assert.Equal(0, vScrollBar.Value);
			vScrollBar.Value = vScrollBar.Maximum - 1;
			wheel(-120);
			Assert.Equal(vScrollBar.Maximum - 1, vScrollBar.Value);
		}

		void assertBarsOnEdges()
		{
			Size size = myGrid.ClientSize;
			// The vertical bar runs down the right edge above the horizontal bar, and the
			// horizontal bar runs along the bottom edge, left of the vertical bar.
			Assert.Equal(new Rectangle(size.Width - vScrollBar.Width, 0, vScrollBar.Width, size.Height - hScrollBar.Height), vScrollBar.Bounds);
			Assert.Equal(new Rectangle(0, size.Height - hScrollBar.Height, size.Width - vScrollBar.Width, hScrollBar.Height), hScrollBar.Bounds);
		}

		[Fact]
		public void BarsFollowRightAndBottomEdgesOnceLoadedAndResized()
		{
			assertBarsOnEdges();
			myGrid.Size = new Size(400, 300);
			assertBarsOnEdges();
		}

		[Fact]
		public void AltF4Quits()
		{
			click(170, 90);
			key(Keys.Tab);
			// Alt+F4 goes through ProcessDialogKey and is expected to hide the form.
			key(Keys.Alt | Keys.F4);
			Assert.False(myForm.Visible);
		}
	}

	/// <summary>
	/// The rules of the static cell lists that the mouse and the keys search.
	/// </summary>
	public class CellListTests
	{
		/// <summary>
		/// Both instances reach the same static lists, which the grid tests also fill.
		/// </summary>
		TextCellDict myDict = new TextCellDict();
		RowHeaderDict myRHDict = new RowHeaderDict();

		public CellListTests()
		{
			// Erasing first drops cells left by other tests; each following constructor call with
			// values then adds one cell, with its left edge as the fifth argument.
			myDict.eraseTextCellDict();
			myRHDict.eraseTextCellDict();
			new TextCellDict("C0/0", 0, 0, 21, 51, 50, 20);
			new TextCellDict("C1/0", 0, 1, 21, 101, 50, 20);
			new RowHeaderDict("RH0/0", 0, 0, 20, 0, 49, 19);
			new RowHeaderDict("RH0/1", 1, 0, 40, 0, 49, 19);
		}

		[Fact]
		public void PointAndLabelLookupsTakeTheFirstMatch()
		{
			Assert.Equal("C0/0", myDict.fetchTextCell(60, 30).getTextCellText());
			// x = 101 is both C0/0's right edge (51 + 50) and C1/0's left edge, and the earlier
			// entry wins; x = 102 lies only in C1/0.
			Assert.Equal("C0/0", myDict.fetchTextCell(101, 30).getTextCellText());
			Assert.Equal("C1/0", myDict.fetchTextCell(102, 30).getTextCellText());
			Assert.Null(myDict.fetchTextCell(200, 30));
			Assert.Equal(101, myDict.fetchTextCell("C1/0").getTextCellLeft());
			Assert.Null(myDict.fetchTextCell("C2/0"));
		}

		[Fact]
		public void EdgeNeighboursFindNothing()
		{
			TextCellDict corner = myDict.fetchTextCell("C0/0");
			// The corner's left and up labels name no cell, so both lookups return null.
			Assert.Null(myDict.fetchTextCell(corner.getTextLeftCellText()));
			Assert.Null(myDict.fetchTextCell(corner.getTextUpCellText()));
			Assert.Equal("C1/0", myDict.fetchTextCell(corner.getTextRightCellText()).getTextCellText());
			TextCellDict header = myRHDict.fetchTextCell("RH0/0");
			Assert.Equal("RH0/1", myRHDict.fetchTextCell(header.getTextDownCellText()).getTextCellText());
			// The header's down label, RH0/1, exists only in the row header list.
			Assert.Null(myDict.fetchTextCell(header.getTextDownCellText()));
		}

		[Fact]
		public void RowHeadersAndEraseKeepTheListsApart()
		{
			Assert.Null(myDict.fetchTextCell(10, 30));
			Assert.Equal("RH0/0", myRHDict.fetchTextCell(10, 30).getTextCellText());
			Assert.Null(myRHDict.fetchTextCell(60, 30));
			Assert.Null(myRHDict.fetchTextCell("C0/0"));
			myRHDict.eraseTextCellDict();
			// Erasing the row header list leaves the two value cells in place.
			Assert.Equal(2, myDict.getTextCellDictCount());
			Assert.Equal(0, myRHDict.getTextCellDictCount());
			Assert.Null(myRHDict.fetchTextCell(10, 30));
			myDict.eraseTextCellDict();
			Assert.Null(myDict.fetchTextCell("C0/0"));
		}
	}
}
