/*
 * Card category whose CardStyle is set to General on construction.
 */
using System.Xml.Serialization;
using System.Windows;


namespace BlitzCards.Data
{
    public class GeneralCategory : CardCategory
    {
        public GeneralCategory()
        {
            CardStyle = CardStyle.General;
        }
    }
}
