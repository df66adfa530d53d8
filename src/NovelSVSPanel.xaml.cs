/*
 * Hosts the QC widget for this activity and turns command strings into widget updates. UpdatePanel
 * routes UpdateDcmInfo to three steps: reading the collimator and isotope into the process unit's
 * SVSResults, filling the acquisition table from DICOM tags, and redrawing the results.
 * UpdateImage reloads the viewer, and UpdateQCResult redraws the results. Every handler reaches
 * its data through Activity, so each returns early until an activity of this type has been
 * assigned. ScanActivityParams holds the operator's activity entries; it is bound to the widget
 * and read back by SVSProcessUnit when it prepares the algorithm parameters.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NovelProtocolInterface;
using System.Threading;
using NovelImageInterface;
using AlgorithCSWrapper;
using ShareLibraryWPF;
using NovelQCGeneralControl;
using Dicom;
using Utils2020;
using DicomFileAPI;
using DicomFileAPI.NM;

namespace NovelQCSystemVolumeSensitivityNS
{
    /// <summary>
    /// NovelSVSPanel.xaml 的交互逻辑
    /// </summary>
    public partial class NovelSVSPanel : UserControl, INovelActivityDisplayWidget
    {
        /// <summary>
        /// This instance is given to the widget as a DataContext and later read by SVSProcessUnit,
        /// so replacing it after construction would leave the widget bound to the old one.
        /// </summary>
        public ScanActivitySetingParams ScanActivityParams { get; set; }= new ScanActivitySetingParams();

        public NovelSVSPanel()
        {
            this.InitializeComponent();
            StyleChange.TextTextBlock(this);
            this.DataContext = this;

            // Default text for the full and empty injection activity entries, set before the
            // object is bound below.
            ScanActivityParams.FullInjectionActivity = "4.8";
            ScanActivityParams.EmptyInjectionActivity = "0.133";
            QCSVSWidget.ScanActivitySetingParams.DataContext = ScanActivityParams;
        }

        private INovelActivity _activity= null;

        public INovelActivity Activity
        {
            get
            {
                return _activity;
            }
            set
            {
                // The embedded widget gets the same activity reference each time this is set.
                _activity = value;
                // 下面根据Activity，进行数值初始化工作
                QCSVSWidget.Activity = _activity;
            }
        }

        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// 探测器启/禁用状态
        /// </summary>
        /// <param name="bShow"></param>
        public void Show(bool bShow)
        {
            // Off the UI thread, the change is queued with BeginInvoke and applied later, so the
            // call returns before Visibility changes; on the UI thread it is set at once. Hidden
            // keeps the panel's layout space, unlike Collapsed.
            if (this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                if (bShow)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Visibility = Visibility.Hidden;
                    }));
                }
            }
            else
            {
                if (bShow)
                {
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 更新面板显示信息
        /// </summary>
        /// <param name="updateContent">接收要更新的面板信息描述</param>
        public void UpdatePanel(string updateContent = "")
        {
            // Unknown strings and the empty default match no case and do nothing. ReCalc never
            // arrives here, because the activity keeps it back.
            switch (updateContent)
            {
                case NovelQCSystemVolumeSensitivity.ActivityCommandDefine.UpdateDcmInfo: //更新DICOM信息
                    // Order matters: LoadDcmInfo stores the collimator and isotope in SVSResults
                    // before UpdateQCResult draws them, so those rows match the image before any
                    // calculation.
                    LoadDcmInfo();
                    UpdateAcqParamTable();
                    UpdateQCResult();
                    break;
                case NovelQCSystemVolumeSensitivity.ActivityCommandDefine.UpdateImage: //更新图像
                    LoadImage();
                    break;
                case NovelQCSystemVolumeSensitivity.ActivityCommandDefine.UpdateQCResult: //更新QC结果
                    UpdateQCResult();
                    break;
            }
        }

        /// <summary>
        /// 加载DicomHeader信息
        /// </summary>
        private void LoadDcmInfo()
        {
            NovelQCSystemVolumeSensitivity activity = Activity as NovelQCSystemVolumeSensitivity;
            // Returns silently when no activity of this type is set.
            if (activity == null) return;

            //采集时间
            ScanActivityParams.AcqDateTime = utils.getAcquisitionDateTime(activity.OriImageInst);

            //准直器类型
            activity.CurrentProcessUnit.SVSResults.strCollType = DcmFun.GetCollimatorName(activity.OriImageInst);
            string isotopName = "";
            // The returned half-life is discarded here; only the isotope name from the out
            // parameter is kept.
            DcmFun.GetIsotopHalfLifeToS(activity.OriImageInst, out isotopName);
            activity.CurrentProcessUnit.SVSResults.strIsotope = isotopName;
        }

        /// <summary>
        /// 加载图像
        /// </summary>
        private void LoadImage()
        {
            NovelQCSystemVolumeSensitivity activity = Activity as NovelQCSystemVolumeSensitivity;
            if (activity == null) return;

            // Each controller is cleared before the instance is added, so the viewer ends up
            // holding only the current image.
            var imageControls = new INovelGeneralImageViewController[] { QCSVSWidget.QCImagePanel.ImageViewController };
            for (int i = 0; i < imageControls.Count(); i++)
            {
                imageControls[i].ClearImageContainers();
                imageControls[i].AddImageContainer(activity.OriImageInst);
            }
        }

        /// <summary>
        /// 更新采集参数表
        /// </summary>
        private void UpdateAcqParamTable()
        {
            NovelQCSystemVolumeSensitivity activity = Activity as NovelQCSystemVolumeSensitivity;
            // Unlike the other loaders, this one also needs an image, since it reads tags from it.
            if (activity == null || activity.OriImageInst == null) return;
            NovelQCSVSWidget[] qcpanels = { QCSVSWidget };

            for (int i = 0; i < qcpanels.Count(); i++)
            {
                // StudyID is written under the key StudyName, and all four values are passed with
                // AcqParamInfo as the second argument.
                DicomTagParamPair[] dcmTagParamPair =
                {
                    new DicomTagParamPair(){ tag = DicomTag.PatientName, param = "PatientName"},
                    new DicomTagParamPair(){ tag = DicomTag.StudyID, param = "StudyName"},
                    new DicomTagParamPair(){ tag = DicomTag.SeriesDescription, param = "SeriesName"},
                    new DicomTagParamPair(){ tag = DicomTag.BodyPartExamined, param = "BodyPart"},
                };
                foreach (var pair in dcmTagParamPair)
                {
                    // A null result is skipped; any other value, including an empty one,
                    // overwrites the row.
                    string val = activity.OriImageInst.GetDICOMTagValue<string>(pair.tag, "");
                    if (val == null) continue;
                    qcpanels[i].AcqParamTable.SetTableParam(pair.param, "AcqParamInfo", val);
                }
            }
        }

        /// <summary>
        /// 更新QC控件上的结果
        /// </summary>
        private void UpdateQCResult()
        {
            NovelQCSystemVolumeSensitivity activity = Activity as NovelQCSystemVolumeSensitivity;
            if (activity == null) return;

            SVSProcessUnit processUnit = activity.CurrentProcessUnit;
            if (processUnit == null)
                return;

            // Shows SVSResults as it stands, so after a DICOM load but before Calc, fSVS and fVSAC
            // are still 0 or hold the previous run's values.
            QCSVSWidget.UpdateResultsWidget(processUnit.SVSResults);
        }


    }
}
