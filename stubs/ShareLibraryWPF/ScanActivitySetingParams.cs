// Stand-in for the maker's shared WPF library: the syringe activities that the user types, and
// the source activity they give.
using System;

namespace ShareLibraryWPF
{
    /// <summary>
    /// The full and the empty syringe activity, when each was measured, and when the scan was
    /// acquired.
    /// </summary>
    public class ScanActivitySetingParams
    {
        public string FullInjectionActivity { get; set; } = "";

        public string EmptyInjectionActivity { get; set; } = "";

        /// <summary>
        /// When the full syringe was measured; left empty, at the acquisition.
        /// </summary>
        public DateTime? FullMeasureTime { get; set; }

        /// <summary>
        /// When the empty syringe was measured; left empty, with the full one.
        /// </summary>
        public DateTime? EmptyMeasureTime { get; set; }

        public DateTime AcqDateTime { get; set; }

        /// <summary>
        /// The activity put into the source, at the time the full syringe was measured: the full
        /// activity less the empty one decay-corrected to that time; and the seconds from that
        /// time to the acquisition. False when an activity is not a number.
        /// </summary>
        public bool GetInitRadioactiveActivity(float halfLifeS, out float fActivity, out float fCalibrationTime)
        {
            fActivity = 0;
            fCalibrationTime = 0;
            float fFull, fEmpty;
            if (!float.TryParse(FullInjectionActivity, out fFull) || !float.TryParse(EmptyInjectionActivity, out fEmpty))
                return false;

            DateTime dtFull = FullMeasureTime ?? AcqDateTime;
            DateTime dtEmpty = EmptyMeasureTime ?? dtFull;
            double fLambda = Math.Log(2) / halfLifeS;
            fActivity = (float)(fFull - fEmpty * Math.Exp(fLambda * (dtEmpty - dtFull).TotalSeconds));
            fCalibrationTime = (float)(AcqDateTime - dtFull).TotalSeconds;
            return true;
        }
    }
}
