/*
 * Drives the native system-volume-sensitivity algorithm through AlgorithWrapper. A handle is
 * created when the object is built and released by UnLoad. Between the two, Calculate prepares
 * parameters from the activity's image and the panel's activity entries, writes them to a .par
 * file built from a template, dumps the pixels as a raw float file, runs the algorithm on the .par
 * file, and reads back two floats into SVSResults. Both files share one timestamped stem under the
 * wrapper's parameter path. SVSResults is the object the panel displays, so fields set during
 * preparation appear even when the calculation later fails.
 */
using System;
using System.IO;
using System.Linq;
using AlgorithCSWrapper;
using ShareLibraryWPF;
using Dicom;
using DicomFileAPI;
using DicomFileAPI.NM;
using Utils2020;

namespace NovelQCSystemVolumeSensitivityNS
{
    class SVSProcessUnit
    {

        /// <summary>
        /// 算法信息获取或设置
        /// </summary>
        public NovelProtocolInterface.INovelActivity Activity { get; set; }

        /// <summary>输入算法处理参数</summary>
        SystemVolumeParam m_svsParam = new SystemVolumeParam();

        /// <summary>输出结果对象</summary>
        SystemVolumeResultsParam m_svsResults = new SystemVolumeResultsParam();
        /// <summary>
        /// The same instance for the object's whole life; the panel reads and writes its fields
        /// directly.
        /// </summary>
        public SystemVolumeResultsParam SVSResults { get { return m_svsResults; } }

        //定义算法实例指针
        IntPtr m_Algorithm = IntPtr.Zero;

        /// <summary>
        /// InitAlgorith receives strAlgorith and strDllName from this descriptor, and Calculate
        /// compares the run's return code with its nFinshCode.
        /// </summary>
        AlgorithCSWrapper.St_AlgorithType st_AlgorithType = new St_AlgorithType("QualityControlIndex",
            "SystemVolumeSensitivity", "SystemVolumeSensitivity.par");

        /// <summary>构造函数</summary>
        public SVSProcessUnit()
        {
            System.Diagnostics.Debug.WriteLine("SVSProcessUnit Begin");
            // The handle is created once per object and stays in use until UnLoad.
            m_Algorithm = AlgorithWrapper.InitAlgorith(st_AlgorithType.strAlgorith, "", st_AlgorithType.strDllName);
            System.Diagnostics.Debug.WriteLine("SVSProcessUnit end");
        }

        /// <summary>
        /// 反初始化
        /// </summary>
        public void UnLoad()
        {
            System.Diagnostics.Debug.WriteLine("~SVSProcessUnit Begin");
            AlgorithWrapper.UnloadAlgorith(m_Algorithm);
            // Zeroed after release, so any later Calculate passes IntPtr.Zero.
            m_Algorithm = IntPtr.Zero;
            //释放算法调用的动态链接库
            AlgorithWrapper.UnloadDll();
            System.Diagnostics.Debug.WriteLine("~SVSProcessUnit end");
        }

        /// <summary>
        /// 完成处理流程
        /// </summary>
        /// <returns></returns>
        public bool Calculate()
        {
            string strParFilePath = "";
            // PrepareParam must run first: it fills strRawFrameDataPath, which SaveInputDataFile
            // writes to, and it returns the .par path the algorithm reads.
            if (!PrepareParam(ref m_svsParam, ref strParFilePath))
                return false;
            if (!SaveInputDataFile(m_svsParam.strRawFrameDataPath)) //存储文件
                return false;

            //启动算法线程，获得处理结果，取回结果
            int nRet = AlgorithWrapper.Calculate(m_Algorithm, strParFilePath, "", 0);
            // Any code other than the descriptor's finish code returns false and leaves the
            // SVSResults numbers unchanged.
            if (nRet != st_AlgorithType.nFinshCode) //结果不匹配
                return false;

            //分配一定的内存空间
            int rownum = 2;
            IntPtr intPtr = IntPtr.Zero;
            float[] fParamOut = new float[rownum];
            // Two floats of 4 bytes each, so exactly 8 bytes of output are expected; any other
            // size leaves fSVS and fVSAC as they were and returns false.
            int nCountOfByte = System.Runtime.InteropServices.Marshal.SizeOf(fParamOut[0]) * rownum;
            int nRealSizeOfOut = 0;

            //获取结果
            AlgorithWrapper.GetOutput(m_Algorithm, ref intPtr, ref nRealSizeOfOut);

            bool bRet = false;
            if (nRealSizeOfOut == nCountOfByte)
            {
                //转换结果为float型数组
                System.Runtime.InteropServices.Marshal.Copy(intPtr, fParamOut, 0, rownum);

                //把结果添加到UI上
                m_svsResults.fSVS = fParamOut[0];
                // The output order is fixed: the first float is the sensitivity, and the second is
                // the VSAC value shown in the collimator's difference row.
                m_svsResults.fVSAC = fParamOut[1];

                bRet = true;
            }

            return bRet;
        }

        private bool PrepareParam(ref SystemVolumeParam param, ref string strParFilePath)
        {
            var instance = GetInputInstance();
            if (instance == null)
                return false;

            string fileRootPath = AlgorithCSWrapper.St_AlgorithType.GetParamPath();
            // A millisecond timestamp used as the stem of both the .dat and .par files, so each
            // run gets new names unless two runs fall in the same millisecond.
            string nowString = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");

            param.strRawFrameDataPath = fileRootPath + nowString + ".dat";
            param.nRawFrameDataOffset = 0;
            param.nNumberOfFrames = Convert.ToInt32(instance.GetFrameCount());
            param.nImageXSize = instance.Width;
            param.nImageYSize = instance.Height;
            // These three are fallbacks. The half-life is always replaced by the DICOM lookup just
            // below, and the other two are kept only if the panel's entries can't be turned into
            // values.
            param.fHalfLifePeriod = 21672;
            param.fInitRadioactiveActivity = 4.2f;
            param.fInitCalibrationTime = 3600;

            string strIsotopName = "";
            param.fHalfLifePeriod = DcmFun.GetIsotopHalfLifeToS(instance, out strIsotopName);
            // The isotope name is stored in SVSResults here as well, so a run overwrites what the
            // panel loaded from the same image.
            m_svsResults.strIsotope = strIsotopName;

            ScanActivitySetingParams activityParams = GetScanActivityParams();
            float fInitRadioactiveActivity = 0;
            float fInitCalibrationTime = 0;
            // GetScanActivityParams may return null if the panel is missing, and that would throw
            // here. The half-life in seconds, for example about 21672 s, is passed in so the panel
            // can decay-correct the entered activity.
            if (activityParams.GetInitRadioactiveActivity(
                param.fHalfLifePeriod,
                out fInitRadioactiveActivity,
                out fInitCalibrationTime))
            {
                param.fInitRadioactiveActivity = fInitRadioactiveActivity;
                param.fInitCalibrationTime = fInitCalibrationTime;
            }

            // The MPH check decides both the acquisition type and, through nIsMPHIn, which
            // template the .par file is built from.
            if (MPHDicomDefine.IsMPH(instance))
            {
                param.nIsMPHIn = 1;
                m_svsResults.strAcqType = "V";
            }
            else
            {
                param.nIsMPHIn = 0;
                var detectorInfo = utils.getDetectorInfo(instance);
                // Arcs are compared with a tolerance because they are floats: 180° maps to L and
                // 360° to H. Any other arc is reported as no type.
                if (Math.Abs(detectorInfo.TotalScanArc - 180) < 0.000001)
                {
                    m_svsResults.strAcqType = "L";
                }
                else if (Math.Abs(detectorInfo.TotalScanArc - 360) < 0.000001)
                {
                    m_svsResults.strAcqType = "H";
                }
                else
                {
                    m_svsResults.strAcqType = " ";
                }
            }
            // Set again from the same instance as in the panel's DICOM load.
            m_svsResults.strCollType = DcmFun.GetCollimatorName(instance);

            m_svsResults.dtQC = utils.getAcquisitionDateTime(instance);

            #region 采集时间
            // A default of 1 s when no timing is available.
            param.fAcquisitionTime = 1;
            // MPH takes a single frame duration; DICOM frame durations are in milliseconds, hence
            // the division by 1000.
            if (param.nIsMPHIn == 1)
                param.fAcquisitionTime = Convert.ToSingle(instance.nMImageModule.ActualFrameDuration) / 1000;
            else //符合或者单光子断层采集
            {
                var dcmfileNMTomo = instance.DcmFileObj as IDicomFileNMTomo;
                // An image that is neither MPH nor an NM tomo file ends preparation with false
                // before any .par file is written. If the tomo module is missing, the 1 s default
                // stays.
                if (dcmfileNMTomo == null) return false;
                if (dcmfileNMTomo.GetNMTomoAcquisitionModuleInfo() != null)
                {
                    var rotationInfoItemList = dcmfileNMTomo.GetNMTomoAcquisitionModuleInfo().listRotationInfoItemSQ;

                    float acqTime = 0.0F;
                    for (int rInfoIndex = 0; rInfoIndex < rotationInfoItemList.Count(); rInfoIndex++)
                    {
                        NMRotationInfoItem rotationItem = rotationInfoItemList[rInfoIndex];
                        if (rotationItem == null) continue;
                        // Time per rotation is frames times frame duration in ms, summed over
                        // rotations: two rotations of 60 frames at 20000 ms give 2,400,000 ms, or
                        // 2400 s after the division below. Null rotation entries are skipped.
                        acqTime += rotationItem.NumberOfFramesInRotation * Convert.ToInt32(rotationItem.ActualFrameDuration);
                    }

                    param.fAcquisitionTime = acqTime / 1000;
                }
            }
            #endregion

            // The .par file shares the .dat file's stem and is written only after every field
            // above is set.
            strParFilePath = fileRootPath + nowString + ".par";
            //存储路径
            SystemVolumeParam_InputFile.SaveSVS_InputFile(strParFilePath, param);

            return true;
        }

        private bool SaveInputDataFile(string strFilePath)
        {
            var instance = GetInputInstance();
            if (instance == null)
                return false;
            // An empty path fails here before any pixel data is read.
            if (strFilePath.Length == 0)
                return false;

            //保存数据文件
            var width = instance.Width;
            var height = instance.Height;
            var nFrameCount = instance.GetFrameCount();
            // One float per pixel per frame: a 128 by 128 image with 120 frames gives 1,966,080
            // values and a 7,864,320-byte file.
            int nPoints = Convert.ToInt32(width * height * nFrameCount);
            UInt16[] pixVal = instance.GetPixelData<UInt16>();
            //获取像素数据，输入到动态连接库中
            float[] pixValFloat = new float[nPoints];
            for (int i = 0; i < nPoints; ++i)
            {
                // Each 16-bit count becomes a float. The file holds raw 4-byte floats in the
                // machine's byte order with no header, which matches the offset of 0 written to
                // the .par file.
                pixValFloat[i] = pixVal[i];
            }
            // An existing file is left as it is and still reported as success.
            if (!File.Exists(strFilePath))
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(strFilePath, FileMode.Create)))
                {
                    byte[] bInsPixelValues = new byte[nPoints * 4];
                    Buffer.BlockCopy(pixValFloat, 0, bInsPixelValues, 0, bInsPixelValues.Length);
                    bw.Write(bInsPixelValues);
                }
            }

            return true;
        }

        /// <summary>
        /// 获取输入的instance
        /// </summary>
        /// <returns></returns>
        private NovelImageObjectNS.NovelInstance GetInputInstance()
        {
            // Null when Activity is unset or of another type, which makes both preparation and
            // saving return false.
            var pActivity = Activity as NovelQCSystemVolumeSensitivity;
            if (pActivity == null)
            {
                return null;
            }

            return pActivity.OriImageInst;
        }

        /// <summary>
        /// 获取活动面板中的定义的一些数据
        /// </summary>
        /// <returns></returns>
        private ScanActivitySetingParams GetScanActivityParams()
        {
            var pActivity = Activity as NovelQCSystemVolumeSensitivity;
            if (pActivity == null) return null;
            // Null when Init has not yet created the display widget or when the widget is of
            // another type.
            NovelSVSPanel widget = pActivity.ActivityDisplayWidget as NovelSVSPanel;
            if (widget != null)
                return widget.ScanActivityParams;

            return null;
        }
    }
}
