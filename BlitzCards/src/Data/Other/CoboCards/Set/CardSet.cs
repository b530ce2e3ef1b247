/*
 * Defines the XML shape of a card list response for XmlSerializer. It expects an rsp root with a
 * stat attribute and a cards list of card elements, each carrying content, title and id attributes
 * and an images list of path and url pairs.
 */
using System.Xml.Serialization;

namespace BlitzCards.Data.Other.CoboCards.Set
{
    [XmlRoot("rsp")]
    public class rsp
    {
        [XmlAttributeAttribute()]
        public string stat { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItemAttribute("card", typeof(Card),
        Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
        IsNullable = false)]
        public Card[] cards { get; set; }
    }

    /// <summary>
    /// All values stay the strings read from the XML attributes; id is not parsed into a number.
    /// </summary>
    public class Card
    {
        [XmlAttributeAttribute()]
        public string content { get; set; }

        [XmlAttributeAttribute()]
        public string title { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItemAttribute("image", typeof(Image),
        Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
        IsNullable = true)]
        public Image[] images { get; set; }
    }

    public class Image
    {
        [XmlAttributeAttribute()]
        public string path { get; set; }

        [XmlAttributeAttribute()]
        public string url { get; set; }
    }
}
