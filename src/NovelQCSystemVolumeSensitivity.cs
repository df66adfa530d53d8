/*
 * Runs the system volume sensitivity QC as a two-step activity. Step 0 takes the input image and
 * asks the panel to show its DICOM details and pixels; step 1 runs the process unit's calculation
 * and asks the panel to show the results. Init must run before the steps, because it creates the
 * NovelSVSPanel and links both the panel and the process unit back to this activity, which they
 * use to reach OriImageInst. Panel updates flow through OnCustomPanelCommand, which forwards every
 * command except ReCalc to the panel and turns ReCalc into a restart at the Calc step.
 */
using NovelProtocolInterface;
using NovelGeneralActivity;
using ShareLibraryWPF;
using Utils2020;

namespace NovelQCSystemVolumeSensitivityNS
{
    class NovelQCSystemVolumeSensitivity : NovelGeneralActivity.NovelGeneralActivity
    {
        public override string ActivityName
        {
            get
            {
                return "NovelQCSystemVolumeSensitivity";
            }
        }

        // 全局的算法处理单元
        private SVSProcessUnit m_svsProcessUnit = new SVSProcessUnit();

        /// <summary>
        /// 系统体积灵敏度算法处理类
        /// </summary>
        public SVSProcessUnit CurrentProcessUnit { get { return m_svsProcessUnit; } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NovelQCSystemVolumeSensitivity()
        {
            // 添加相关的处理步骤信息
            {
                // The order matters: indexes 0 and 1 in DataProcessingStep, and the RestartStep(1)
                // call, refer to these two positions.
                this._activityProcessingStep.Add(new ActivityProcessingStep("LoadImage"));
                this._activityProcessingStep.Add(new ActivityProcessingStep("Calc"));
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override int Init()
        {
            int nRet = base.Init();
            // The panel is created and the process unit wired only when base Init returns 0; on
            // any other code both stay unlinked.
            if (nRet == 0)
            {
                this._ActivityDisplayWidget = new NovelSVSPanel();
                this._ActivityDisplayWidget.Activity = this;

                // 初始化算法处理单元
                this.m_svsProcessUnit.Activity = this;
            }

            return nRet;
        }

        /// <summary>
        /// Set in step 0 and read by the panel and the process unit. It stays null until that step
        /// runs, or when the input's DataBody is not a NovelInstance.
        /// </summary>
        private NovelImageObjectNS.NovelInstance m_oriImageInst = null;
        public NovelImageObjectNS.NovelInstance OriImageInst { get { return m_oriImageInst; } }

        /// <summary>
        /// 反初始化
        /// </summary>
        /// <returns></returns>
        public override void Uninit()
        {
            // Releases the native algorithm handle and the DLL held by the process unit.
            m_svsProcessUnit.UnLoad();
        }

        /// <summary>
        /// 数据处理步骤
        /// </summary>
        /// <returns></returns>
        protected override int DataProcessingStep()
        {
            switch (this._currentProcessingStepIndex)
            {
                case 0:// 获取影像参数
                    {
                        // Only the first inputer is read.
                        m_oriImageInst = this.Inputers[0].DataSource.DataBody as NovelImageObjectNS.NovelInstance;
                        this.OnCustomPanelCommand(ActivityCommandDefine.UpdateDcmInfo, null); //及时的更新dcm信息
                        this.OnCustomPanelCommand(ActivityCommandDefine.UpdateImage, null); //及时的更新图像
                    }
                    break;
                case 1: //计算步骤
                    {
                        // The result refresh below runs whether Calculate returns true or false;
                        // on false it shows what SVSResults already holds.
                        m_svsProcessUnit.Calculate();
                        this.OnCustomPanelCommand(ActivityCommandDefine.UpdateQCResult, null); //及时的更新结果
                    }
                    break;
            }

            return base.DataProcessingStep();
        }

        /// <summary>
        /// 定制面板指令处理
        /// </summary>
        /// <param name="strCommandID">自定义面板指令</param>
        /// <param name="value">可变值</param>
        /// <returns></returns>
        public override int OnCustomPanelCommand(string strCommandID, object value)
        {
            // ReCalc restarts at index 1, the Calc step. It is the only command not sent to the
            // panel, and every command, ReCalc included, is then passed to the base class.
            if (strCommandID == ActivityCommandDefine.ReCalc_Command)
            {
                RestartStep(1);
            }

            if (strCommandID != ActivityCommandDefine.ReCalc_Command)
            {
                ActivityDisplayWidget.UpdatePanel(strCommandID);
            }

            return base.OnCustomPanelCommand(strCommandID, value);
        }

        /// <summary>
        /// 定制的命令ID
        /// </summary>
        internal class ActivityCommandDefine
        {
            /// <summary>
            /// 更新DICOM信息命令
            /// </summary>
            public const string UpdateDcmInfo = "Update_DcmInfo";

            /// <summary>
            /// 更新图像命令
            /// </summary>
            public const string UpdateImage = "Update_Image";

            /// <summary>
            /// 更新QC输出结果
            /// </summary>
            public const string UpdateQCResult = "Update_QCResult";

            /// <summary>
            /// 重新计算
            /// </summary>
            public const string ReCalc_Command = "ReCalc";
        }
    }
}
