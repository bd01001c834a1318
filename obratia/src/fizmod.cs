/*
 * Settable record keyed by fizmodid with string texts; atutalasnap and faktorszazalek are
 * Nullable, so code reading them must handle missing values.
 */
using System;

namespace obratia
{
    public class fizmod
    {
        public int fizmodid { get; set; }

        public string fiznev { get; set; }

        public short fiztipus { get; set; }

        public string kozlemeny { get; set; }

        public System.Nullable<short> atutalasnap { get; set; }

        public string fizbelsonev { get; set; }

        public string faktorbank { get; set; }

        public System.Nullable<decimal> faktorszazalek { get; set; }
    }
}
