// Stand-in for the host's activity base class: it runs the activity's processing steps.
using System.Collections.Generic;
using NovelProtocolInterface;

namespace NovelGeneralActivity
{
    /// <summary>
    /// Base of an activity: the subclass lists its steps and handles each one in
    /// DataProcessingStep, which is called with _currentProcessingStepIndex set to that step.
    /// </summary>
    public abstract class NovelGeneralActivity : INovelActivity
    {
        protected List<ActivityProcessingStep> _activityProcessingStep = new List<ActivityProcessingStep>();

        protected int _currentProcessingStepIndex = 0;

        protected INovelActivityDisplayWidget _ActivityDisplayWidget = null;

        public abstract string ActivityName { get; }

        public INovelActivityDisplayWidget ActivityDisplayWidget
        {
            get { return _ActivityDisplayWidget; }
        }

        public List<NovelActivityInputer> Inputers { get; } = new List<NovelActivityInputer>();

        public virtual int Init()
        {
            return 0;
        }

        public virtual void Uninit()
        {
        }

        protected virtual int DataProcessingStep()
        {
            return 0;
        }

        public virtual int OnCustomPanelCommand(string strCommandID, object value)
        {
            return 0;
        }

        public int RunProcessingSteps()
        {
            return RestartStep(0);
        }

        /// <summary>
        /// Runs the steps from nStepIndex to the last; a step that returns non-zero stops the run.
        /// </summary>
        public int RestartStep(int nStepIndex)
        {
            for (int i = nStepIndex; i < _activityProcessingStep.Count; i++)
            {
                _currentProcessingStepIndex = i;
                int nRet = DataProcessingStep();
                if (nRet != 0)
                    return nRet;
            }

            return 0;
        }
    }

    /// <summary>
    /// One named processing step of an activity.
    /// </summary>
    public class ActivityProcessingStep
    {
        public ActivityProcessingStep(string strStepName)
        {
            StepName = strStepName;
        }

        public string StepName { get; }
    }
}
