/*
 * Keeps the screen rectangles of row header labels so that a click position can be matched to a
 * header. Instances made with the full constructor join one static list. That list is separate
 * from the base class's cell list. Count, erase and both lookups share it, whatever instance calls
 * them.
 */
using System;
using System.Collections;

// represents the type of behavior the row grid labels
// will give when they are clicked on

/// <summary>
/// Summary description for RowHeaderDict.
/// </summary>
public class RowHeaderDict : TextCellDict
{
	static ArrayList aryRowHeaderDict = new ArrayList();

	public RowHeaderDict()
	{
	}

	/// <summary>
	/// Row 3, column 0 gives neighbours left "RH-1/3", right "RH1/3", up "RH0/2" and down "RH0/4".
	/// </summary>
	public RowHeaderDict(string strText, int intRow, int intCol, float floTop, float floLeft, float floWidth, float floHeight) 
	{
		strTextCellText = strText;
		floTextCellTop = floTop;
		floTextCellLeft = floLeft;
		floTextCellWidth = floWidth;
		floTextCellHeight = floHeight;
		blnTextCellSelected = false;
		intRowNumber = intRow;
		intColNumber = intCol;
		strTextLeftCellText = "RH"+(intCol-1)+"/"+intRow;
		strTextRightCellText = "RH"+(intCol+1)+"/"+intRow;
		strTextUpCellText = "RH"+intCol+"/"+(intRow-1);
		strTextDownCellText = "RH"+intCol+"/"+(intRow+1);
		aryRowHeaderDict.Add (this);
	}

	public override int getTextCellDictCount() 
	{
		return aryRowHeaderDict.Count;
	}

	public override void eraseTextCellDict() {
		aryRowHeaderDict.Clear();
	}

	/// <summary>
	/// Returns the first header whose rectangle, edges included, holds the point, and marks it
	/// selected; returns null if none does. Headers that don't match keep their selection flag.
	/// </summary>
	public override TextCellDict fetchTextCell(float floX, float floY)
	{
		RowHeaderDict myDict = null;
		foreach ( RowHeaderDict myScratchDict in aryRowHeaderDict ) {
			myDict = null;
			float CellLeft = myScratchDict.getTextCellLeft();
			float CellTop = myScratchDict.getTextCellTop();
			float CellRight = CellLeft + myScratchDict.getTextCellWidth();
			float CellBottom = CellTop + myScratchDict.getTextCellHeight();
			
			// allow clicking on value entry cells (row/col header entries may overlap
			// and throw a null dictionary reference
			try {
				if ((floX >= CellLeft) && (floX <= CellRight) && (floY >= CellTop) && (floY <= CellBottom)) {
					myScratchDict.setSelection(true);
					myDict = myScratchDict;
					break;
				}
			}catch {
				System.Console.WriteLine("ll");
			}
		}
		return(myDict);
	}

	/// <summary>
	/// Unselects each header it passes, then selects and returns the one whose text equals the
	/// address, or null; headers after a match are left as they were.
	/// </summary>
	public override TextCellDict fetchTextCell(string strTargetCellAddress)
	{
		RowHeaderDict myDict = null;
		string strCellTextScratch;
		foreach ( RowHeaderDict myScratchDict in aryRowHeaderDict ) {
			myDict = null;
			myScratchDict.setSelection(false);
			strCellTextScratch = myScratchDict.getTextCellText();
			try {
				if ((strCellTextScratch.Equals(strTargetCellAddress))) {
					myScratchDict.setSelection(true);
					myDict = myScratchDict;
					break;
				}
			}catch {
				System.Console.WriteLine("ll");
			}
		}
		return (myDict);
	}		

}
