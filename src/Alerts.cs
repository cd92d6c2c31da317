/*
 * Holds five boolean alert flags as an XML-serializable type; the parameterless constructor lets
 * XmlSerializer create instances when reading.
 */
using System;
using System.Xml.Serialization;

namespace Beldevex.Designer.MediaExplorer
{
    [Serializable] [XmlTypeAttribute(AnonymousType = true)]
    public class Alerts
    {
        public Alerts()
        {

        }
        public bool Alert1 { get; set; }
        public bool Alert2 { get; set; }
        public bool Alert3 { get; set; }
        public bool Alert5 { get; set; }
        public bool Alert6 { get; set; }
    }
   
}
