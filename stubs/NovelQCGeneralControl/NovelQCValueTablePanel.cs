// Stand-in for the maker's QC value table control. Its rows and columns come from an XML template:
//   <Table>
//     <Column Name="Value" Caption="..."/>          one or more columns
//     <Row Name="QCTime" Caption="..."/>            one element a row
//   </Table>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace NovelQCGeneralControl
{
    /// <summary>
    /// Shows a bold title over a grid built from an XML template: LoadTableDataTemplateFile adds a
    /// caption column plus one column per Column, a header row of column captions, then a row of
    /// caption and empty cells per Row. SetTableParam and SetValueData then write one cell by row
    /// and column name, ignoring unknown names, and HideValueData collapses a whole row.
    /// </summary>
    public class NovelQCValueTablePanel : UserControl
    {
        private readonly TextBlock m_title = new TextBlock() { FontWeight = FontWeights.Bold, Margin = new Thickness(4) };
        private readonly Grid m_table = new Grid();
        private readonly List<string> m_listColumns = new List<string>();

        // The cells of each row: its caption, then one a column.
        private readonly Dictionary<string, TextBlock[]> m_dictRows = new Dictionary<string, TextBlock[]>();

        public NovelQCValueTablePanel()
        {
            DockPanel dock = new DockPanel();
            DockPanel.SetDock(m_title, Dock.Top);
            dock.Children.Add(m_title);
            dock.Children.Add(m_table);
            Content = dock;
        }

        public string QCValueTableDisplayName
        {
            get { return m_title.Text; }
            set { m_title.Text = value; }
        }

        /// <summary>
        /// Builds the rows from the template; a relative path starts in the folder the host runs
        /// in.
        /// </summary>
        public void LoadTableDataTemplateFile(string strFilePath)
        {
            XElement table = XElement.Load(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFilePath)));
            var columns = table.Elements("Column").ToList();
            var rows = table.Elements("Row").ToList();
            for (int i = 0; i <= columns.Count; i++)
                m_table.ColumnDefinitions.Add(new ColumnDefinition());
            AddRow(null, "", columns.Select(c => (string)c.Attribute("Caption")));
            m_listColumns.AddRange(columns.Select(c => (string)c.Attribute("Name")));
            foreach (XElement row in rows)
                AddRow((string)row.Attribute("Name"), (string)row.Attribute("Caption"), columns.Select(c => ""));
        }

        /// <summary>
        /// Sets the row's first column.
        /// </summary>
        public void SetValueData(string strRowName, string strValue)
        {
            SetTableParam(strRowName, m_listColumns.FirstOrDefault(), strValue);
        }

        public void SetTableParam(string strRowName, string strColumnName, string strValue)
        {
            TextBlock[] cells;
            int nColumn = m_listColumns.IndexOf(strColumnName);
            if (m_dictRows.TryGetValue(strRowName, out cells) && nColumn >= 0)
                cells[nColumn + 1].Text = strValue;
        }

        public void HideValueData(string strRowName, bool bHide)
        {
            TextBlock[] cells;
            if (!m_dictRows.TryGetValue(strRowName, out cells))
                return;
            foreach (TextBlock cell in cells)
                cell.Visibility = bHide ? Visibility.Collapsed : Visibility.Visible;
        }

        private void AddRow(string strRowName, string strCaption, IEnumerable<string> texts)
        {
            TextBlock[] cells = new[] { strCaption }.Concat(texts)
                .Select(t => new TextBlock() { Text = t, Margin = new Thickness(4, 2, 4, 2) }).ToArray();
            m_table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            for (int i = 0; i < cells.Length; i++)
            {
                Grid.SetRow(cells[i], m_table.RowDefinitions.Count - 1);
                Grid.SetColumn(cells[i], i);
                m_table.Children.Add(cells[i]);
            }
            if (strRowName != null)
                m_dictRows[strRowName] = cells;
        }
    }
}
