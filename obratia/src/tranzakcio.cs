/*
 * Holds one record as nine public read-write properties, with no logic or validation.
 */
using System;

namespace obratia
{
    public class tranzakcio
    {
        public int tranid { get; set; }  
        public string sid { get; set; }  
        /// <summary>
        /// Nullable, so an unset value stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? tranzkezdet { get; set; }  
        public short? status { get; set; }  
        public string ipcim { get; set; }  
        public string csomag { get; set; }  
        public string hiba { get; set; }  
        public string backurl { get; set; }  
        public string email { get; set; }  
    }
}
