using System.Xml.Serialization;

namespace obratia {
    /// <summary>
    /// Kiegészítés a navtranzakció-val
    /// </summary>
    public class navtranzakciondisplay : navtranzakcion {
        /// <summary>
        /// The one field this type adds on top of the inherited transaction fields.
        /// </summary>
        public string f { get; set; }
    }
}
