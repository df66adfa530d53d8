// Stand-in for the maker's shared WPF library: the control where the user types the syringe
// activities and when each was measured. Its DataContext is a ScanActivitySetingParams.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ShareLibraryWPF
{
    public class ScanActivitySeting : UserControl
    {
        public ScanActivitySeting()
        {
            Grid grid = new Grid();
            string[,] fields =
            {
                { "满针活度", "FullInjectionActivity" },
                { "满针测量时间", "FullMeasureTime" },
                { "空针活度", "EmptyInjectionActivity" },
                { "空针测量时间", "EmptyMeasureTime" },
            };
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                TextBlock caption = new TextBlock() { Text = fields[i, 0], Margin = new Thickness(4) };
                TextBox box = new TextBox() { Margin = new Thickness(4) };
                box.SetBinding(TextBox.TextProperty, new Binding(fields[i, 1]));
                Grid.SetColumn(caption, 2 * i);
                Grid.SetColumn(box, 2 * i + 1);
                grid.Children.Add(caption);
                grid.Children.Add(box);
            }
            Content = grid;
        }
    }
}
