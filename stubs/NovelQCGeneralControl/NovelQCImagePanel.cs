// Stand-in for the maker's QC image control: it shows the first frame of an instance as a grey
// image, scaled to the frame's largest pixel.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NovelImageInterface;
using NovelImageObjectNS;

namespace NovelQCGeneralControl
{
    public class NovelQCImagePanel : UserControl, INovelGeneralImageViewController
    {
        private readonly TextBlock m_title = new TextBlock() { FontWeight = FontWeights.Bold, Margin = new Thickness(4) };
        private readonly Image m_image = new Image() { Stretch = Stretch.Uniform };

        public NovelQCImagePanel()
        {
            RenderOptions.SetBitmapScalingMode(m_image, BitmapScalingMode.NearestNeighbor);
            DockPanel dock = new DockPanel();
            DockPanel.SetDock(m_title, Dock.Top);
            dock.Children.Add(m_title);
            dock.Children.Add(m_image);
            Content = dock;
        }

        public string ImageViewTitle
        {
            get { return m_title.Text; }
            set { m_title.Text = value; }
        }

        public INovelGeneralImageViewController ImageViewController
        {
            get { return this; }
        }

        public void ClearImageContainers()
        {
            m_image.Source = null;
        }

        public void AddImageContainer(NovelInstance instance)
        {
            int nWidth = instance.Width;
            int nHeight = instance.Height;
            ushort[] pixels = instance.GetPixelData<ushort>();
            int nMax = 1;
            for (int i = 0; i < nWidth * nHeight; i++)
                nMax = System.Math.Max(nMax, pixels[i]);

            byte[] grey = new byte[nWidth * nHeight];
            for (int i = 0; i < grey.Length; i++)
                grey[i] = (byte)(pixels[i] * 255 / nMax);
            m_image.Source = BitmapSource.Create(nWidth, nHeight, 96, 96, PixelFormats.Gray8, null, grey, nWidth);
        }
    }
}
