// Stand-in for the host's activity protocol: how the host holds an activity, its inputs and its
// panel.
using System.Collections.Generic;

namespace NovelProtocolInterface
{
    /// <summary>
    /// An activity as the host holds it.
    /// </summary>
    public interface INovelActivity
    {
        string ActivityName { get; }

        INovelActivityDisplayWidget ActivityDisplayWidget { get; }

        /// <summary>
        /// The inputs that the host hands in, first one first.
        /// </summary>
        List<NovelActivityInputer> Inputers { get; }

        int Init();

        void Uninit();

        /// <summary>
        /// Runs every processing step in order; returns the first non-zero code of a step.
        /// </summary>
        int RunProcessingSteps();

        int OnCustomPanelCommand(string strCommandID, object value);
    }

    /// <summary>
    /// The panel that shows an activity.
    /// </summary>
    public interface INovelActivityDisplayWidget
    {
        INovelActivity Activity { get; set; }

        string Title { get; set; }

        void Show(bool bShow);

        void UpdatePanel(string updateContent = "");
    }

    /// <summary>
    /// One input of an activity.
    /// </summary>
    public class NovelActivityInputer
    {
        public NovelDataSource DataSource { get; set; }
    }

    /// <summary>
    /// The data behind an input, such as an image instance.
    /// </summary>
    public class NovelDataSource
    {
        public object DataBody { get; set; }
    }
}
