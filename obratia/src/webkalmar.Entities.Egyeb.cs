namespace obratia
{
    using System;

    // Tables of the model that no code reads or writes through the context; their columns are
    // not known here, so they stay out of the model (see webkalmarEntities.Model.cs).
    public partial class bizonylat { }
    public partial class kegysegn { }
    public partial class keszlet { }
    public partial class kivcikk { }
    public partial class kivfelbont { }
    public partial class kivpartner { }
    public partial class krfolyo { }
    public partial class krlock { }
    public partial class krnaplo { }
    public partial class krnaploparam { }
    public partial class krusernaplo { }
    public partial class nyelvszov { }
    public partial class partnern { }
    public partial class partugynok { }
    public partial class sorozatszla { }
    public partial class sorpartner { }
    public partial class sortermek { }
    public partial class termekn { }

    // Results of the composable functions afa_aktualis, arfolyam_ertek, bszam_read and
    // termekar_lista; only afa_aktualis is called (ervenyes_afakulcs_afatipidje), for the VAT
    // type id it returns.
    public partial class afa_aktualis_Result
    {
        public Nullable<int> afatipid { get; set; }
    }
    public partial class arfolyam_ertek_Result { }
    public partial class bszam_read_Result { }
    public partial class termekar_lista_Result { }
}
