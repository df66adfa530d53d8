// Stand-in for the maker's DICOM helper functions: each reads its value from the instance's
// header.
using System;
using System.Globalization;
using Dicom;
using NovelImageObjectNS;

namespace Utils2020
{
    public static class utils
    {
        /// <summary>
        /// AcquisitionDate (yyyyMMdd) and AcquisitionTime (HHmmss); DateTime.MinValue when absent.
        /// </summary>
        public static DateTime getAcquisitionDateTime(NovelInstance instance)
        {
            DateTime dtAcq;
            DateTime.TryParseExact(instance.GetDICOMTagValue(DicomTag.AcquisitionDate, "") +
                instance.GetDICOMTagValue(DicomTag.AcquisitionTime, ""),
                "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtAcq);
            return dtAcq;
        }

        public static DetectorInfo getDetectorInfo(NovelInstance instance)
        {
            return new DetectorInfo() { TotalScanArc = instance.GetDICOMTagValue(DicomTag.ScanArc, 0.0f) };
        }
    }

    public class DetectorInfo
    {
        /// <summary>
        /// Degrees covered by the scan.
        /// </summary>
        public float TotalScanArc;
    }

    public static class DcmFun
    {
        public static string GetCollimatorName(NovelInstance instance)
        {
            return instance.GetDICOMTagValue(DicomTag.CollimatorGridName, "");
        }

        /// <summary>
        /// The nuclide's half-life in seconds, and its name.
        /// </summary>
        public static float GetIsotopHalfLifeToS(NovelInstance instance, out string strIsotopName)
        {
            strIsotopName = instance.GetDICOMTagValue(DicomTag.Radionuclide, "");
            return instance.GetDICOMTagValue(DicomTag.RadionuclideHalfLife, 0.0f);
        }
    }

    public static class MPHDicomDefine
    {
        /// <summary>
        /// A multi-pinhole acquisition is one taken with the collimator named MPH.
        /// </summary>
        public static bool IsMPH(NovelInstance instance)
        {
            return DcmFun.GetCollimatorName(instance) == "MPH";
        }
    }
}
