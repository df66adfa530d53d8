using System;

namespace NovelQCSystemVolumeSensitivityNS
{
    /// <summary>
    ///  算法最终结果
    /// </summary>
    public class SystemVolumeResultsParam
    {
        /// <summary>
        /// 质控时间
        /// </summary>
        public DateTime dtQC;

        /// <summary>
        /// 使用的核素名称
        /// </summary>
        public string strIsotope = "";

        /// <summary>
        /// 采集的类型，如静态"L"，SPECT"H" 和多光子"V"
        /// </summary>
        public string strAcqType = " ";

        /// <summary>
        /// 使用的准直器型号
        /// </summary>
        public string strCollType = "LEGP";

        /// <summary>
        /// 体积灵敏度的结果
        /// </summary>
        public float fSVS = 0;

        /// <summary>
        /// 体积灵敏度稳定性的结果
        /// </summary>
        public float fVSAC = 0.0f;
    }

    // 定标计算中得到的输出内容
    public class AcqTimingParam
    {
        /// <summary>
        /// 全模体采集时刻
        /// </summary>
        public DateTime dtFullAcqTime;

        /// <summary>
        /// 空模体采集时刻
        /// </summary>
        public DateTime dtEmptyAcqTime;

        /// <summary>
        /// 扫描文件的开始时间
        /// </summary>
        public DateTime dtStartAcqTime;

        /// <summary>
        /// 扫描文件的结束时间
        /// </summary>
        public DateTime dtEndAcqTime;

        /// <summary>
        /// 被扫描模体的放射性活度
        /// </summary>
        public float fFullActivity = 1; //避免被除数为0

        /// <summary>
        /// 空模体的活度
        /// </summary>
        public float fEmptyActivity = 0;
    }
}
