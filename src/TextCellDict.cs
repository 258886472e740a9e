using System;
using System.Collections;

//use when painting the grid to write the strings where they belong
//and to create highlight rows around cells which have been selected by the mouse down
//at any time, for all other application/business logic, including exporting and validation
//we can fetch the cell dictionary entries and go from there

/// <summary>
/// Summary description for TextCellDict.
/// </summary>
public class TextCellDict
{
	/// <summary>
	/// Neighbour labels use the same "C&lt;col&gt;/&lt;row&gt;" form as cell text, so moving to a
	/// neighbour is a text match in the shared list.
	/// </summary>
	protected string strTextCellText;
	protected string strTextLeftCellText;
	protected string strTextRightCellText;
	protected string strTextUpCellText;
	protected string strTextDownCellText;
	protected float floTextCellTop;
	protected float floTextCellLeft;
	protected float floTextCellWidth;
	protected float floTextCellHeight;
	protected int intRowNumber;
	protected int intColNumber;
	protected bool blnTextCellSelected = false;
	/// <summary>
	/// One static list is shared by every instance, so any instance, even one built with the empty
	/// constructor, can query or clear all painted cells.
	/// </summary>
	static ArrayList aryTextCell = new ArrayList();

	public TextCellDict()
	{
	}

	/// <summary>
	/// Building an instance registers it in the shared list; callers construct only to record a
	/// cell and rely on that side effect.
	/// </summary>
	public TextCellDict(string strText, int intRow, int intCol, float floTop, float floLeft, float floWidth, float floHeight) 
	{
		strTextCellText = strText;
		floTextCellTop = floTop;
		floTextCellLeft = floLeft;
		floTextCellWidth = floWidth;
		floTextCellHeight = floHeight;
		blnTextCellSelected = false;
		intRowNumber = intRow;
		intColNumber = intCol;
		// At the edges these labels name cells such as "C-1/0" or "C20/0" that are never painted,
		// so lookups for them return null and movement stops there.
		strTextLeftCellText = "C"+(intCol-1)+"/"+intRow;
		strTextRightCellText = "C"+(intCol+1)+"/"+intRow;
		strTextUpCellText = "C"+intCol+"/"+(intRow-1);
		strTextDownCellText = "C"+intCol+"/"+(intRow+1);
		aryTextCell.Add (this);
	}

	public virtual int getTextCellDictCount() 
	{
		return aryTextCell.Count;
	}

	public virtual void eraseTextCellDict() {
		aryTextCell.Clear();
	}

	public string getTextCellText() {
		return strTextCellText;
	}

	public float getTextCellTop() {
		return floTextCellTop;
	}

	public float getTextCellLeft() {
		return floTextCellLeft;
	}

	public float getTextCellWidth() {
		return floTextCellWidth;
	}

	public float getTextCellHeight() {
		return floTextCellHeight;
	}

	public string getTextLeftCellText() {
		return strTextLeftCellText;
	}

	public string getTextRightCellText() {
		return strTextRightCellText;
	}

	public string getTextUpCellText() {
		return strTextUpCellText;
	}

	public string getTextDownCellText() {
		return strTextDownCellText;
	}

	public int getTextCellRow() {
		return intRowNumber;
	}

	public int getTextCellCol() {
		return intColNumber;
	}

	// required as a method because we loading keys using filler cell data and
	// we just want to replace it here
	public void setTextLeftCellText(string strTargetCellAddress) {
		strTextLeftCellText = strTargetCellAddress;
	}

	public void setTextRightCellText(string strTargetCellAddress) {
		strTextRightCellText = strTargetCellAddress;
	}

	public void setTextUpCellText(string strTargetCellAddress) {
		strTextUpCellText = strTargetCellAddress;
	}

	public void setTextDownCellText(string strTargetCellAddress) {
		strTextDownCellText = strTargetCellAddress;
	}

	public void setSelection(bool blnSelectState) {
		blnTextCellSelected = blnSelectState;
	}

	/// <summary>
	/// The first cell whose closed rectangle holds the point wins, so a point on a shared border
	/// matches the cell registered earlier.
	/// </summary>
	public virtual TextCellDict fetchTextCell(float floX, float floY)
	{
		TextCellDict myDict = null;
		foreach ( TextCellDict myScratchDict in aryTextCell ) {
			// Selection is cleared only on the entries visited before the match; entries after it
			// keep any earlier flag.
			myScratchDict.setSelection(false);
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

	// allow us to fetch a cell dict entry based on the text value of the cell label
	// such that we know what actual spreadsheet cell location the user is viewing
	// in relation to where his up/down/left/right arrow will take him
	public virtual TextCellDict fetchTextCell(string strTargetCellAddress)
	{
		TextCellDict myDict = null;
		string strCellTextScratch;
		foreach ( TextCellDict myScratchDict in aryTextCell ) {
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
