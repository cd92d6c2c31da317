/*
 * XML-serializable synonym entry holding a word, its score kept as a string, and a tag list;
 * Icon.Synonyms holds these.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Beldevex.Designer.MediaExplorer
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class words
    {

        public string word { get; set; }

        public string score { get; set; }
        public List<string> tags { get; set; }
    }
}
