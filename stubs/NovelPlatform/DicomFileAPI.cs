// Stand-in for the maker's DICOM file API: the NM tomographic acquisition module with its
// rotations, as NovelInstance reads them from the acquisition header.
using System.Collections.Generic;
using DicomFileAPI.NM;

namespace DicomFileAPI
{
    /// <summary>
    /// A tomographic NM file.
    /// </summary>
    public interface IDicomFileNMTomo
    {
        NMTomoAcquisitionModuleInfo GetNMTomoAcquisitionModuleInfo();
    }

    /// <summary>
    /// The tomographic NM file behind a NovelInstance whose header lists rotations.
    /// </summary>
    public class DicomFileNMTomo : IDicomFileNMTomo
    {
        private readonly NMTomoAcquisitionModuleInfo m_moduleInfo = new NMTomoAcquisitionModuleInfo();

        public DicomFileNMTomo(List<NMRotationInfoItem> listRotations)
        {
            m_moduleInfo.listRotationInfoItemSQ = listRotations;
        }

        public NMTomoAcquisitionModuleInfo GetNMTomoAcquisitionModuleInfo()
        {
            return m_moduleInfo;
        }
    }
}

namespace DicomFileAPI.NM
{
    /// <summary>
    /// NM tomographic acquisition module.
    /// </summary>
    public class NMTomoAcquisitionModuleInfo
    {
        public List<NMRotationInfoItem> listRotationInfoItemSQ = new List<NMRotationInfoItem>();
    }

    /// <summary>
    /// One item of the rotation information sequence.
    /// </summary>
    public class NMRotationInfoItem
    {
        public int NumberOfFramesInRotation;

        /// <summary>
        /// Duration of one frame in ms.
        /// </summary>
        public int ActualFrameDuration;
    }
}
