/*
 * Code-behind for a FlowDocument print template; its constructor runs no code.
 */
using System.Windows.Documents;
using System.Windows.Controls;
using BlitzPrint;

namespace BlitzCards.PrintTemplates
{
    public partial class Overview : FlowDocument
    {
        public Overview()
        {
        }
    }
}
