/*
 * Holds a company's identity, contact, address, bank account and login fields as public values,
 * and Adatok_osszevon flattens most of them into one semicolon-separated string in
 * adatok_osszevonva. That property stays null until Adatok_osszevon is called, and it does not
 * follow later field changes unless the method is called again.
 */
using System;

namespace obratia
{
    public class TCompanyData
    {
		public string id { get; set; }
        public string tax_number = string.Empty;
        public string name = string.Empty;
        public string short_name = string.Empty;
        public string email = string.Empty;
        public string phone = string.Empty;
        public string fax = string.Empty;
        public string account_number = string.Empty;
        public string street = string.Empty;
        public string street_type = string.Empty;
        public string number = string.Empty;
        public string building = string.Empty;
        public string staircase = string.Empty;
        public string floor = string.Empty;
        public string door = string.Empty;
        public string postal_code = string.Empty;
        public string city = string.Empty;
        public string country = string.Empty;
        public string adatok_osszevonva { get; set; }
        public string locale = string.Empty;
        public int notify = 0;
        public string mail_template = string.Empty;
        public string username = string.Empty;
        public string password = string.Empty;

        public void Adatok_osszevon()
        {
            var Address = "";
            // Empty address parts keep their separators, and Trim only strips outer whitespace. So
            // an address with every part empty ends up as nine bare semicolons rather than an
            // empty string.
            Address = country + "; " + postal_code + "; " + city + "; " + street + "; " + street_type + "; " + number + "; " + building + "; " + staircase + "; " + floor + "; " + door;

            // The name pair is trimmed as one piece, so name "Acme" with an empty short_name gives
            // "Acme;" followed by "; ", producing "Acme;; " before the email. The id, locale,
            // notify, mail_template, username and password values are left out.
            adatok_osszevonva =
                (name + "; " + short_name).Trim() + "; " + email + "; " + Address.Trim() + "; " + account_number + "; " + phone + "; " + fax;
        }
    }
}
