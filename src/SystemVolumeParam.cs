/*
 * Carries the values SaveSVS_InputFile writes into the algorithm's .par file; PrepareParam
 * overwrites most of these defaults from the image before each write.
 */
namespace NovelQCSystemVolumeSensitivityNS
{
    //算法需要的参数
    class SystemVolumeParam
    {
        public string strRawFrameDataPath= "";
        public int nRawFrameDataOffset =0;
        public int nNumberOfFrames= 120;// 帧数
        public int nImageXSize = 512; // 图像宽度
        public int nImageYSize=512; // 图像高度
        public float fHalfLifePeriod =21672; // 半衰期
        public float fInitRadioactiveActivity = 1; // 初始放射性活度
        public float fInitCalibrationTime = 0; // 标定时间
        public float fAcquisitionTime = 0; // 采集时间
        /// <summary>
        /// A value of 1 also selects the MPH template.
        /// </summary>
        public int nIsMPHIn =0; // 是否为多光子采集
        public float fMPHBackground = 0.0f; // 多光子采集中的探测本底计数；很多情况下，该值太小，几乎趋向于0.
    }
}
