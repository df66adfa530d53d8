using System;
using System.Windows;
using System.Windows.Controls;
using NovelGeneralCreatorNS;
using NovelProtocolInterface;
using NovelImageObjectNS;

namespace NovelQCHostNS
{
    /// <summary>
    /// Does the host's part for the module, and no more: creates the activity, hands it the
    /// acquisition whose header is named on the command line, shows its panel and runs its steps.
    /// </summary>
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            INovelGeneralCreator creator = new NovelGeneralFactoryNS.DllMain().CreateGFCreator();
            INovelActivity activity = (INovelActivity)creator.CreateObject(creator.GFClassList[0]);
            int nRet = activity.Init();
            if (nRet != 0)
                return nRet;
            activity.Inputers.Add(new NovelActivityInputer()
            {
                DataSource = new NovelDataSource() { DataBody = new NovelInstance(args[0]) }
            });

            Button btnReCalc = new Button() { Content = "ReCalc", Margin = new Thickness(4) };
            btnReCalc.Click += (sender, e) => activity.OnCustomPanelCommand("ReCalc", null);
            DockPanel dock = new DockPanel();
            DockPanel.SetDock(btnReCalc, Dock.Top);
            dock.Children.Add(btnReCalc);
            dock.Children.Add((UIElement)activity.ActivityDisplayWidget);

            Window window = new Window() { Title = activity.ActivityName, Content = dock, Width = 1000, Height = 700 };
            activity.ActivityDisplayWidget.Show(true);
            window.Loaded += (sender, e) => activity.RunProcessingSteps();
            window.Closed += (sender, e) => activity.Uninit();
            return new Application().Run(window);
        }
    }
}
