/*
 * Writes the fitted dose-response curves to a data file, two columns per curve (concentration and
 * fitted value) and one row per sample point. collectExportData runs first, through the base
 * ExportData: for each curve whose fit is valid it adds that curve's header and type entries,
 * samples the fit, stores the sample lists in fitCurveSamples and raises the base row count. The
 * base class then calls constructRow once per row, and it appends each stored curve's point for
 * that row to templateRow.
 */
using System;
using System.Collections.Generic;
using R2PlusResultProperties;
using Robo2Analyzer;
using Robo2PlusGUI;
using System.Linq;

namespace Roboocyte2Plus.ExportingTools
{
  class Roboocyte2PlusDRCurveFitSampleExporter : Roboocyte2PlusExporter
  {
    DoseResponseCurveCollection drCurveCollection;
    Dictionary<DoseResponseCurveID, Tuple<List<double>,List<double>>> fitCurveSamples;
    /// <summary>
    /// Number of sample points requested per curve; the setter guarantees it is at least 3.
    /// </summary>
    int sampleCount;

    public int SampleCount
    {
      get
      {
        return sampleCount;
      }
      set
      {
        // Values of 2 or less are raised to 3, so 0 or -1 become 3, while 5 stays 5.
        if (value > 2)
          sampleCount = value;
        else
          sampleCount = 3;
      }
    }

    public ValueMode SelectedValueMode { get; set; }
    /// <summary>
    /// This property and the next two are read-only views of SelectedValueMode, each true for
    /// exactly one mode.
    /// </summary>
    public Boolean MaximumCurrent
    {
      get
      {
        return SelectedValueMode == ValueMode.Maximum;
      }
    }
    public Boolean MinimumCurrent
    {
      get
      {
        return SelectedValueMode == ValueMode.Minimum;
      }
    }
    public Boolean AreaUnderTheCurve
    {
      get
      {
        return SelectedValueMode == ValueMode.AreaUnderTheCurve;
      }
    }

    /// <summary>
    /// The base receives false for overwriting, and the caller's choice is applied afterwards
    /// through OverwriteExistingFile.
    /// </summary>
    public Roboocyte2PlusDRCurveFitSampleExporter(DoseResponseCurveCollection drCurveCollection,
                                                  ValueMode valueMode,
                                                  int sampleCount,
                                                  bool overwriteExistingFile = false) 
      : base("Roboocyte2Plus_Export", 
             "_CalculatedFitCurve", 
             ".dat", 
             false)
    {
      this.drCurveCollection = drCurveCollection;
      this.fitCurveSamples = new Dictionary<DoseResponseCurveID, Tuple<List<double>, List<double>>>();

      this.SelectedValueMode = valueMode;
      // The SampleCount setter keeps at least 3 samples.
      this.SampleCount = sampleCount;
      this.OverwriteExistingFile = overwriteExistingFile;
    }

    /// <summary>
    /// Adds two decimal columns named "C(mM)_&lt;id&gt;_&lt;fit type&gt;" and "&lt;value mode short
    /// description&gt;_&lt;id&gt;_&lt;fit type&gt;". They must match the two cells that
    /// addPointForSampledDRCurveFit adds for each curve in every row.
    /// </summary>
    private void addExportHeaderAndTypesForSampledDRCurveFit(DoseResponseCurveID drcID, string typeOfFit)
    {
      string suffix = "_" + drcID.ToString() + "_" + typeOfFit;

      this.exportHeader.Add("C(mM)" + suffix);
      this.exportTypes.Add(TypeCode.Decimal);

      this.exportHeader.Add(this.SelectedValueMode.GetShortDescription() + suffix);
      this.exportTypes.Add(TypeCode.Decimal);
    }

    protected override void collectExportData()
    {
      // With no curves the row count stays 0, so ExportData reports "Nothing to export".
      if (drCurveCollection.Count == 0)
        return;

      foreach (var drcID in drCurveCollection.Keys)
      {
        DataFit fit = drCurveCollection[drcID].Fit;
        // Curves without a fit, or with an invalid one, get no columns and no samples.
        if ((fit != null) && (fit.Valid == true))
        {
          this.addExportHeaderAndTypesForSampledDRCurveFit(drcID, fit.TypeOfFit);

          var XValues = drCurveCollection[drcID].X;
          double minXValue = XValues.Min();
          double maxXValue = XValues.Max();
          // Asks DataFit for SampleCount x positions between the smallest and largest x of this
          // curve, then evaluates the fit at each of them.
          List<double> sampledLogX = DataFit.GetIntervalPointsOfLog10Range(minXValue, maxXValue, SampleCount);
          List<double> fitSamples = fit.GetSamplesOfFittedCurve(sampledLogX);
          var curveSample = new Tuple<List<double>, List<double>>(sampledLogX, fitSamples);
          
          fitCurveSamples[drcID] = curveSample;
          // The file gets as many rows as the longest sample list of any curve.
          setMaximalRowCountIfLarger(sampledLogX.Count);
        }
      }
    }
    private void addPointForSampledDRCurveFit(Tuple<List<double>, List<double>> fitSample, int t)
    {
      // Rows past this curve's sample count get two null cells, so the columns of later curves
      // keep their positions.
      if (t < fitSample.Item2.Count)
      {
        templateRow.Add(fitSample.Item1[t]);
        templateRow.Add(fitSample.Item2[t]);
      }
      else
      {
        templateRow.Add(null);
        templateRow.Add(null);
      }

    }
    protected override void constructRow(long row)
    {
      foreach (var drcID in fitCurveSamples.Keys)
      {
        // The row index is cast to int to match the list indexer. Row counts here come from list
        // lengths, which fit in an int.
        this.addPointForSampledDRCurveFit(fitCurveSamples[drcID], (int)row);
      }
    }
  }
}
