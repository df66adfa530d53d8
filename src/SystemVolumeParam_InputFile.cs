/*
 * Builds the algorithm's .par file by copying a template line by line. Every line that contains a
 * known setting key is rewritten with that key and the matching value from SystemVolumeParam. The
 * template is the MPH variant when nIsMPHIn is 1, and the standard one otherwise. A missing
 * template or an I/O error is shown to the user in a message box and reported as false. The output
 * file is overwritten on each call.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using NovelPathHelper;

namespace NovelQCSystemVolumeSensitivityNS
{
    class SystemVolumeParam_InputFile
    {
        //保存配置文件
        static public bool SaveSVS_InputFile(string strFilePath, SystemVolumeParam param)
        {

            // Templates are looked up under AlgorithmHelper's NEMA template path; the output path
            // comes from the caller.
            string TemplateFileName = AlgorithmHelper.AlgorithmNEMA_TemplatesPath + "\\SystemVolumeSensitivity_Template.par";
            if (param.nIsMPHIn == 1) //多光子
                TemplateFileName = AlgorithmHelper.AlgorithmNEMA_TemplatesPath +
                    "\\SystemVolumeSensitivity_Template_MPH.par";

            if (!File.Exists(TemplateFileName))
            {
                MessageBox.Show("系统体积灵敏度模板参数文件不存在");
                return false;
            }
            //以只读形式打开指定文件，该文件肯定存在       
            try
            {
                // The template is read with Encoding.Default, while the writer uses StreamWriter's
                // default UTF-8 encoding.
                using (StreamReader stringSRead = new StreamReader(TemplateFileName, Encoding.Default))
                {
                    using (StreamWriter stringSWrite = new StreamWriter(strFilePath))
                    {
                        string strSingleLine = "";

                        //将模板参数改为配置状态信息
                        while (!stringSRead.EndOfStream)
                        {
                            bool bWriteLine = false;
                            strSingleLine = stringSRead.ReadLine();
                            // Only spaces are trimmed before matching.
                            var strLine = strSingleLine.Trim(' ');
                            // The first key found anywhere in the line wins, and the whole line is
                            // replaced, so any text around the key is dropped. For example, a line
                            // "  NumberOfFrames:= 120;" becomes "NumberOfFrames:= 64;" for 64
                            // frames. Keys include the space after :=, so a template line without
                            // that space is copied unchanged.
                            var nPos = Array.FindIndex(SVS_Setting_String, 0, str => strLine.Contains(str));
                            if (nPos != -1)
                            {
                                bWriteLine = true;
                                stringSWrite.Write(SVS_Setting_String[nPos]);
                                // nPos is an index into SVS_Setting_String that is compared with
                                // SystemVolume_Setting values, so the array and the enum must list
                                // the keys in the same order.
                                switch (nPos)
                                {
                                    case (int)SystemVolume_Setting.SVS_RawFrameDataPath: stringSWrite.Write(param.strRawFrameDataPath); break;
                                    case (int)SystemVolume_Setting.SVS_RawFrameDataOffset: stringSWrite.Write(param.nRawFrameDataOffset); break;
                                    case (int)SystemVolume_Setting.SVS_NumberOfFrames: stringSWrite.Write(param.nNumberOfFrames); break;
                                    case (int)SystemVolume_Setting.SVS_ImageXSize: stringSWrite.Write(param.nImageXSize); break;
                                    case (int)SystemVolume_Setting.SVS_ImageYSize: stringSWrite.Write(param.nImageYSize); break;
                                    // Floats get two decimals in the current culture, so 21672 is
                                    // written as 21672.00.
                                    case (int)SystemVolume_Setting.SVS_HalfLifePeriod: stringSWrite.Write(string.Format("{0:F2}", param.fHalfLifePeriod)); break;
                                    case (int)SystemVolume_Setting.SVS_InitRadioactiveActivity: stringSWrite.Write(string.Format("{0:F2}", param.fInitRadioactiveActivity)); break;
                                    case (int)SystemVolume_Setting.SVS_InitCalibrationTime: stringSWrite.Write(string.Format("{0:F2}", param.fInitCalibrationTime)); break;
                                    case (int)SystemVolume_Setting.SVS_AcquisitionTime: stringSWrite.Write(string.Format("{0:F2}", param.fAcquisitionTime)); break;
                                    case (int)SystemVolume_Setting.SVS_IsMPHIn: stringSWrite.Write(param.nIsMPHIn); break;
                                }
                                // Replaced lines end in a bare \n, while copied lines use
                                // WriteLine and so end in Environment.NewLine.
                                stringSWrite.Write(";\n");
                            }
                            if (!bWriteLine)
                            {
                                stringSWrite.WriteLine(strSingleLine);
                            }
                        }
                        stringSWrite.Flush();
                        stringSWrite.Close();
                        stringSRead.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message is shown to the user and the method returns false; a
                // partly written output file can remain.
                MessageBox.Show(string.Format("系统体积灵敏度参数文件读写异常，{0:S}", e.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each key's position in this array is its SystemVolume_Setting value.
        /// </summary>
        public static readonly string[] SVS_Setting_String = {
            "RawFrameDataPath:= ",//原始数据文件的存储路径
            "RawFrameDataOffset:= ",//原始数据文件文件头大小
            "NumberOfFrames:= ",//Frame 数量
            "ImageXSize:= ",//Frame 宽度
            "ImageYSize:= ",//Frame 高度可调整范围
            "HalfLifePeriod:= ",//体积辐射源的核素的半衰期
            "InitRadioactiveActivity:= ",//源的初始的放射性活度
            "InitCalibrationTime:= ",//源的初始的放射性活度标定时刻
            "AcquisitionTime:= ",//源扫描的采集总时间
            "IsMPHIn:= ", // 是否为多光子数据
            };

        private enum SystemVolume_Setting
        {
            SVS_RawFrameDataPath,
            SVS_RawFrameDataOffset,
            SVS_NumberOfFrames,
            SVS_ImageXSize,
            SVS_ImageYSize,
            SVS_HalfLifePeriod,
            SVS_InitRadioactiveActivity,
            SVS_InitCalibrationTime,
            SVS_AcquisitionTime,
            SVS_IsMPHIn,
            /// <summary>
            /// Equals the number of keys, 10, and matches no case in the switch.
            /// </summary>
            SVS_Total_Number
        };
    }
}
