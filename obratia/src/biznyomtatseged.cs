/*
 * Holds two tbiztipadat lists and one PartnerDisplay list.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace obratia {
    public class biznyomtatseged {
        public List<tbiztipadat> biztipsv;
        public List<tbiztipadat> biztipss;
        /// <summary>
        /// The constructor does not create parts, so it stays null until something assigns it.
        /// </summary>
        public List<PartnerDisplay> parts;

        public biznyomtatseged() {
            biztipsv = new List<tbiztipadat>();
            biztipss = new List<tbiztipadat>();
        }
    }
}
