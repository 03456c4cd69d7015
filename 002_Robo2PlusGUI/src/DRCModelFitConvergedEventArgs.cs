/*
 * Event arguments carrying one PlotDRCurve, fixed at construction because the setter is private.
 */
using System;

namespace Robo2PlusGUI {
	public class DRCModelFitConvergedEventArgs : EventArgs {
		public DRCModelFitConvergedEventArgs(PlotDRCurve drc) {
			this.DRCurve = drc;
		}

		public PlotDRCurve DRCurve { get; private set; }
	}
}
