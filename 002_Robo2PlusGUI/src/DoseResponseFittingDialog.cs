/*
 * Lets the user pick one dose-response curve from a combo box, shows the four parameters of that
 * curve's logistic fit in text boxes, and runs the fit from the values typed there. The combo box
 * is rebuilt from the plot collection whenever visibility changes, and each combo index is mapped
 * to a curve ID. Selecting an item sets currentDrcID, which every later handler uses to find the
 * curve in the collection. A fit can be retried from up to 81 varied start values. Listeners learn
 * of a converged fit or of a trace to clear through two events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using R2PlusResultProperties;
using Robo2Analyzer;

namespace Robo2PlusGUI
{
    public partial class DoseResponseFittingDialog : UserControl
    {
        #region ======================================================== fields

        private const String buttonTextShowInitialParameters = "Initial Parameters";
        private const String buttonTextShowFittedParameters = "Fitted Parameters";
        /// <summary>
        /// Equals the length of the factor array in GetStartingParameters, so variation / 9 and
        /// variation % 9 both stay in range for variation 0 to 80.
        /// </summary>
        private const int VariationCount = 9;
        private DoseResponseCurvePlotCollection drPlotCollection;
        private Dictionary<int, DoseResponseCurveID> mapComboBoxIndex2DRCurveID;
        /// <summary>
        /// One cached brush per curve colour, used by the owner-drawn combo box; the brushes belong
        /// to this control and are released in DisposeBrushes.
        /// </summary>
        private Dictionary<Color, SolidBrush> mapOfBrushes;
        private DoseResponseCurveID currentDrcID;
        private readonly Type selectedFittingMethod = typeof(LogisticFit4P);

        #endregion

        /// <summary>
        /// Indexes the plot collection by currentDrcID, so it needs a selection to have been made
        /// first.
        /// </summary>
        public PlotDRCurve CurrentDRCurve { get { return drPlotCollection[currentDrcID]; } }

        #region ============================================================= ctor
        public DoseResponseFittingDialog(DoseResponseCurvePlotCollection drPlotCollection, DoseResponseCurveCollection drcBackingStore)
        {
            InitializeComponent();
            this.drPlotCollection = drPlotCollection;
            this.mapComboBoxIndex2DRCurveID = new Dictionary<Int32, R2PlusResultProperties.DoseResponseCurveID>();
            this.mapOfBrushes = new Dictionary<Color, SolidBrush>();
            currentDrcID = null;
        }

        #endregion

        #region ===================================================== event handling
        #region --------------------------------------------------------- EvtClearTrace        
        /// <summary>
        /// The empty default delegate lets the event be raised without checking for subscribers.
        /// </summary>
        public event Action<DRCModelFitConvergedEventArgs> EvtClearTrace = delegate { };
        void OnEvtClearTrace(PlotDRCurve drCurve)
        {
            EvtClearTrace(new DRCModelFitConvergedEventArgs(drCurve));
        }
        #endregion

        #region --------------------------------------------------------- DRCFitConverged
        public event EventHandler<DRCModelFitConvergedEventArgs> DRCFitConverged = delegate { };
        protected virtual void OnDRCFitConverged(DRCModelFitConvergedEventArgs e)
        {
            DRCFitConverged(this, e);
        }

        #endregion

        #endregion ==================================================

        #region ============================================= interface methods
        public void InitializeDRCuvesComboBox()
        {
            comboBoxDRCurves.Items.Clear();
            this.mapComboBoxIndex2DRCurveID.Clear();

            // Cached brushes are freed only once there are more than 8 and more than twice as many
            // as curves; for example, 10 brushes with 4 curves are freed, and 10 with 6 are kept.
            if (this.mapOfBrushes.Count > 8 && this.mapOfBrushes.Count > (2 * this.drPlotCollection.Count))
            {
                DisposeBrushes();
            }

            int indexToDefaultSelect = 0;
            var comparer = new DRCurveEqualityComparer();
            foreach (PlotDRCurve dr in this.drPlotCollection)
            {
                // The key is the item count taken before Add, so it equals the index the new item
                // will get.
                this.mapComboBoxIndex2DRCurveID[comboBoxDRCurves.Items.Count] = dr.DrCurve.ID;
                // Finds the previously selected curve by ID, so the selection survives a rebuild;
                // if that curve is gone, index 0 is used.
                if (currentDrcID != null && comparer.Equals(currentDrcID, dr.DrCurve.ID))
                {
                    indexToDefaultSelect = this.comboBoxDRCurves.Items.Count;
                }
                comboBoxDRCurves.Items.Add(dr.ToString());
                if (this.mapOfBrushes.ContainsKey(dr.Color) == false)
                {
                    this.mapOfBrushes[dr.Color] = new SolidBrush(dr.Color);
                }
            }

            if (comboBoxDRCurves.Items.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which shows the fit and
                // updates the arrow buttons.
                comboBoxDRCurves.SelectedIndex = indexToDefaultSelect;
                this.currentDrcID = this.mapComboBoxIndex2DRCurveID[indexToDefaultSelect];
            }
        }
        /// <summary>
        /// Rebuilding on every visibility change picks up curves added or removed while the control
        /// was hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            this.InitializeDRCuvesComboBox();
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Leaves currentDrcID as it is, so a later rebuild can still reselect that curve if it
        /// exists.
        /// </summary>
        public void ResetAll()
        {
            this.mapComboBoxIndex2DRCurveID.Clear();
            DisposeBrushes();
            comboBoxDRCurves.Items.Clear();
            textBoxParameter1.Text = String.Empty;
            textBoxParameter2.Text = String.Empty;
            textBoxParameter3.Text = String.Empty;
            textBoxParameter4.Text = String.Empty;
        }

        #endregion ================================================

        private void DisposeBrushes()
        {
            foreach (SolidBrush brush in this.mapOfBrushes.Values)
            {
                brush.Dispose();
            }
            this.mapOfBrushes.Clear();
        }

        /// <summary>
        /// Returns the initial set when the fit is not valid or when it is asked for; the initial
        /// set is estimated from the curve data only if the fit reports it invalid. Otherwise the
        /// fitted set is returned. Both come rounded.
        /// </summary>
        private List<double> GetDrcFitParams(DoseResponseCurve drc, bool showIntialParametersOfTheFit = false)
        {
            List<double> parameterSet;
            if (!drc.Fit.Valid || showIntialParametersOfTheFit)
            {
                // Calculate initial parameters if an intial parameterset is needed and currently is invalid
                if (!drc.Fit.InitialParameterSetValid)
                {
                    List<double> initParamSet = drc.Fit.EstimateInitialParameters(drc.X, drc.Y);
                    drc.Fit.InitialParameterSet = initParamSet;
                }
                parameterSet = drc.Fit.RoundedInitialParameterSet();
            }
            else
            {
                parameterSet = drc.Fit.RoundedFittedParameterSet();
            }
            return parameterSet;
        }

        private void DisplayDRCFit(DoseResponseCurve drc, bool showIntialParametersOfTheFit = false)
        {
            if (drc.Fit == null)
            {
                // A curve without a fit gets a LogisticFit4P; the true argument lets Activator use
                // a non-public constructor.
                drc.Fit = (DataFit)Activator.CreateInstance(this.selectedFittingMethod, true);
            }

            List<Double> parameterSet = GetDrcFitParams(drc, showIntialParametersOfTheFit);

            textBoxParameter1.Text = parameterSet[0].ToString();
            textBoxParameter2.Text = parameterSet[1].ToString();
            textBoxParameter3.Text = parameterSet[2].ToString();
            textBoxParameter4.Text = parameterSet[3].ToString();

            // The button shows the opposite of what the boxes hold. While initial values are shown
            // it offers the fitted ones, and it is disabled when the fit is not valid because
            // there are no fitted values to switch to.
            if (!drc.Fit.Valid || showIntialParametersOfTheFit)
            {
                buttonShowInitialParameters.Text = buttonTextShowFittedParameters;
                if (drc.Fit.Valid)
                {
                    buttonShowInitialParameters.Enabled = true;
                    buttonShowUsedStartParameters.Enabled = true;
                }
                else
                {
                    buttonShowInitialParameters.Enabled = false;
                    buttonShowUsedStartParameters.Enabled = true;
                }
            }
            else
            {
                buttonShowInitialParameters.Text = buttonTextShowInitialParameters;
                buttonShowInitialParameters.Enabled = true;
                buttonShowUsedStartParameters.Enabled = true;
            }
        }

        private void ActivateOrDeactivateSelectionButtons()
        {
            if (comboBoxDRCurves.SelectedIndex > 0)
            {
                buttonSelectionDown.Enabled = true;
            }
            else
            {
                buttonSelectionDown.Enabled = false;
            }

            if (comboBoxDRCurves.SelectedIndex < (comboBoxDRCurves.Items.Count - 1))
            {
                buttonSelectionUp.Enabled = true;
            }
            else
            {
                buttonSelectionUp.Enabled = false;
            }
        }

        private void OnComboBoxDRCurvesSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is used directly as a map key, so the map must have been filled with
            // the same indices as the items.
            PlotDRCurve drc = drPlotCollection[mapComboBoxIndex2DRCurveID[comboBoxDRCurves.SelectedIndex]];
            currentDrcID = drc.DrCurve.ID;
            DisplayDRCFit(drc.DrCurve);
            ActivateOrDeactivateSelectionButtons();
        }

        /// <summary>
        /// Reads the four text boxes and scales EC50 and slope by factors chosen from variation.
        /// Variation 0 gives factors 1 and 1, so the typed values are used as they are. Variation
        /// 10 gives 10 / 9 = 1 and 10 % 9 = 1, so both are multiplied by 1.1. Variation 80 gives
        /// index 8 for both, so both are multiplied by 0.6.
        /// </summary>
        private List<Double> GetStartingParameters(int variation)
        {
            List<double> startingValues = new List<double>(4);
            startingValues.Add(Double.Parse(textBoxParameter1.Text));   //Lower Asymp
            startingValues.Add(Double.Parse(textBoxParameter2.Text));   //Upper Asymp
            startingValues.Add(Double.Parse(textBoxParameter3.Text));   //EC50
            startingValues.Add(Double.Parse(textBoxParameter4.Text));   //Slope

            double[] variationFactors = { 1d, 1.1, 0.9, 1.2, 0.8, 1.3, 0.7, 1.4, 0.6 };

            // Integer division moves the EC50 factor on once every 9 variations, and the remainder
            // cycles the slope factor. Together they cover all 81 pairs.
            double variationFactorEC50 = variationFactors[variation / VariationCount];
            double variationFactorSlope = variationFactors[variation % VariationCount];

            // vary the starting parameters EC50 and slope
            startingValues[2] *= variationFactorEC50;
            startingValues[3] *= variationFactorSlope;

            return startingValues;
        }

        private void OnButtonFitClick(object sender, EventArgs e)
        {
            PlotDRCurve drc = this.CurrentDRCurve;

            // Only start the fit if there are actually more data points than fit parameters.
            if (drc.DrCurve.X.Count > drc.DrCurve.Fit.CountOfParameters)
            {
                bool curveFitSucess = false;

                // variation factors are only applied if the "Vary Par." checkbox is checked, otherwise a single run is sufficient.
                int variations = this.checkBoxVaryStartParameters.Checked ? VariationCount * VariationCount : 1;

                // Each try rebuilds the start values from the text boxes, so a failed try does not
                // carry over into the next one.
                for (int variation = 0; variation < variations; variation++)
                {
                    drc.DrCurve.Fit.InitialParameterSet = this.GetStartingParameters(variation);

                    // if the calculation of the fit converges, display the result and exit the loop
                    if (drc.DrCurve.Fit.FitToData(drc.DrCurve.X, drc.DrCurve.Y))
                    {
                        DisplayDRCFit(drc.DrCurve);
                        OnDRCFitConverged(new DRCModelFitConvergedEventArgs(drc));
                        curveFitSucess = true;
                        break;
                    }
                }

                if (!curveFitSucess)
                {
                    MessageBox.Show(
                        "The fit didn't converge! Try it again with different starting parameters!",
                        "Warning!",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    // After every try has failed, listeners are asked to clear the drawn trace for
                    // this curve.
                    OnEvtClearTrace(drc);
                }
            }
            else
            {
                MessageBox.Show(
                    "The model can't be fitted to the given data! " + "There are only " + drc.DrCurve.X.Count.ToString() +
                    " data points for " + drc.DrCurve.Fit.CountOfParameters + " parameters of the model!",
                    "Insufficient Data!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps a parameter text box to its index 0 to 3 in the parameter list; any other box gives
        /// 0.
        /// </summary>
        private int determineTBNumber(TextBox txtBox)
        {
            if (txtBox == this.textBoxParameter1) { return 0; }
            else if (txtBox == this.textBoxParameter2) { return 1; }
            else if (txtBox == this.textBoxParameter3) { return 2; }
            else if (txtBox == this.textBoxParameter4) { return 3; }
            else { return 0; }
        }

        /// <summary>
        /// Runs when focus leaves a parameter box. A valid number goes straight into the fit's
        /// initial parameter at that index. Invalid text is reported and replaced with the stored
        /// initial value, so the boxes hold numbers again before GetStartingParameters parses them.
        /// </summary>
        private void OnTextBoxParameterLeave(object sender, EventArgs e)
        {
            TextBox txtBox = (TextBox)sender;
            Double parsedDouble;
            int parameterNumber = this.determineTBNumber(txtBox);

            // Try to parse double. If valid, then set the drc parameter
            if (Double.TryParse(txtBox.Text, out parsedDouble))
            {
                drPlotCollection[currentDrcID].DrCurve.Fit.SetInitialParameter(parameterNumber, parsedDouble);
            }
            else 
            {
                String messageText= txtBox.Text + " is not a valid input format for parameter "
                    + drPlotCollection[currentDrcID].DrCurve.Fit.ParameterNames()[parameterNumber] + ".";

                MessageBox.Show(messageText,
                        "Parameter Input Format",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                txtBox.Text =
                    drPlotCollection[currentDrcID].DrCurve.Fit.InitialParameterSet[parameterNumber].ToString();
            }
        }

        private void OnButtonSelectionDownClick(object sender, EventArgs e)
        {
            // The arrow buttons are enabled only when the index can move, so the index stays in
            // range; the change raises SelectedIndexChanged.
            comboBoxDRCurves.SelectedIndex--;
        }

        private void OnButtonSelectionUpClick(object sender, EventArgs e)
        {
            comboBoxDRCurves.SelectedIndex++;
            // Clearing the text selection and moving focus to the button keeps the combo box from
            // holding focus or highlight after the step.
            comboBoxDRCurves.Select(0, 0);
            buttonSelectionUp.Focus();
        }

        private void OnComboBoxDRCurvesDrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // DrawItem can fire with index -1 when nothing is selected, or while the list is
            // empty, so no lookup is done then.
            if (comboBox.Items.Count == 0 || e.Index == -1)
            {
                return;
            }

            String itemText = comboBox.Items[e.Index].ToString();
            // Draws each item in its curve's colour; the brush must already be in the cache, and
            // InitializeDRCuvesComboBox puts it there.
            Brush brush = this.mapOfBrushes[this.drPlotCollection[this.mapComboBoxIndex2DRCurveID[e.Index]].Color];
            e.Graphics.DrawString(itemText, ((Control)sender).Font, brush, e.Bounds.X, e.Bounds.Y);
        }

        private void OnButtonShowInitialOrFittedParametersClick(object sender, EventArgs e)
        {
            PlotDRCurve r2pDrC = this.drPlotCollection[this.currentDrcID];
            // Asks for initial values when the button offers them, that is when fitted values are
            // on screen, and asks for fitted values otherwise.
            this.DisplayDRCFit(r2pDrC.DrCurve, (buttonShowInitialParameters.Text == buttonTextShowInitialParameters));
        }

        private void OnButtonShowUsedStartParametersClick(object sender, EventArgs e)
        {
            PlotDRCurve drc = this.drPlotCollection[this.currentDrcID];
            // Always shows the initial start values, with the same units as the labels beside the
            // boxes.
            List<Double> parameterSet = GetDrcFitParams(drc.DrCurve, true);
            string text =
                string.Format(
                    "Used fit parameters:\nLower Asymptote: {0} nA\nUpper Asymptote: {1} nA\nEC50/IC50: {2} mM\nSlope: {3}\n",
                    parameterSet[0], parameterSet[1], parameterSet[2], parameterSet[3]);
            MessageBox.Show(
                text,
                "Info",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        private void OnButtonCalcStartParamsClick(object sender, EventArgs e)
        {
            PlotDRCurve drc = this.drPlotCollection[this.currentDrcID];
            // Overwrites any typed start values with fresh estimates from the data and clears the
            // drawn trace. DisplayDRCFit still shows the fitted values if the fit is valid.
            List<double> initPars = drc.DrCurve.Fit.EstimateInitialParameters(drc.DrCurve.X, drc.DrCurve.Y);
            drc.DrCurve.Fit.InitialParameterSet = initPars;
            OnEvtClearTrace(drc);
            DisplayDRCFit(drc.DrCurve);
        }
    }
}
