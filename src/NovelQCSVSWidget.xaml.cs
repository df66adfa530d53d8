/*
 * Displays the volume-sensitivity QC results, the acquisition parameters and the acquired image,
 * and loads both tables' templates on construction. UpdateResultsWidget writes the result fields
 * and then switches the collimator type. That type decides which per-collimator difference row is
 * left unhidden and which row receives the VSAC value. The collimator type is the only state kept
 * between calls, and it starts as LEGP.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NovelProtocolInterface;
using NovelImageInterface;
using ShareLibraryWPF;
using NovelQCGeneralControl;
using Dicom;

namespace NovelQCSystemVolumeSensitivityNS
{
    /// <summary>
    /// NovelQCSVSWidget.xaml 的交互逻辑
    /// </summary>
    public partial class NovelQCSVSWidget : UserControl
    {
        public INovelActivity Activity { get; set; }

        /// <summary>
        /// Decides both the COR_DIFF row that ShowOrHideItem passes false and the row
        /// UpdateVSACValue writes to. Any value other than LEHR, LEGP or HEGP is treated as MPH.
        /// </summary>
        private string m_strCollType = "LEGP"; //准直器种类

        /// <summary>
        /// 构造函数
        /// </summary>
        public NovelQCSVSWidget()
        {
            this.InitializeComponent();
            // Bindings in the XAML that have no explicit source resolve against this control.
            this.DataContext = this;

            #region 初始化表格
            {
                QCValueTable.QCValueTableDisplayName = "系统体积灵敏度的QC结果";
                AcqParamTable.QCValueTableDisplayName = "采集参数";

                // Loaded here, ahead of the ShowOrHideItem call below, which addresses rows of
                // QCValueTable by key.
                QCValueTable.LoadTableDataTemplateFile("..\\Config\\QCConfig\\SystemVolumeSensitivity\\SVSValue.xml");
                AcqParamTable.LoadTableDataTemplateFile("..\\Config\\QCConfig\\SystemVolumeSensitivity\\SVSAcqParam.xml");
            }
            #endregion

            #region 初始化图像显示面板
            {
                QCImagePanel.ImageViewTitle = "采集到的图像";
            }
            #endregion
            // With the initial LEGP type, COR_DIFF_LEGP gets false and the other three rows get
            // true.
            ShowOrHideItem(m_strCollType); //根据准直器类型显示不同的结果
            StyleChange.TextTextBlock(this);  //字体大小样式修改
        }

        /// <summary>
        /// 更新准直器类型
        /// </summary>
        /// <param name="strCollType">准直器类型</param>
        public void UpdateCollType(string strCollType)
        {
            m_strCollType = strCollType;
            ShowOrHideItem(m_strCollType);
        }

        /// <summary>
        /// 根据准直器类型显示或隐藏结果项
        /// </summary>
        /// <param name="strCollType">准直器类型</param>
        private void ShowOrHideItem(string strCollType)
        {
            // Exactly one of the four COR_DIFF rows is passed false, the one matching the
            // collimator, and the other three are passed true. An empty or unknown type lands in
            // the last branch, so MPH is the row passed false.
            if (strCollType.CompareTo("LEHR") == 0)
            {
                ShowOrHideLEHRItem(false);
                ShowOrHideLEGPItem(true);
                ShowOrHideHEGPItem(true);
                ShowOrHideMPHItem(true);
            }
            else if (strCollType.CompareTo("LEGP") == 0)
            {
                ShowOrHideLEHRItem(true);
                ShowOrHideLEGPItem(false);
                ShowOrHideHEGPItem(true);
                ShowOrHideMPHItem(true);
            }
            else if (strCollType.CompareTo("HEGP") == 0)
            {
                ShowOrHideLEHRItem(true);
                ShowOrHideLEGPItem(true);
                ShowOrHideHEGPItem(false);
                ShowOrHideMPHItem(true);
            }
            else
            {
                ShowOrHideLEHRItem(true);
                ShowOrHideLEGPItem(true);
                ShowOrHideHEGPItem(true);
                ShowOrHideMPHItem(false);
            }
        }
        /// <summary>
        /// The flag is forwarded unchanged to HideValueData for the COR_DIFF_LEHR key; the three
        /// methods below do the same for their own keys.
        /// </summary>
        private void ShowOrHideLEHRItem(bool bHide)
        {
            QCValueTable.HideValueData("COR_DIFF_LEHR", bHide);
        }
        private void ShowOrHideLEGPItem(bool bHide)
        {
            QCValueTable.HideValueData("COR_DIFF_LEGP", bHide);
        }
        private void ShowOrHideHEGPItem(bool bHide)
        {
            QCValueTable.HideValueData("COR_DIFF_HEGP", bHide);
        }
        private void ShowOrHideMPHItem(bool bHide)
        {
            QCValueTable.HideValueData("COR_DIFF_MPH", bHide);
        }

        /// <summary>
        /// 更新输出结果
        /// </summary>
        /// <param name="results">系统体积灵敏度输出结果</param>
        public void UpdateResultsWidget(SystemVolumeResultsParam results)
        {
            // dtQC uses DateTime's default, culture-dependent format. fSVS is rounded to two
            // decimals, so 3.14159 shows as 3.14.
            QCValueTable.SetValueData("QCTime", results.dtQC.ToString());
            QCValueTable.SetValueData("IsotopeName", results.strIsotope);
            QCValueTable.SetValueData("Collimator", results.strCollType);
            QCValueTable.SetValueData("COR", results.fSVS.ToString("0.00"));

            // Must run before UpdateVSACValue, which reads m_strCollType; otherwise the VSAC value
            // would land in the row of the previous collimator type.
            UpdateCollType(results.strCollType);
            UpdateVSACValue(results.fVSAC);
        }

        /// <summary>
        /// 更新体积敏感度一致性数据
        /// </summary>
        /// <param name="fVSAC"></param>
        private void UpdateVSACValue(float fVSAC)
        {
            // Uses the same branch order as ShowOrHideItem, so the value, for example 0.05 written
            // as "0.05", goes to the row that ShowOrHideItem passed false.
            if (m_strCollType.CompareTo("LEHR") == 0)
            {
                QCValueTable.SetValueData("COR_DIFF_LEHR", fVSAC.ToString("0.00"));
            }
            else if (m_strCollType.CompareTo("LEGP") == 0)
            {
                QCValueTable.SetValueData("COR_DIFF_LEGP", fVSAC.ToString("0.00"));
            }
            else if (m_strCollType.CompareTo("HEGP") == 0)
            {
                QCValueTable.SetValueData("COR_DIFF_HEGP", fVSAC.ToString("0.00"));
            }
            else
            {
                QCValueTable.SetValueData("COR_DIFF_MPH", fVSAC.ToString("0.00"));
            }
        }

    }
}
