/*
 * XML-serializable record of one icon pack, with its name, type and date all kept as strings.
 */
using System.Xml.Serialization;

namespace Beldevex.Designer.MediaExplorer
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class iconpacks
    {
        public string name { get; set; }

        public string type { get; set; }
        public string date { get; set; }

    }
}
