/*
 * Runs a window holding one GridControl as the application's main form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyForm
{
    /// <summary>
    /// Summary description for CreatedForm.
    /// </summary>
    public		class CreatedForm : Form
    {
		private GridBase.GridControl myGrid;

        public CreatedForm()
        {
		  //
		  // Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Insets the grid 10 pixels per side: a 292 by 266 client area yields a 272 by 246 grid.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "CreatedForm";
			myGrid = new GridBase.GridControl();
			myGrid.Left = 10;
			myGrid.Top = 10;
			myGrid.Width = this.ClientRectangle.Width - 20;
			myGrid.Height = this.ClientRectangle.Height - 20;
			this.Controls.Add(myGrid);
		}

        [STAThread]
        static void Main() 
        {
            Application.Run(new CreatedForm());
        }
    }
}
