// Stand-in for the maker's shared WPF library: the common text style.
using System.Windows;
using System.Windows.Documents;

namespace ShareLibraryWPF
{
    public static class StyleChange
    {
        /// <summary>
        /// One font size for every text under the element, through the inherited font size.
        /// </summary>
        public static void TextTextBlock(DependencyObject element)
        {
            TextElement.SetFontSize(element, 14);
        }
    }
}
