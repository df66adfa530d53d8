// Stand-in for the DICOM library's tag type: a tag is known here by its DICOM keyword, which is
// also the key of its line in the acquisition header that NovelInstance reads.
namespace Dicom
{
    /// <summary>
    /// A DICOM attribute, named by its keyword.
    /// </summary>
    public class DicomTag
    {
        public static readonly DicomTag PatientName = new DicomTag("PatientName");
        public static readonly DicomTag StudyID = new DicomTag("StudyID");
        public static readonly DicomTag SeriesDescription = new DicomTag("SeriesDescription");
        public static readonly DicomTag BodyPartExamined = new DicomTag("BodyPartExamined");
        public static readonly DicomTag AcquisitionDate = new DicomTag("AcquisitionDate");
        public static readonly DicomTag AcquisitionTime = new DicomTag("AcquisitionTime");
        public static readonly DicomTag Rows = new DicomTag("Rows");
        public static readonly DicomTag Columns = new DicomTag("Columns");
        public static readonly DicomTag NumberOfFrames = new DicomTag("NumberOfFrames");
        public static readonly DicomTag PixelData = new DicomTag("PixelData");
        public static readonly DicomTag ActualFrameDuration = new DicomTag("ActualFrameDuration");
        public static readonly DicomTag RotationInformationSequence = new DicomTag("RotationInformationSequence");
        public static readonly DicomTag ScanArc = new DicomTag("ScanArc");
        public static readonly DicomTag CollimatorGridName = new DicomTag("CollimatorGridName");
        public static readonly DicomTag Radionuclide = new DicomTag("Radionuclide");
        public static readonly DicomTag RadionuclideHalfLife = new DicomTag("RadionuclideHalfLife");

        private DicomTag(string strKeyword)
        {
            Keyword = strKeyword;
        }

        public string Keyword { get; }
    }
}
