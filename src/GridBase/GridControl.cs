using System;
using System.Drawing;
using System.Windows.Forms;

//cell's value, cell's left pos, cell's right pos, cell's top, cell's bottom

namespace GridBase
{
	/// <summary>
	/// Summary description for GridControl.
	/// </summary>
	public class GridControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Each GridControl keeps its own active cell, scroll offsets and edit state, so two grids
		/// on one form do not disturb each other's selection.
		/// </summary>
		int intActiveCellRow=0;
		int intActiveCellCol=0;
		int intFirstCellRow=0;
		int intFirstCellCol=0;
		int intLastCellRow=0;
		int intLastCellCol=0;
		//this value allows us to define which state we are in during script
		//execution so that we can enable/disable expected behaviors/events
		string strGridState = "move";
		/// <summary>
		/// The edit box and the label are laid over cells rather than painted, so they must be
		/// repositioned whenever the active cell moves.
		/// </summary>
		private System.Windows.Forms.TextBox txtEditBox;
		private System.Windows.Forms.VScrollBar vScrollBar;
		private System.Windows.Forms.Label lblEditBox;
		private System.Windows.Forms.HScrollBar hScrollBar;

		private Font myFont = null;
		private string strCellLabel;
		//we need these to maintain scroll values between screen re-paints
		int intLastScrollY=0;
		int intLastScrollX=0;
		//we need these to recalculate starting position when scrolling up/left
		//and exposing cells we have already painted
		string strActiveCell="";
		int intCurScrollOffsetY=0;
		int intCurScrollOffsetX=0;
		private SizeF myFontSize;

		public GridControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			myFont = new Font("Arial", 8);
		}

		private void InitializeComponent()
		{
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.lblEditBox = new System.Windows.Forms.Label();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.txtEditBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// hScrollBar
			// 
			this.hScrollBar.Location = new System.Drawing.Point(0, 240);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(504, 16);
			this.hScrollBar.TabIndex = 2;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.HScrollBarValueChanged);
			// 
			// lblEditBox
			// 
			this.lblEditBox.ForeColor = System.Drawing.Color.Black;
			this.lblEditBox.Location = new System.Drawing.Point(16, 8);
			this.lblEditBox.Name = "lblEditBox";
			this.lblEditBox.Size = new System.Drawing.Size(32, 16);
			this.lblEditBox.TabIndex = 1;
			this.lblEditBox.Text = "label";
			// 
			// vScrollBar
			// 
			this.vScrollBar.Location = new System.Drawing.Point(512, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(16, 240);
			this.vScrollBar.TabIndex = 3;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.VScrollBarValueChanged);
			// 
			// txtEditBox
			// 
			this.txtEditBox.Location = new System.Drawing.Point(16, 32);
			this.txtEditBox.Name = "txtEditBox";
			this.txtEditBox.Size = new System.Drawing.Size(48, 20);
			this.txtEditBox.TabIndex = 0;
			this.txtEditBox.Text = "textBox";
			this.txtEditBox.Leave += new System.EventHandler(this.TxtEditBoxLeave);
			this.txtEditBox.Enabled = false;
			
			// 
			// Form1
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(528, 260);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.Controls.Add(this.lblEditBox);
			this.Controls.Add(this.txtEditBox);
			this.Name = "Form1";
			this.Text = "Form1";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridControl_MouseDown);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.GridControl_Paint);
			this.AutoScroll = false; 
			this.ResumeLayout(false);

			
		}
		
		/// <summary>
		/// The row header lookup runs before the cell lookup, so a click in a header shows its
		/// label and then still goes on to the cell search.
		/// </summary>
		private void GridControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RowHeaderDict myRHDict = new RowHeaderDict();
			TextCellDict foundRHDictCell = myRHDict.fetchTextCell(e.X,e.Y);
			if (foundRHDictCell != null)
			{
				//later we should support label editing, but not right now
				MessageBox.Show(foundRHDictCell.getTextCellText());
			}
			
			TextCellDict myDict = new TextCellDict();
			TextCellDict foundTextCell = myDict.fetchTextCell(e.X,e.Y);
			// A click outside every painted cell leaves the grid state and the active cell
			// unchanged.
			if (foundTextCell == null) return;
			strGridState = "edit";
			
			// unmask the text box we already built & put it over the label
			txtEditBox.Text = foundTextCell.getTextCellText();
			txtEditBox.Left = (int)foundTextCell.getTextCellLeft();
			txtEditBox.Top = (int)foundTextCell.getTextCellTop();
			txtEditBox.Width = (int)foundTextCell.getTextCellWidth();
			txtEditBox.Height = (int)foundTextCell.getTextCellHeight();
			txtEditBox.Visible = true;
			txtEditBox.Enabled = true;
			lblEditBox.Visible = false;
			
			// remember the selected cell to convey edit/highlight status
			strActiveCell = txtEditBox.Text;
			intActiveCellRow = foundTextCell.getTextCellRow();
			intActiveCellCol = foundTextCell.getTextCellCol();
		}

		//override OnResize so when window is resized we can adjust scroll bar
		// location (1st implementation tied it to client width/height once)
		protected override void OnResize( EventArgs e )  {
			base.OnResize( e );
			// The horizontal bar spans the width less the vertical bar, so the two bars never
			// overlap in the bottom right corner.
			this.hScrollBar.Location = new Point(0,this.ClientSize.Height-this.hScrollBar.Height);
			this.hScrollBar.Width = this.ClientSize.Width - this.vScrollBar.Width;
			this.vScrollBar.Location = new Point(this.ClientSize.Width-this.vScrollBar.Width,0);
			this.vScrollBar.Height = this.ClientSize.Height - this.hScrollBar.Height;
			Invalidate();
		}

		//the form's scaling moves and widens the scroll bars after OnResize placed them,
		// so place them again once the grid and its children are scaled
		protected override void ScaleCore(float dx, float dy) {
			base.ScaleCore(dx, dy);
			OnResize(EventArgs.Empty);
		}
		
		/// <summary>
		/// Every paint rebuilds both cell lists from scratch, and mouse and key lookups see only
		/// the cells recorded by the last paint.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{      
			base.OnPaint(e);
			
			// Visible extent in whole cells of 50 by 20 pixels; for example a 260 pixel high
			// client gives 260/20-1 = 12 as the last row index.
			intLastCellRow = ((this.ClientSize.Height / 20))-1;
			intLastCellCol = ((this.ClientSize.Width / 50))-1;
			
			Graphics g = e.Graphics;
			// Scroll values count whole cells, so they are turned into pixel offsets; a vertical
			// value of 3 shifts everything up by 60 pixels.
			Size mySize = new Size((-this.hScrollBar.Value * 50), (-this.vScrollBar.Value * 20));
			
			//trigger recompute of scrollOffset values since they are kept between paints
			if(this.vScrollBar.Value < 1) intCurScrollOffsetY=this.vScrollBar.Value;

			// This is one less than the scroll value, and the arrow-key code compares it to the
			// active row plus one to detect moving above the view.
			intFirstCellRow = this.vScrollBar.Value-1;
			
			if(this.hScrollBar.Value < 1)  intCurScrollOffsetX=this.hScrollBar.Value;
			intFirstCellCol = this.hScrollBar.Value-1;
			
			//destroy cell dictionary for grid cells, which includes row/col headers
			TextCellDict myDict = new TextCellDict();
			// The lists must be cleared before the loops below re-register cells, or stale and
			// duplicate entries would win the first-match lookup.
			myDict.eraseTextCellDict();
			RowHeaderDict myRHDict = new RowHeaderDict();
			myRHDict.eraseTextCellDict();
			
			myFontSize.Width = 78;
			myFontSize.Height = 13;
			
			//store the current size value
			intLastScrollY = mySize.Height;
			intLastScrollX = mySize.Width;
			
			int z = 0;
			int v = 0;
			Pen gridPen = new Pen(Color.LightGray, 1);
			Brush gridBrush = new SolidBrush(Color.LightGray);
			// The grid is fixed at 45 rows and 20 columns; each new TextCellDict adds itself to
			// the static list as a side effect of construction.
			for (int i=intCurScrollOffsetY;i<45;i++) {
				z = 0;
				v = v+20;
				for (int j=intCurScrollOffsetX;j<20;j++) {
					z = z + 50;
					strCellLabel = "C"+j+"/"+i;
					// Cell (i, j) is drawn at x = 50*(j+1) and y = 20*(i+1) before scrolling, so
					// row 0 and column 0 start one cell in, leaving room for the headers.
					g.DrawString(strCellLabel, myFont,Brushes.Black,(5+z+intLastScrollX),(2+v+intLastScrollY),StringFormat.GenericTypographic);
					
					//write cell extents on to grid as we paint, so we can test mouse click location
					myDict = new TextCellDict(strCellLabel,i,j,v+intLastScrollY+1,z+intLastScrollX+1,50,20);
				}
			}
			
			// paint the row grid lines
			v = 20;
			// The line counts run one past the cell counts so the closing border after the last
			// row and column is drawn.
			for (int i=0;i<(46 - intCurScrollOffsetY);i++) {
				g.DrawLine(gridPen, 0, v+mySize.Height, (21 - intCurScrollOffsetX)*50+mySize.Width, v + mySize.Height);
				v = v + 20;
			}
			

			// paint the col grid lines
			z = 50;
			for (int i=0;i<(21 - intCurScrollOffsetX);i++) {
				g.DrawLine(gridPen, z+mySize.Width, 0, z+mySize.Width, (46 - intCurScrollOffsetY)*20+mySize.Height);
				z = z + 50;
			}
			
			// paint spreadsheet labels
			v = 20;
			for (int i=0;i<(45 - intCurScrollOffsetY);i++) {
				g.FillRectangle(gridBrush, 0, v+mySize.Height, 49, 19);
				strCellLabel = "RH0/"+i;
				// Row headers have a 49 by 19 box at x 0 and are stored apart from the cells, so
				// TextCellDict lookups never return them.
				myRHDict = new RowHeaderDict(strCellLabel,i,0,v+mySize.Height,0,49,19);
				v = v+20;
			}
			z = 50;
			for (int i=0;i<(20 - intCurScrollOffsetX);i++) {
				g.FillRectangle(gridBrush, z+mySize.Width+2, mySize.Height, 49, 20);
				z = z+50;
			}
			gridPen.Dispose();
			gridBrush.Dispose();
		}

		private void GridControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			
			// reverse mouse wheel in order to increment the row so we build out spreadsheet
			// upward to allow adding new data arbitrary
			if (e.Delta > 0) {
				// The checks keep Value within 0..Maximum, since the ScrollBar Value setter throws
				// outside that range; each notch moves two rows.
				if (this.vScrollBar.Value >= 2) this.vScrollBar.Value = this.vScrollBar.Value - 2;
			} else {
				if (this.vScrollBar.Value <= this.vScrollBar.Maximum - 2) this.vScrollBar.Value = this.vScrollBar.Value + 2;
			}
		}

		//keydown events vs. keypress events for arrows, bad char messages, etc.
		protected override bool ProcessDialogKey(Keys keyData) { 
			
			// show this row/col coordinate, remove the edit capability from the textbox.  
			// clear highlights once another row/col is selected.
			TextCellDict myDict = new TextCellDict();
			// If the active label is not in the current list, an empty TextCellDict stands in, and
			// its null neighbour labels make every lookup return null.
			myDict = myDict.fetchTextCell(strActiveCell);
			if (myDict == null) myDict = new TextCellDict();
			TextCellDict targetDict = null;  // only the movement keys below set a target
			
			// In move state every listed key is consumed; keys outside the list return false here
			// and go on to default handling.
			if (strGridState.Equals("move")) {
				switch (keyData) {
					case Keys.Down:
						targetDict = myDict.fetchTextCell(myDict.getTextDownCellText());
						break;
					case Keys.Up:
						targetDict = myDict.fetchTextCell(myDict.getTextUpCellText());
						break;
					case Keys.Left:
						targetDict = myDict.fetchTextCell(myDict.getTextLeftCellText());
						break;
					case Keys.Right:
						targetDict = myDict.fetchTextCell(myDict.getTextRightCellText());
						break;
					case Keys.Tab:
						targetDict = myDict.fetchTextCell(myDict.getTextRightCellText());
						break;
					case (Keys.Tab | Keys.Shift):
						targetDict = myDict.fetchTextCell(myDict.getTextLeftCellText());
						break;
					case (Keys.F4 | Keys.Alt):
						Application.Exit();
						break;
					case Keys.F1:
						MessageBox.Show("Help is on the way", "Message from ProcessDialogKey");
						break;
					case Keys.Escape:
					case Keys.Shift:
					case (Keys.Control | Keys.B):
					case (Keys.Control | Keys.G):
					case (Keys.Control | Keys.R):
					case (Keys.Control | Keys.Alt | Keys.B):
					case (Keys.Control | Keys.Alt | Keys.G):
					case (Keys.Control | Keys.Alt | Keys.R):
						break;
					default:
						return false;
				}
				
				if (targetDict != null) {
					strActiveCell = targetDict.getTextCellText(); //to set the highlight outline for cell location
					intActiveCellRow = targetDict.getTextCellRow();
					intActiveCellCol = targetDict.getTextCellCol();
					int viewportNewValueX = ((int)targetDict.getTextCellLeft())-6;
					int viewportNewValueY = ((int)targetDict.getTextCellTop());
					// Stepping above the first visible row scrolls up one row and pins the label
					// to the top edge, since the old coordinates are off screen until the repaint.
					if (intFirstCellRow == (intActiveCellRow+1)) {
						this.vScrollBar.Value = this.vScrollBar.Value - 1; 
						viewportNewValueY = 0;
					}
					if (intFirstCellCol == (intActiveCellCol+1)) {
						this.hScrollBar.Value = this.hScrollBar.Value - 1;
						viewportNewValueX = 0;
					}
					//blow away the textBox editor...
					txtEditBox.Visible = false;
					txtEditBox.Enabled = false;
					//...and put a textLabel over it, to give the illusion that a cell in summoned
					lblEditBox.Text = targetDict.getTextCellText();
					lblEditBox.Left = viewportNewValueX;
					lblEditBox.Top = viewportNewValueY;
					lblEditBox.Width = 44;
					lblEditBox.Height = 15;
					lblEditBox.BackColor = Color.Black;
					lblEditBox.ForeColor = Color.White;
					lblEditBox.Visible = true;
					lblEditBox.Refresh();
					
					Invalidate();
				}

				// The key is consumed here, so the base class does not also use it to move the
				// focus away from the grid.
				return true;
			}
			
			// In edit state only Tab and Shift+Tab leave the edit box; all other keys return false
			// and reach the text box.
			string strKeyFoundFlag="";
			switch (keyData) {
				case Keys.Tab:
					targetDict = myDict.fetchTextCell(myDict.getTextRightCellText());
					strKeyFoundFlag = "FOUND";
					break;
				case (Keys.Tab | Keys.Shift):
					targetDict = myDict.fetchTextCell(myDict.getTextLeftCellText());
					strKeyFoundFlag = "FOUND";
					break;
				default:
					strKeyFoundFlag = "NOTFOUND";
					break;
			}
			if ((strKeyFoundFlag.Equals("FOUND")) && (targetDict != null)) {
				//moved here because the ProcessDialogKey uses arrow key movement for state=GRIDMOVE
				//hand the focus on, then blow away the textBox editor...
				this.SelectNextControl(txtEditBox, true, false, false, true);
				txtEditBox.Visible = false;
				txtEditBox.Enabled = false;
				//...and put a textLabel over it, to give the illusion that a cell in summoned
				lblEditBox.Text = targetDict.getTextCellText();
				lblEditBox.Left = ((int)targetDict.getTextCellLeft())-6;
				lblEditBox.Top = (int)targetDict.getTextCellTop();
				lblEditBox.Width = 44;
				lblEditBox.Height = 15;
				lblEditBox.BackColor = Color.Black;
				lblEditBox.ForeColor = Color.White;
				lblEditBox.Visible = true;
				//and get the viewport set so we can keep our position properly
				strActiveCell = targetDict.getTextCellText();
				// Going back to move state here lets the next arrow key move the highlight instead
				// of the caret.
				strGridState = "move";
				return false;
			} else {
				return false;
			}
		}

		private void TxtEditBoxLeave(object sender, System.EventArgs e)
		{
			strGridState = "move";
		}

		private void VScrollBarValueChanged(object sender, System.EventArgs e)
		{
			// Invalidating child controls as well keeps the overlaid label and edit box drawn
			// after the grid paints again.
			Invalidate(true);
		}

		private void HScrollBarValueChanged(object sender, System.EventArgs e)
		{
			Invalidate(true);
		}


		private void VScrollBarScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
		}
	}
}
