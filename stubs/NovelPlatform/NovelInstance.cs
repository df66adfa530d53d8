// Stand-in for the maker's image object and image-view interface. No DICOM reader is to be had,
// so an instance is read from a plain text header of Keyword=value lines (the keywords of
// DicomTag) and the raw 16-bit little-endian pixel file that its PixelData line names; README
// describes the format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Dicom;
using DicomFileAPI;
using DicomFileAPI.NM;

namespace NovelImageObjectNS
{
    /// <summary>
    /// One NM acquisition: header values, frames of pixels and its DICOM file object.
    /// </summary>
    public class NovelInstance
    {
        private readonly string m_strHeaderPath;

        private readonly Dictionary<string, List<string>> m_dictValues = new Dictionary<string, List<string>>();

        public NovelInstance(string strHeaderPath)
        {
            m_strHeaderPath = strHeaderPath;
            foreach (string strLine in File.ReadAllLines(strHeaderPath))
            {
                int nPos = strLine.IndexOf('=');
                if (nPos <= 0)
                    continue;
                string strKeyword = strLine.Substring(0, nPos).Trim();
                if (!m_dictValues.ContainsKey(strKeyword))
                    m_dictValues[strKeyword] = new List<string>();
                m_dictValues[strKeyword].Add(strLine.Substring(nPos + 1).Trim());
            }

            nMImageModule.ActualFrameDuration = GetDICOMTagValue(DicomTag.ActualFrameDuration, 0);

            // One line per rotation: NumberOfFramesInRotation\ActualFrameDuration.
            List<string> listRotations;
            if (m_dictValues.TryGetValue(DicomTag.RotationInformationSequence.Keyword, out listRotations))
            {
                var listItems = new List<NMRotationInfoItem>();
                foreach (string strRotation in listRotations)
                {
                    string[] strParts = strRotation.Split('\\');
                    listItems.Add(new NMRotationInfoItem()
                    {
                        NumberOfFramesInRotation = int.Parse(strParts[0], CultureInfo.InvariantCulture),
                        ActualFrameDuration = int.Parse(strParts[1], CultureInfo.InvariantCulture),
                    });
                }
                DcmFileObj = new DicomFileNMTomo(listItems);
            }
        }

        public int Width
        {
            get { return GetDICOMTagValue(DicomTag.Columns, 0); }
        }

        public int Height
        {
            get { return GetDICOMTagValue(DicomTag.Rows, 0); }
        }

        public NMImageModule nMImageModule { get; } = new NMImageModule();

        /// <summary>
        /// An IDicomFileNMTomo when the header lists rotations, else null.
        /// </summary>
        public object DcmFileObj { get; }

        public int GetFrameCount()
        {
            return GetDICOMTagValue(DicomTag.NumberOfFrames, 1);
        }

        /// <summary>
        /// The pixel file's bytes, every frame one after the other, as values of T.
        /// </summary>
        public T[] GetPixelData<T>() where T : struct
        {
            string strPixelFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_strHeaderPath)),
                GetDICOMTagValue(DicomTag.PixelData, ""));
            byte[] bytes = File.ReadAllBytes(strPixelFile);
            T[] values = new T[bytes.Length / Marshal.SizeOf(typeof(T))];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * Marshal.SizeOf(typeof(T)));
            return values;
        }

        /// <summary>
        /// The tag's first value, or defaultValue when the header lacks it.
        /// </summary>
        public T GetDICOMTagValue<T>(DicomTag tag, T defaultValue)
        {
            List<string> listValues;
            if (!m_dictValues.TryGetValue(tag.Keyword, out listValues))
                return defaultValue;
            return (T)Convert.ChangeType(listValues[0], typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// NM image module.
    /// </summary>
    public class NMImageModule
    {
        /// <summary>
        /// Duration of one frame in ms.
        /// </summary>
        public int ActualFrameDuration;
    }
}

namespace NovelImageInterface
{
    /// <summary>
    /// A viewer that shows image instances.
    /// </summary>
    public interface INovelGeneralImageViewController
    {
        void ClearImageContainers();

        void AddImageContainer(NovelImageObjectNS.NovelInstance instance);
    }
}
