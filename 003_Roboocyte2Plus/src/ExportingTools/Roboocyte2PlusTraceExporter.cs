/*
 * Exports the current traces of the enabled recordings in the selection list, optionally with
 * voltage, as columns of a data file. collectExportData builds one RecordingTrace per enabled
 * recording, leak-subtracted when that is switched on and then corrected for baseline and drift.
 * It keeps the traces in ascending recording-ID order and then adds the headers in that same
 * order. constructRow walks the traces in that order, so each cell lands under its own header.
 * Shorter traces are padded with nulls.
 */
using System;
using System.Collections.Generic;
using Robo2Analyzer;
using System.Windows.Forms;
using Robo2PlusGUI;


namespace Roboocyte2Plus.ExportingTools
{
  class Roboocyte2PlusTraceExporter : Roboocyte2PlusExporter
  {
    /// <summary>
    /// Holds one recording's corrected current samples, its voltage samples (only when voltage is
    /// exported) and its tick from the sample rate.
    /// </summary>
    class RecordingTrace
    {
      public List<int> Current;
      public List<int> Voltage;
      public int Tick;
      public int RecordingID;

      public RecordingTrace(int recordingID)
      {
        Current = null;
        Voltage = null;
        Tick = 0;
        RecordingID = recordingID;
      }
    }

    /// <summary>
    /// Scale factors for the written values. Time is t × 0.001 × tick, rounded to 2 decimals, so t
    /// = 250 with tick = 100 gives 25.00. Current is raw × 0.0001, rounded to 1 decimal, so 123456
    /// gives 12.3.
    /// </summary>
    static readonly decimal timeBase = 0.001m;
    static readonly decimal currentBase = 0.0001m;
    static readonly decimal voltageBase = 0.0001m;

    RoiAnalyzer roiAnalyzer;
    SelectedRecInfos selRecInfos;
    /// <summary>
    /// Sorted by recording ID, which fixes the column order. Adding a second recording with the
    /// same ID throws at Add.
    /// </summary>
    SortedDictionary<int, RecordingTrace> recordingTraces;

    public Boolean ExportVoltage { get; set; }

    public Roboocyte2PlusTraceExporter(RoiAnalyzer roiAnalyzer,
                                       SelectedRecInfos selRecInfo,
                                       bool overwriteExistingFile = false) 
      : base("Roboocyte2Plus_Export", "_Traces", ".dat", false)
    {
      // ExportVoltage must be set before ExportData, because both the headers and every row read
      // it.
      this.ExportVoltage = false;
      this.roiAnalyzer = roiAnalyzer;
      this.selRecInfos = selRecInfo;

      this.recordingTraces = new SortedDictionary<int, RecordingTrace>();

      this.OverwriteExistingFile = overwriteExistingFile;
    }

    /// <summary>
    /// Adds two columns per recording, or three when voltage is exported. This count must match
    /// what addSamplePointForRecording adds on both of its branches.
    /// </summary>
    private void addExportHeaderAndTypesForRecording(int recordingID)
    {
      string suffix = "_RecordingID-" + recordingID;

      this.exportHeader.Add("Time(ms)" + suffix);
      this.exportTypes.Add(TypeCode.Decimal);

      this.exportHeader.Add("J(nA)" + suffix);
      this.exportTypes.Add(TypeCode.Decimal);

      if (this.ExportVoltage == true)
      {
        this.exportHeader.Add("U(mV)" + suffix);
        this.exportTypes.Add(TypeCode.Decimal);
      }
    }

    protected override void collectExportData()
    {
      // Cleared on every collect, so a repeated export does not duplicate traces.
      this.recordingTraces.Clear();
      foreach (SelectedRecInfo selRecInfo in selRecInfos.selRecInfoList)
      {
        // IV-curve headers, series headers and disabled recordings are skipped.
        if ((selRecInfo.IsIVCurveHeader == false) &&
            (selRecInfo.IsSeriesHeader == false) &&
            (selRecInfo.RecordingInfoFields.Enabled == true))
        {
          var traceRec = new RecordingTrace(selRecInfo.RecordingInfoFields.RecordingID);

          int tick = RoboTools.Conv.GetTick(selRecInfo.RecordingInfoFields.SampleRate);

          List<int> data;

          // With leak subtraction on, the subtraction is computed first and its result is read
          // back. Otherwise a copy of the raw data is used, because the loop below rewrites the
          // list in place.
          if (selRecInfo.RecordingInfoFields.LeakSubtractionOn == true)
          {
            RoboPropDll.LeakSubtractionInfo info = new RoboPropDll.LeakSubtractionInfo();
            info.HoldingVoltage = selRecInfo.RecordingInfoFields.LeakHoldingVoltage;
            info.LeakSweeps = selRecInfo.RecordingInfoFields.LeakSweeps;
            info.Type = selRecInfo.RecordingInfoFields.LeakType;

            int firstLeakRecID = selRecInfo.RecordingInfoFields.FirstLeakRecordingID;

            this.roiAnalyzer.CalcLeakSubtraction(traceRec.RecordingID, firstLeakRecID, info);

            data = this.roiAnalyzer.GetLeakSubtractionData(traceRec.RecordingID);
          }
          else
          {
            data = this.roiAnalyzer.GetACopyOfData(traceRec.RecordingID);
          }

          for (int i = 0; i < data.Count; i++)
          {
            // Applies baseline and drift correction to each sample, passing its index i.
            data[i] = this.roiAnalyzer.CorrectDataValue(selRecInfo.RecordingInfoFields.BaselineCorrectionOn, selRecInfo.Result.BaselineAverage,
                                                        selRecInfo.RecordingInfoFields.DriftCorrectionOn, selRecInfo.Result.Drift, data[i], i);
          }

          traceRec.Current = data;
          this.setMaximalRowCountIfLarger(traceRec.Current.Count);
          traceRec.Tick = tick;

          if (this.ExportVoltage == true)
          {
            traceRec.Voltage = this.roiAnalyzer.GetVoltageData(selRecInfo.RecordingInfoFields.RecordingID);
            this.setMaximalRowCountIfLarger(traceRec.Voltage.Count);
          }

          this.recordingTraces.Add(traceRec.RecordingID, traceRec);
        }
      }

      // Headers are added after all traces are known, in the same sorted key order that
      // constructRow uses.
      foreach (int id in this.recordingTraces.Keys)
      {
        this.addExportHeaderAndTypesForRecording(id);
      }
    }

    private void addSamplePointForRecording(RecordingTrace recTrace, int t)
    {
      // Time is written while either the current or the voltage still has a sample at t, and a
      // missing value becomes null.
      if ((t < recTrace.Current.Count) ||
          ((this.ExportVoltage == true) && (t < recTrace.Voltage.Count)))
      {
        templateRow.Add(Math.Round((decimal)t * timeBase * recTrace.Tick, 2));

        if (t < recTrace.Current.Count)
          templateRow.Add(Math.Round((decimal)recTrace.Current[t] * currentBase, 1));
        else
          templateRow.Add(null);

        if (this.ExportVoltage == true)
        {
          if (t < recTrace.Voltage.Count)
            templateRow.Add(Math.Round((decimal)recTrace.Voltage[t] * voltageBase, 1));
          else
            templateRow.Add(null);
        }
      }
      else
      {
        // Past the end of both lists every cell for this recording is null, so the column count
        // per recording stays fixed.
        templateRow.Add(null);
        templateRow.Add(null);

        if (this.ExportVoltage == true)
          templateRow.Add(null);
      }
    }

    protected override void constructRow(long row)
    {
      foreach (int r in this.recordingTraces.Keys)
      {
        this.addSamplePointForRecording(this.recordingTraces[r], (int)row);
      }
    }
  }
}
