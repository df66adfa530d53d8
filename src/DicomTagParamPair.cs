/*
 * Pairs a DICOM tag with the acquisition-table row key it fills.
 */
using Dicom;

namespace NovelQCSystemVolumeSensitivityNS
{
    /// <summary>
    /// DICOM标签与参数名的对应关系
    /// </summary>
    public struct DicomTagParamPair
    {
        public DicomTag tag;
        public string param;
    }
}
