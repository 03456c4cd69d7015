/*
 * Lets the user edit the default left and right cursors of the baseline, analysis and
 * drift-correction regions. On load it reads the defaults from the analyzer's ROI collection,
 * converts them from microseconds into the display time unit and fills six text boxes. On closing
 * it parses each box, converts it back to microseconds into a new Values object and calls
 * Normalize, so the caller reads Values after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PropRobo2Analyzer;


namespace Roboocyte2Plus
{
    public class DlgEditROICursors : Form
    {
		private IContainer	components;

		private Label	label1;
		private TextBox	textBoxBaselineLeft;
		private TextBox	textBoxBaselineRight;
		private TextBox	textBoxAnalysisLeft;
		private Label	label3;
		private Label	label2;
		private Label	label4;
		private TextBox	textBoxAnalysisRight;
		private TextBox	textBoxDriftRight;
		private TextBox	textBoxDriftLeft;
		private Label	label5;
		private Button	buttonOK;
		private Button	buttonCancel;
		private Label	labelTimeUnitBaselineLeft;
		private Label	labelTimeUnitAnalysisLeft;
		private Label	labelTimeUnitDriftLeft;
		private Label	labelTimeUnitBaselineRight;
		private Label	labelTimeUnitAnalysisRight;
		private Label	labelTimeUnitDriftRight;

		/// <summary>
		/// Kept from the constructor because the Load and FormClosing handlers run later and need
		/// both.
		/// </summary>
		private PropAnalyzer		propAnalyzer;
		private TimeUnitHandler	timeUnitHandler;

		/// <summary>
		/// Stays null until the dialog closes; FormClosing replaces it on every close.
		/// </summary>
		public DefaultROIValues Values { get; set; }


		protected override void
		
		Dispose(
			bool	disposing )
		{
			if ( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void
		
		InitializeComponent()
		{
			label1						=	new Label();
			textBoxBaselineLeft			=	new TextBox();
			textBoxBaselineRight		=	new TextBox();
			textBoxAnalysisLeft			=	new TextBox();
			label3						=	new Label();
			label2						=	new Label();
			label4						=	new Label();
			textBoxAnalysisRight		=	new TextBox();
			textBoxDriftRight			=	new TextBox();
			textBoxDriftLeft			=	new TextBox();
			label5						=	new Label();
			buttonOK					=	new Button();
			buttonCancel				=	new Button();
			labelTimeUnitBaselineLeft	=	new Label();
			labelTimeUnitAnalysisLeft	=	new Label();
			labelTimeUnitDriftLeft		=	new Label();
			labelTimeUnitBaselineRight	=	new Label();
			labelTimeUnitAnalysisRight	=	new Label();
			labelTimeUnitDriftRight		=	new Label();
			SuspendLayout();

			// label1
			label1.AutoSize		=	true;
			label1.Location		=	new Point( 24, 42 );
			label1.Name			=	"label1";
			label1.Size			=	new Size( 50, 13 );
			label1.TabIndex		=	0;
			label1.Text			=	"Baseline:";

			// textBoxBaselineLeft
			textBoxBaselineLeft.Location	=	new Point( 91, 39 );
			textBoxBaselineLeft.Name		=	"textBoxBaselineLeft";
			textBoxBaselineLeft.Size		=	new Size( 53, 20 );
			textBoxBaselineLeft.TabIndex	=	1;
			textBoxBaselineLeft.TextAlign	=	HorizontalAlignment.Right;

			// textBoxBaselineRight
			textBoxBaselineRight.Location	=	new Point( 190, 39 );
			textBoxBaselineRight.Name		=	"textBoxBaselineRight";
			textBoxBaselineRight.Size		=	new Size( 53, 20 );
			textBoxBaselineRight.TabIndex	=	3;
			textBoxBaselineRight.TextAlign	=	HorizontalAlignment.Right;

			// textBoxAnalysisLeft
			textBoxAnalysisLeft.Location	=	new Point( 91, 79 );
			textBoxAnalysisLeft.Name		=	"textBoxAnalysisLeft";
			textBoxAnalysisLeft.Size		=	new Size( 53, 20 );
			textBoxAnalysisLeft.TabIndex	=	5;
			textBoxAnalysisLeft.TextAlign	=	HorizontalAlignment.Right;

			// label3
			label3.AutoSize		=	true;
			label3.Location		=	new Point( 23, 82 );
			label3.Name			=	"label3";
			label3.Size			=	new Size( 48, 13 );
			label3.TabIndex		=	4;
			label3.Text			=	"Anaylsis:";

			// label2
			label2.AutoSize		=	true;
			label2.Location		=	new Point( 112, 14 );
			label2.Name			=	"label2";
			label2.Size			=	new Size( 25, 13 );
			label2.TabIndex		=	6;
			label2.Text			=	"Left";

			// label4
			label4.AutoSize		=	true;
			label4.Location		=	new Point( 210, 14 );
			label4.Name			=	"label4";
			label4.Size			=	new Size( 32, 13 );
			label4.TabIndex		=	7;
			label4.Text			=	"Right";

			// textBoxAnalysisRight
			textBoxAnalysisRight.Location	=	new Point( 190, 79 );
			textBoxAnalysisRight.Name		=	"textBoxAnalysisRight";
			textBoxAnalysisRight.Size		=	new Size( 53, 20 );
			textBoxAnalysisRight.TabIndex	=	8;
			textBoxAnalysisRight.TextAlign	=	HorizontalAlignment.Right;

			// textBoxDriftRight
			textBoxDriftRight.Location		=	new Point( 190, 121 );
			textBoxDriftRight.Name			=	"textBoxDriftRight";
			textBoxDriftRight.Size			=	new Size( 53, 20 );
			textBoxDriftRight.TabIndex		=	11;
			textBoxDriftRight.TextAlign		=	HorizontalAlignment.Right;

			// textBoxDriftLeft
			textBoxDriftLeft.Location		=	new Point( 91, 121 );
			textBoxDriftLeft.Name			=	"textBoxDriftLeft";
			textBoxDriftLeft.Size			=	new Size( 53, 20 );
			textBoxDriftLeft.TabIndex		=	10;
			textBoxDriftLeft.TextAlign		=	HorizontalAlignment.Right;

			// label5
			label5.AutoSize		=	true;
			label5.Location		=	new Point( 23, 124 );
			label5.Name			=	"label5";
			label5.Size			=	new Size( 54, 13 );
			label5.TabIndex		=	9;
			label5.Text			=	"Drift Corr.:";

			// buttonOK
			buttonOK.DialogResult				=	DialogResult.OK;
			buttonOK.Location					=	new Point( 69, 192 );
			buttonOK.Name						=	"buttonOK";
			buttonOK.Size						=	new Size( 75, 23 );
			buttonOK.TabIndex					=	12;
			buttonOK.Text						=	"OK";
			buttonOK.UseVisualStyleBackColor	=	true;

			// buttonCancel
			buttonCancel.DialogResult				=	DialogResult.Cancel;
			buttonCancel.Location					=	new Point( 174, 192 );
			buttonCancel.Name						=	"buttonCancel";
			buttonCancel.Size						=	new Size( 75, 23 );
			buttonCancel.TabIndex					=	13;
			buttonCancel.Text						=	"Cancel";
			buttonCancel.UseVisualStyleBackColor	=	true;

			// labelTimeUnitBaselineLeft
			labelTimeUnitBaselineLeft.AutoSize		=	true;
			labelTimeUnitBaselineLeft.Location		=	new Point( 150, 42 );
			labelTimeUnitBaselineLeft.Name			=	"labelTimeUnitBaselineLeft";
			labelTimeUnitBaselineLeft.Size			=	new Size( 20, 13 );
			labelTimeUnitBaselineLeft.TabIndex		=	14;
			labelTimeUnitBaselineLeft.Text			=	"ms";

			// labelTimeUnitAnalysisLeft
			labelTimeUnitAnalysisLeft.AutoSize		=	true;
			labelTimeUnitAnalysisLeft.Location		=	new Point( 150, 82 );
			labelTimeUnitAnalysisLeft.Name			=	"labelTimeUnitAnalysisLeft";
			labelTimeUnitAnalysisLeft.Size			=	new Size( 20, 13 );
			labelTimeUnitAnalysisLeft.TabIndex		=	15;
			labelTimeUnitAnalysisLeft.Text			=	"ms";

			// labelTimeUnitDriftLeft
			labelTimeUnitDriftLeft.AutoSize			=	true;
			labelTimeUnitDriftLeft.Location			=	new Point( 150, 124 );
			labelTimeUnitDriftLeft.Name				=	"labelTimeUnitDriftLeft";
			labelTimeUnitDriftLeft.Size				=	new Size( 20, 13 );
			labelTimeUnitDriftLeft.TabIndex			=	16;
			labelTimeUnitDriftLeft.Text				=	"ms";

			// labelTimeUnitBaselineRight
			labelTimeUnitBaselineRight.AutoSize		=	true;
			labelTimeUnitBaselineRight.Location		=	new Point( 249, 42 );
			labelTimeUnitBaselineRight.Name			=	"labelTimeUnitBaselineRight";
			labelTimeUnitBaselineRight.Size			=	new Size( 20, 13 );
			labelTimeUnitBaselineRight.TabIndex		=	17;
			labelTimeUnitBaselineRight.Text			=	"ms";

			// labelTimeUnitAnalysisRight
			labelTimeUnitAnalysisRight.AutoSize		=	true;
			labelTimeUnitAnalysisRight.Location		=	new Point( 249, 82 );
			labelTimeUnitAnalysisRight.Name			=	"labelTimeUnitAnalysisRight";
			labelTimeUnitAnalysisRight.Size			=	new Size( 20, 13 );
			labelTimeUnitAnalysisRight.TabIndex		=	18;
			labelTimeUnitAnalysisRight.Text			=	"ms";

			// labelTimeUnitDriftRight
			labelTimeUnitDriftRight.AutoSize		=	true;
			labelTimeUnitDriftRight.Location		=	new Point( 249, 124 );
			labelTimeUnitDriftRight.Name			=	"labelTimeUnitDriftRight";
			labelTimeUnitDriftRight.Size			=	new Size( 20, 13 );
			labelTimeUnitDriftRight.TabIndex		=	19;
			labelTimeUnitDriftRight.Text			=	"ms";

			// DlgEditROICursors
			AutoScaleDimensions		=	new SizeF( 6f, 13f );
			AutoScaleMode			=	AutoScaleMode.Font;
			CancelButton			=	buttonCancel;
			ClientSize				=	new Size( 319, 234 );
			Controls.Add( labelTimeUnitDriftRight );
			Controls.Add( labelTimeUnitAnalysisRight );
			Controls.Add( labelTimeUnitBaselineRight );
			Controls.Add( labelTimeUnitDriftLeft );
			Controls.Add( labelTimeUnitAnalysisLeft );
			Controls.Add( labelTimeUnitBaselineLeft );
			Controls.Add( buttonCancel );
			Controls.Add( buttonOK );
			Controls.Add( textBoxDriftRight );
			Controls.Add( textBoxDriftLeft );
			Controls.Add( label5 );
			Controls.Add( textBoxAnalysisRight );
			Controls.Add( label4 );
			Controls.Add( label2 );
			Controls.Add( textBoxAnalysisLeft );
			Controls.Add( label3 );
			Controls.Add( textBoxBaselineRight );
			Controls.Add( textBoxBaselineLeft );
			Controls.Add( label1 );
			FormBorderStyle			=	FormBorderStyle.FixedDialog;
			MaximizeBox				=	false;
			MinimizeBox				=	false;
			Name					=	"DlgEditROICursors";
			StartPosition			=	FormStartPosition.CenterParent;
			Text					=	"Edit ROI Cursors";
			FormClosing				+=	new FormClosingEventHandler( DlgEditROICursors_FormClosing );
			Load					+=	new EventHandler( DlgEditROICursors_Load );
			ResumeLayout( false );
			PerformLayout();
		}


		public

		DlgEditROICursors(
			PropAnalyzer	pAnalyzer,
			TimeUnitHandler	timeUnitHandler )
        {
            InitializeComponent();

			propAnalyzer		=	pAnalyzer;
			this.timeUnitHandler	=	timeUnitHandler;

			// All six unit labels get the same display unit, matching the unit the Load handler
			// converts values into.
			labelTimeUnitBaselineLeft.Text	=	timeUnitHandler.GetDisplayUnitString();
			labelTimeUnitBaselineRight.Text	=	timeUnitHandler.GetDisplayUnitString();
			labelTimeUnitAnalysisLeft.Text	=	timeUnitHandler.GetDisplayUnitString();
			labelTimeUnitAnalysisRight.Text	=	timeUnitHandler.GetDisplayUnitString();
			labelTimeUnitDriftLeft.Text		=	timeUnitHandler.GetDisplayUnitString();
			labelTimeUnitDriftRight.Text	=	timeUnitHandler.GetDisplayUnitString();
		}

		private void
		
		DlgEditROICursors_Load(
			object					sender,
			EventArgs				e )
		{
			// Get The Default ROI Settings
			DefaultROIValues d =	
				propAnalyzer.AllROIs.GetDefaultROIValues();

			// Convert Into The Corrct Time Unit And Display It
			textBoxBaselineLeft.Text   =	timeUnitHandler.GetValueFromMuSec( d.BaselineLeft  ).ToString();
			// The stored defaults are in microseconds; each is converted to the display unit
			// before being shown.
			textBoxBaselineRight.Text  =	timeUnitHandler.GetValueFromMuSec( d.BaselineRight ).ToString();
			textBoxAnalysisLeft.Text   =	timeUnitHandler.GetValueFromMuSec( d.AnalysisLeft  ).ToString();
			textBoxAnalysisRight.Text  =	timeUnitHandler.GetValueFromMuSec( d.AnalysisRight ).ToString();
			textBoxDriftLeft.Text      =	timeUnitHandler.GetValueFromMuSec( d.DriftLeft     ).ToString();
			textBoxDriftRight.Text     =	timeUnitHandler.GetValueFromMuSec( d.DriftRight    ).ToString();
		}

		private void
		
		DlgEditROICursors_FormClosing(
			object					sender,
			FormClosingEventArgs	e )
		{
			// Runs on every close, including Cancel, so the caller must check DialogResult before
			// using Values.
			Values		=	new DefaultROIValues();

			int			val;

			// Text that is not a whole number, such as "" or "12.5", fails TryParse; that field
			// then keeps the new object's default, not the value shown on load.
			if ( Int32.TryParse( this.textBoxBaselineLeft.Text, out val ) )
				Values.BaselineLeft		=	timeUnitHandler.GetValueInMuSec(val);
			
			if ( Int32.TryParse( this.textBoxBaselineRight.Text, out val ) )
				Values.BaselineRight	=	timeUnitHandler.GetValueInMuSec(val);

			if ( Int32.TryParse( this.textBoxAnalysisLeft.Text, out val ) )
				Values.AnalysisLeft		=	timeUnitHandler.GetValueInMuSec(val);

			if ( Int32.TryParse( this.textBoxAnalysisRight.Text, out val ) )
				Values.AnalysisRight	=	timeUnitHandler.GetValueInMuSec(val);

			if ( Int32.TryParse( this.textBoxDriftLeft.Text, out val ) )
				Values.DriftLeft		=	timeUnitHandler.GetValueInMuSec(val);
			
			if ( Int32.TryParse( this.textBoxDriftRight.Text, out val ) )
				Values.DriftRight		=	timeUnitHandler.GetValueInMuSec(val);

			// Called only after all six fields are assigned.
			Values.Normalize();
		}
    }
}
