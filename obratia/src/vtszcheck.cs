/*
 * Checks a VAT number through a generated checkVatApprox SOAP client and keeps the request and the
 * reply in public fields. check fills those fields from the service. VatData2params writes them
 * into a parameter string through strproc. GetViewData and GetNote read such a string back by the
 * same keys to build a readable summary or a short note, so the key texts must stay identical
 * across these methods. html switches GetViewData between HTML breaks and plain line breaks.
 */
using System;
using obratiacommon;
using obratia.checkvatservice;

namespace obratia
{
    public class vtszcheck
    {
        /// <summary>
        /// These are passed by reference to the service, so a call may replace them with what it
        /// returns.
        /// </summary>
        public string countryCode;
        public string vatNumber;

        public string traderName;
        public string traderCompanyType;
        public string traderStreet;
        public string traderPostcode;
        public string traderCity;

        public string requesterCountryCode;
        public string requesterVatNumber;
        public bool valid;

        public string traderAddress;

        public matchCode traderNameMatch;
        public matchCode traderCompanyTypeMatch;
        public matchCode traderStreetMatch;
        public matchCode traderPostcodeMatch;
        public matchCode traderCityMatch;

        public string requestIdentifier;

        /// <summary>
        /// Set by check from the date the service returns, or from the local time when that string
        /// is blank. It is DateTime.MinValue before the first check.
        /// </summary>
        public DateTime requestDatetime { get; set; }

        public bool html;

        /// <summary>
        /// Returns the service's valid flag, or false on any exception. Convert.ToDateTime uses the
        /// current culture. A date it cannot read throws after the out fields are filled, so check
        /// returns false while valid may already hold true.
        /// </summary>
        public bool check()
        {
            try
            {
                checkVatPortTypeClient _checkVatPortTypeClient = new checkVatPortTypeClient();
                string requestDate = _checkVatPortTypeClient.checkVatApprox(
                    ref countryCode,
                    ref vatNumber,
                    ref traderName,
                    ref traderCompanyType,
                    ref traderStreet,
                    ref traderPostcode,
                    ref traderCity,
                    requesterCountryCode,
                    requesterVatNumber,
                    out valid,
                    out traderAddress,
                    out traderNameMatch,
                    out traderCompanyTypeMatch,
                    out traderStreetMatch,
                    out traderPostcodeMatch,
                    out traderCityMatch,
                    out requestIdentifier);

                requestDatetime = !string.IsNullOrWhiteSpace(requestDate) ? Convert.ToDateTime(requestDate) : DateTime.Now;

                return valid;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Splits at the second character: "HU12345678" (length 10) asks for 2 characters from 0
        /// and 8 from 2, giving "HU" and "12345678". A null or whitespace vatnum leaves vat and
        /// number unchanged.
        /// </summary>
        public void VatAndNumber(string vatnum, ref string vat, ref string number)
        {
            if (!string.IsNullOrWhiteSpace(vatnum))
            {
                vat = vatnum.SafeSubstring(0, 2);
                number = vatnum.SafeSubstring(2, vatnum.Length - 2);
            }
        }

        /// <summary>
        /// Sets one named parameter per field on a base text, storing each match code as its
        /// integer enum value.
        /// </summary>
        public string VatData2params()
        {
            string Result = Localization.Szoveg(@"CY9iIacP8");
            strproc.SetBooleanParam(ref Result, Localization.Szoveg(@"TsX5bDVdW"), valid);
            strproc.SetDatumParam(ref Result, Localization.Szoveg(@"8pjxHAFFX"), requestDatetime);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"yIO3.6lw7"), countryCode);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"awpmHXjF5"), vatNumber);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"NhfK4DpKX"), traderName);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"45ZrYaCE4"), traderCompanyType);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"BLjFrbLTh"), traderStreet);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"IlTJfs220"), traderPostcode);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"urOGESB8N"), traderCity);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"Ovc2fxM00"), requesterCountryCode);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"CqttQYfWB"), requesterVatNumber);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"yEE4oHvrp"), traderAddress);
            strproc.SetStringParam(ref Result, Localization.Szoveg(@"gwOrx.xr4"), requestIdentifier);
            strproc.SetIntegerParam(ref Result, Localization.Szoveg(@"GO7HJAo3e"), Convert.ToInt32(traderNameMatch));
            strproc.SetIntegerParam(ref Result, Localization.Szoveg(@"2yPUK.sTZ"), Convert.ToInt32(traderCompanyTypeMatch));
            strproc.SetIntegerParam(ref Result, Localization.Szoveg(@"evDiIeH22"), Convert.ToInt32(traderStreetMatch));
            strproc.SetIntegerParam(ref Result, Localization.Szoveg(@"LqtN0aaAX"), Convert.ToInt32(traderPostcodeMatch));
            strproc.SetIntegerParam(ref Result, Localization.Szoveg(@"yhqTvYzLF"), Convert.ToInt32(traderCityMatch));
            return Result;
        }

        public string GetViewData(string profile)
        {
            string Result = string.Empty;
            string cre = html ? @"<BR>" : Environment.NewLine;

            // This local valid comes from the profile and hides the field, so the output shows the
            // stored profile rather than the last check.
            bool valid = strproc.FindBooleanParam(profile, Localization.Szoveg(@"TsX5bDVdW"), false);
            Result += (valid ? Localization.Szoveg(@"wK7UI8p2b") : Localization.Szoveg(@"IRjlLnh9k")) + cre;

            Result += Localization.Szoveg(@"4hGIkhUJd") + strproc.FindStringParam(profile, Localization.Szoveg(@"yIO3.6lw7"), "") + cre;
            // Joins the country code and the number directly, with no separator.
            Result += Localization.Szoveg(@"mgjkZtnz8") + strproc.FindStringParam(profile, Localization.Szoveg(@"yIO3.6lw7"), "") + strproc.FindStringParam(profile, Localization.Szoveg(@"awpmHXjF5"), "") + cre;
            Result += Localization.Szoveg(@"J7vNfTnsz") + strproc.FindStringParam(profile, Localization.Szoveg(@"8pjxHAFFX"), "") + cre;

            string tname = strproc.FindStringParam(profile, Localization.Szoveg(@"NhfK4DpKX"), "");
            Result += Localization.Szoveg(@"ABxEqkS8n") + (!string.IsNullOrWhiteSpace(tname) ? tname : Localization.Szoveg(@"7IBqX8hG")) + cre;

            // Postcode, city, street and full address are joined with a separator text. The
            // placeholder below applies only if the whole string, separators included, is
            // whitespace.
            string taddress = strproc.FindStringParam(profile, Localization.Szoveg(@"IlTJfs220"), "") + Localization.Szoveg(@"phmJWYvYz") + strproc.FindStringParam(profile, Localization.Szoveg(@"urOGESB8N"), "") + Localization.Szoveg(@"phmJWYvYz") + strproc.FindStringParam(profile, Localization.Szoveg(@"BLjFrbLTh"), "") + Localization.Szoveg(@"phmJWYvYz") + strproc.FindStringParam(profile, Localization.Szoveg(@"yEE4oHvrp"), "");
            Result += Localization.Szoveg(@"6MGBAfIUD") + (!string.IsNullOrWhiteSpace(taddress) ? taddress : Localization.Szoveg(@"7IBqX8hG")) + cre;

            Result += Localization.Szoveg(@"XFVJklxQi") + strproc.FindStringParam(profile, Localization.Szoveg(@"gwOrx.xr4"), "") + cre;

            return Result;
        }

        /// <summary>
        /// A null entry yields a fixed text. Otherwise the note combines a text chosen by the
        /// stored valid flag with the stored request identifier.
        /// </summary>
        public string GetNote(vtszchecknaplo vat)
        {
            string Result = string.Empty;
            if (vat == null) return Localization.Szoveg(@"UJWOiqTM3"); else
            {
                bool valid = strproc.FindBooleanParam(vat.naplo, Localization.Szoveg(@"TsX5bDVdW"), false);
                Result = Localization.Szoveg(@"MCKprIMGZ") + (valid ? Localization.Szoveg(@"R4gSSlHOG") : Localization.Szoveg(@"MbufTdhOX")) + Localization.Szoveg(@"MCKGoituj") + strproc.FindStringParam(vat.naplo, Localization.Szoveg(@"gwOrx.xr4"), "");
                return Result;
            }
        }

        /// <summary>
        /// Strings start empty rather than null, so check passes defined values by reference and
        /// the parameter setters get no nulls. Match codes keep their enum default.
        /// </summary>
        public vtszcheck()
        {
            countryCode = string.Empty;
            vatNumber = string.Empty;

            traderName = string.Empty;
            traderCompanyType = string.Empty;
            traderStreet = string.Empty;
            traderPostcode = string.Empty;
            traderCity = string.Empty;

            requesterCountryCode = string.Empty;
            requesterVatNumber = string.Empty;
            valid = false;

            traderAddress = string.Empty;
 
            requestIdentifier = string.Empty;

            html = false;
        }
    }
}
