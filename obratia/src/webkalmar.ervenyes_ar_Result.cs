/*
 * Result row shape carrying a single nullable decimal, netto, which may be null.
 */
namespace obratia
{
    using System;
    
    public class ervenyes_ar_Result
    {
        public Nullable<decimal> netto { get; set; }
    }
}
