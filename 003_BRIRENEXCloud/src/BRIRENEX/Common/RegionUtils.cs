/*
 * Serves two lookups from hard-coded tables: country records reachable by enum value, name,
 * two-letter code or three-letter code, and translation between IANA zone names and Windows zone
 * ids. The four country maps start null. The first read of any of their properties takes RegionL
 * and runs ParseBlobEntry, which builds every map from one source table and publishes all four
 * together. Later reads return those same dictionaries without locking. The zone methods scan the
 * flat OlsonTimeZ array, and the TimeZoneInfo methods pass the matched Windows id to the system
 * zone lookup; the two halves share no state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace BRIRENEX.Common
{
    /// <summary>
    /// All members are static, so the maps and the zone table are shared by every caller in the
    /// process, and no setup call is needed first. The static initializers for RegionL and
    /// OlsonTimeZ have run before any member is first used. That is what lets the getters lock on
    /// RegionL and the zone methods index OlsonTimeZ without null checks.
    /// </summary>
    public static class RegionUtils
    {
        /// <summary>
        /// Map from CountriesEnum value to its country record, null until ParseBlobEntry assigns
        /// it. Its keys come from parsing each country's display name, not from any code column. It
        /// may therefore hold fewer entries than the other maps, when names fail to parse or parse
        /// to the same member.
        /// </summary>
        private static ConcurrentDictionary<CountriesEnum, CountryObject> _enum;
        /// <summary>
        /// Enum,(Country Alpha3/Country Full Name)
        /// </summary>
        public static ConcurrentDictionary<CountriesEnum, CountryObject> CountriesEnum
        {
            // Double-checked lazy load. The unlocked null test keeps every read after publication
            // lock-free; only threads that arrive while the maps are still null contend for
            // RegionL.
            get
            {
                // A null here only means publication had not happened when this thread looked.
                // Another thread may be building at that moment, which is why the build rechecks
                // under the lock.
                if (_enum == null)
                {
                    // All four getters lock the same object, so whichever property is read first,
                    // one build serves all of them.
                    lock (RegionL)
                    {
                        // Even if several threads passed the null test together, only the first to
                        // get the lock builds; the rest find _countryName set and return at once.
                        // If the build throws, the exception leaves this getter, the lock is
                        // released and the fields stay null, so the next read tries again.
                        ParseBlobEntry();
                    }
                }
                // Hands out the live shared dictionary, not a copy. An entry a caller adds or
                // removes is seen by every other caller of this property, but not by the other
                // three maps, which are separate dictionaries.
                return _enum;
            }
        }
        /// <summary>
        /// Map from display name to record, and also the completion flag: ParseBlobEntry assigns it
        /// last and tests it first. Keys are the table's spellings exactly, e.g. "UAE" and "Czech",
        /// compared with the default case-sensitive string comparer, so "uae" or "Czech Republic"
        /// find nothing.
        /// </summary>
        private static ConcurrentDictionary<string, CountryObject> _countryName;
        /// <summary>
        /// CountryName,(2位国家代码/3位国家代码)
        /// </summary>
        public static ConcurrentDictionary<string, CountryObject> CountryNames
        {
            // Same lazy pattern as CountriesEnum; the first reader of any of the four properties
            // pays for the build of all of them.
            get
            {
                // Tests this property's own field. Because the fields are published together at
                // the end of one build, each of the four tests passes once publication is done.
                if (_countryName == null)
                {
                    // Shares RegionL with the other getters, so a build started from another
                    // property blocks this thread until it finishes.
                    lock (RegionL)
                    {
                        // Returns immediately when another thread already built the maps while
                        // this one waited for the lock.
                        ParseBlobEntry();
                    }
                }
                // Lookups on the returned map must use the exact table spelling:
                // TryGetValue("United States", ...) succeeds, while "United states" or "USA" does
                // not. The three-letter code is looked up through Iso3166Alpha3 instead.
                return _countryName;
            }
        }

        /// <summary>
        /// Map from two-letter code to record, e.g. "GB" to the GBR row and "IE" to the IRL row.
        /// Codes are stored upper case exactly as in the table and compared case-sensitively, so
        /// input such as "gb" must be normalised before lookup.
        /// </summary>
        private static ConcurrentDictionary<string, CountryObject> _iso3166B;
        /// <summary>
        /// 2位国家代码,(Country Alpha3/Country Full Name)
        /// </summary>
        public static ConcurrentDictionary<string, CountryObject> Iso3166Alpha2
        {
            // Same double-checked read as the other properties; outside the short window before
            // publication, no thread takes the lock here.
            get
            {
                // Null only before the first completed build. Once set, this field is not assigned
                // again, since ParseBlobEntry returns early on every later call.
                if (_iso3166B == null)
                {
                    // Waiting here lasts at most one build of the country table.
                    lock (RegionL)
                    {
                        // Called under the lock because ParseBlobEntry relies on its caller for
                        // mutual exclusion and takes no lock itself.
                        ParseBlobEntry();
                    }
                }
                // The CountryObject values in this map are the same instances held by the other
                // three maps, so changing a field on one record changes what every map returns for
                // it.
                return _iso3166B;
            }
        }

        /// <summary>
        /// Map from three-letter code to record, keyed by the source table's own keys. A Dictionary
        /// cannot hold duplicate keys, so this map gets exactly one entry per table row, unlike the
        /// enum map.
        /// </summary>
        private static ConcurrentDictionary<string, CountryObject> _iso3166A;
        /// <summary>
        /// 3位国家代码,(Country Alpha3/Country Full Name)
        /// </summary>
        public static ConcurrentDictionary<string, CountryObject> Iso3166Alpha3
        {
            // Fourth copy of the lazy-load pattern. A change to the locking scheme has to be made
            // in all four getters and in ParseBlobEntry's guard together.
            get
            {
                // Unlocked check; after publication this is the only work the getter does besides
                // returning the field.
                if (_iso3166A == null)
                {
                    // Same lock as the other getters, so this one never runs a second build in
                    // parallel with one started elsewhere.
                    lock (RegionL)
                    {
                        // No-op after the first completed build, whichever property triggered it.
                        ParseBlobEntry();
                    }
                }
                // Example: Iso3166Alpha3["DEU"] yields the record with Iso3166Alpha2 "DE" and
                // CountryName "Germany". An unknown or lower-case code such as "deu" makes the
                // indexer throw KeyNotFoundException, so TryGetValue is the way to probe.
                return _iso3166A;
            }
        }


        /// <summary>
        /// The one lock shared by all four getters, so at most one thread runs ParseBlobEntry at a
        /// time. It is set by a static field initializer before any getter can run; locking on a
        /// null reference would throw instead.
        /// </summary>
        static object RegionL = new object();

        /// <summary>
        /// Builds all four maps in local variables from one source table and only then assigns the
        /// fields, so no getter ever returns a map still being filled. It takes no lock of its own:
        /// every call must hold RegionL, as all four getters do.
        /// </summary>
        private static void ParseBlobEntry()
        {
            // Threads that queued on RegionL behind the builder land here. Since _countryName is
            // the last field assigned, its being non-null means all four are set.
            if (_countryName != null)
                return;

            // Locals, not fields: until the final assignments no other thread can reach these
            // maps. After publication any thread may read or write them, which
            // ConcurrentDictionary allows without further locking.
            var countryName = new ConcurrentDictionary<string, CountryObject>();
            // The code maps and the name map are filled with the same row objects, so a record
            // found through any key is the identical instance found through another.
            var iso3166B = new ConcurrentDictionary<string, CountryObject>();
            var iso3166A = new ConcurrentDictionary<string, CountryObject>();

            // Keyed by enum value rather than by string; the key for each row comes from parsing
            // the name in the loop below.
            var enumOf = new ConcurrentDictionary<CountriesEnum, CountryObject>();

            // Source table keyed by three-letter code; each value packs the two-letter code and
            // the display name joined by '/', which the loop splits apart. Keys must be unique. A
            // repeated key makes the initializer's Add throw ArgumentException, and the build
            // aborts before any field is assigned. Every property read then retries and fails the
            // same way.
            Dictionary<string, string> dic = new Dictionary<string, string>()
            {
                { "AFG", "AF" + '/' + "Afghanistan" },
                { "ALB", "AL" + '/' + "Albania" },
                { "ARE", "AE" + '/' + "UAE" },
                { "ARG", "AR" + '/' + "Argentina" },
                { "ARM", "AM" + '/' + "Armenia" },
                { "AUS", "AU" + '/' + "Australia" },
                { "AUT", "AT" + '/' + "Austria" },
                { "AZE", "AZ" + '/' + "Azerbaijan" },
                { "BEL", "BE" + '/' + "Belgium" },
                { "BGD", "BD" + '/' + "Bangladesh" },
                { "BGR", "BG" + '/' + "Bulgaria" },
                { "BHR", "BH" + '/' + "Bahrain" },
                { "BIH", "BA" + '/' + "Bosnia and Herzegovina" },
                { "BLR", "BY" + '/' + "Belarus" },
                { "BLZ", "BZ" + '/' + "Belize" },
                { "BOL", "BO" + '/' + "Bolivia" },
                { "BRA", "BR" + '/' + "Brazil" },
                { "BRN", "BN" + '/' + "Brunei Darussalam" },
                { "CAN", "CA" + '/' + "Canada" },
                { "CHE", "CH" + '/' + "Switzerland" },
                { "CHL", "CL" + '/' + "Chile" },
                { "CHN", "CN" + '/' + "China" },
                { "COL", "CO" + '/' + "Colombia" },
                { "CRI", "CR" + '/' + "Costa Rica" },
                { "CZE", "CZ" + '/' + "Czech" },
                { "DEU", "DE" + '/' + "Germany" },
                { "DNK", "DK" + '/' + "Denmark" },
                { "DOM", "DO" + '/' + "Dominican" },
                { "DZA", "DZ" + '/' + "Algeria" },
                { "ECU", "EC" + '/' + "Ecuador" },
                { "EGY", "EG" + '/' + "Egypt" },
                { "ESP", "ES" + '/' + "Spain" },
                { "EST", "EE" + '/' + "Estonia" },
                { "ETH", "ET" + '/' + "Ethiopia" },
                { "FIN", "FI" + '/' + "Finland" },
                { "FRA", "FR" + '/' + "France" },
                { "FRO", "FO" + '/' + "Faroe Islands" },
                { "GBR", "GB" + '/' + "United Kingdom" },
                { "GEO", "GE" + '/' + "Georgia" },
                { "GRC", "GR" + '/' + "Greece" },
                { "GRL", "GL" + '/' + "Greenland" },
                { "GTM", "GT" + '/' + "Guatemala" },
                { "HKG", "HK" + '/' + "Hong Kong" },
                { "HND", "HN" + '/' + "Honduras" },
                { "HRV", "HR" + '/' + "Croatia" },
                { "HUN", "HU" + '/' + "Hungary" },
                { "IDN", "ID" + '/' + "Indonesia" },
                { "IND", "IN" + '/' + "India" },
                { "IRL", "IE" + '/' + "Ireland" },
                { "IRN", "IR" + '/' + "Iran" },
                { "IRQ", "IQ" + '/' + "Iraq" },
                { "ISL", "IS" + '/' + "Iceland" },
                { "ISR", "IL" + '/' + "Israel" },
                { "ITA", "IT" + '/' + "Italy" },
                { "JAM", "JM" + '/' + "Jamaica" },
                { "JOR", "JO" + '/' + "Jordan" },
                { "JPN", "JP" + '/' + "Japan" },
                { "KAZ", "KZ" + '/' + "Kazakhstan" },
                { "KEN", "KE" + '/' + "Kenya" },
                { "KGZ", "KG" + '/' + "Kyrgyzstan" },
                { "KHM", "KH" + '/' + "Cambodia" },
                { "KOR", "KR" + '/' + "Korea" },
                { "KWT", "KW" + '/' + "Kuwait" },
                { "LAO", "LA" + '/' + "Lao" },
                { "LBN", "LB" + '/' + "Lebanon" },
                { "LBY", "LY" + '/' + "Libya" },
                { "LIE", "LI" + '/' + "Liechtenstein" },
                { "LKA", "LK" + '/' + "Sri Lanka" },
                { "LTU", "LT" + '/' + "Lithuania" },
                { "LUX", "LU" + '/' + "Luxembourg" },
                { "LVA", "LV" + '/' + "Latvia" },
                { "MAC", "MO" + '/' + "Macao" },
                { "MAR", "MA" + '/' + "Morocco" },
                { "MCO", "MC" + '/' + "Monaco" },
                { "MDV", "MV" + '/' + "Maldives" },
                { "MEX", "MX" + '/' + "Mexico" },
                { "MKD", "MK" + '/' + "Macedonia" },
                { "MLT", "MT" + '/' + "Malta" },
                { "MNE", "ME" + '/' + "Montenegro" },
                { "MNG", "MN" + '/' + "Mongolia" },
                { "MYS", "MY" + '/' + "Malaysia" },
                { "NGA", "NG" + '/' + "Nigeria" },
                { "NIC", "NI" + '/' + "Nicaragua" },
                { "NLD", "NL" + '/' + "Netherlands" },
                { "NOR", "NO" + '/' + "Norway" },
                { "NPL", "NP" + '/' + "Nepal" },
                { "NZL", "NZ" + '/' + "New Zealand" },
                { "OMN", "OM" + '/' + "Oman" },
                { "PAK", "PK" + '/' + "Pakistan" },
                { "PAN", "PA" + '/' + "Panama" },
                { "PER", "PE" + '/' + "Peru" },
                { "PHL", "PH" + '/' + "Philippines" },
                { "POL", "PL" + '/' + "Poland" },
                { "PRI", "PR" + '/' + "Puerto Rico" },
                { "PRT", "PT" + '/' + "Portugal" },
                { "PRY", "PY" + '/' + "Paraguay" },
                { "QAT", "QA" + '/' + "Qatar" },
                { "ROU", "RO" + '/' + "Romania" },
                { "RUS", "RU" + '/' + "Russia" },
                { "RWA", "RW" + '/' + "Rwanda" },
                { "SAU", "SA" + '/' + "Saudi Arabia" },
                { "SCG", "CS" + '/' + "Serbia and Montenegro" },
                { "SEN", "SN" + '/' + "Senegal" },
                { "SGP", "SG" + '/' + "Singapore" },
                { "SLV", "SV" + '/' + "El Salvador" },
                { "SRB", "RS" + '/' + "Serbia" },
                { "SVK", "SK" + '/' + "Slovakia" },
                { "SVN", "SI" + '/' + "Slovenia" },
                { "SWE", "SE" + '/' + "Sweden" },
                { "SYR", "SY" + '/' + "Syria" },
                { "TJK", "TJ" + '/' + "Tajikistan" },
                { "THA", "TH" + '/' + "Thailand" },
                { "TKM", "TM" + '/' + "Turkmenistan" },
                { "TTO", "TT" + '/' + "Trinidad and Tobago" },
                { "TUN", "TN" + '/' + "Tunisia" },
                { "TUR", "TR" + '/' + "Turkey" },
                { "TWN", "TW" + '/' + "Taiwan" },
                { "UKR", "UA" + '/' + "Ukraine" },
                { "URY", "UY" + '/' + "Uruguay" },
                { "USA", "US" + '/' + "United States" },
                { "UZB", "UZ" + '/' + "Uzbekistan" },
                { "VEN", "VE" + '/' + "Venezuela" },
                { "VNM", "VN" + '/' + "Vietnam" },
                { "YEM", "YE" + '/' + "Yemen" },
                { "ZAF", "ZA" + '/' + "South Africa" },
                { "ZWE", "ZW" + '/' + "Zimbabwe" },
            };

            // One pass over the rows; each row becomes exactly one CountryObject, stored by
            // reference in all four maps.
            foreach (var item in dic)
            {
                // A fresh object per row, shared by the four maps rather than copied into each.
                var _CountryObject = new CountryObject();
                _CountryObject.Iso3166Alpha3 = item.Key;
                // Example: the BIH row's value "BA/Bosnia and Herzegovina" splits into ["BA",
                // "Bosnia and Herzegovina"]. No name in the table contains '/', so index 1 holds
                // the whole name. A name with a slash would be cut off at it, and a value with no
                // slash would make strArr[1] throw IndexOutOfRangeException.
                string[] strArr = item.Value.Split('/');
                _CountryObject.Iso3166Alpha2 = strArr[0];
                _CountryObject.CountryName = strArr[1];
                // Out variable for the parse; its value is whatever TryParse leaves, whether or
                // not parsing succeeded.
                CountriesEnum eNumOf;
                // Spaces are stripped and case ignored, so "Bosnia and Herzegovina" is tried as
                // "BosniaandHerzegovina" and would match a member spelled BosniaAndHerzegovina.
                // The boolean result is discarded. When no member matches, TryParse leaves
                // default(CountriesEnum) in eNumOf, and that value is stored as the record's
                // EnumOf.
                Enum.TryParse<CountriesEnum>(_CountryObject.CountryName.Replace(" ", ""), true, out eNumOf);
                _CountryObject.EnumOf = eNumOf;

                // Indexer assignment overwrites instead of throwing, so a two-letter code repeated
                // in the table keeps the record of the row processed last.
                iso3166B[_CountryObject.Iso3166Alpha2] = _CountryObject;
                // Three-letter keys come straight from the source dictionary's unique keys, so no
                // entry here is overwritten.
                iso3166A[_CountryObject.Iso3166Alpha3] = _CountryObject;

                // Rows whose names did not parse all carry default(CountriesEnum), so they share
                // one key here and only the row the loop reaches last is kept. The same holds when
                // two names parse to the same member. Those records still appear in the three
                // string-keyed maps.
                enumOf[_CountryObject.EnumOf] = _CountryObject;

                // Keyed by the display name as written, spaces and case intact; the space-stripped
                // form used for parsing is not stored.
                countryName[_CountryObject.CountryName] = _CountryObject;
            }
            // The filled tables are published last, _countryName (the guard above) after the others,
            // so a reader that finds a field set outside the lock never sees a table being filled.
            _iso3166B = iso3166B;
            _iso3166A = iso3166A;
            _enum = enumOf;
            // From this assignment on, every getter's unlocked null test passes and ParseBlobEntry
            // returns at its first line.
            _countryName = countryName;
        }

        /// <summary>
        /// Maps an IANA zone name to a Windows zone id by a linear search of OlsonTimeZ, returning
        /// an empty string when the name is absent.
        /// </summary>
        public static string OlsonTimeZToWindows(string olsonTimeZString)
        {
            // Each row is four strings, so there are Length / 4 rows and row i starts at index i *
            // 4. Integer division ignores a trailing partial row rather than reading past the
            // array.
            for (int i = 0; i < OlsonTimeZ.Length / 4; i++)
            {
                // Ordinal, case-sensitive comparison on column 0: "Asia/Tokyo" matches and column
                // 2 gives "Tokyo Standard Time", while "asia/tokyo" or "Asia/Tokyo " matches
                // nothing. The first matching row wins.
                if (olsonTimeZString == OlsonTimeZ[i * 4])
                    return OlsonTimeZ[i * 4 + 2];
            }
            // No match yields "" rather than null. A null argument also ends here, because == with
            // null is false for every row.
            return "";
        }

        /// <summary>
        /// Reverse of OlsonTimeZToWindows: searches column 2 and returns column 0 of the first hit,
        /// or an empty string.
        /// </summary>
        public static string WindowsToOlsonTimeZ(string windowsTimeZone)
        {
            // Same row stride and bound as the forward search.
            for (int i = 0; i < OlsonTimeZ.Length / 4; i++)
            {
                // Many IANA names share one Windows id, so the answer depends on row order.
                // "Eastern Standard Time" first appears on the America/Atikokan row, so that name
                // is returned, not America/New_York. Moving or inserting rows above an entry can
                // change what this method returns.
                if (windowsTimeZone == OlsonTimeZ[i * 4 + 2])
                    return OlsonTimeZ[i * 4];
            }
            // An empty string signals an unknown Windows id; the match is exact, so "eastern
            // standard time" also lands here.
            return "";
        }

        /// <summary>
        /// Two-step conversion from IANA name to TimeZoneInfo: a table lookup for the Windows id,
        /// then the system lookup.
        /// </summary>
        public static TimeZoneInfo OlsonTimeZToTimeZoneInfo(string olsonTimeZ)
        {
            // Example: "Europe/Paris" becomes "Romance Standard Time", which the host then
            // resolves. An unknown IANA name becomes "", which FindSystemTimeZoneById cannot
            // resolve, so the method throws rather than returning null.
            return WindowsToTimeZoneInfo(OlsonTimeZToWindows(olsonTimeZ));
        }

        /// <summary>
        /// Resolves a Windows zone id against the time zones known to the host system.
        /// </summary>
        public static TimeZoneInfo WindowsToTimeZoneInfo(string windowsTimeZone)
        {
            // FindSystemTimeZoneById throws ArgumentNullException for null and
            // TimeZoneNotFoundException for an id the host does not know; it never returns null.
            // The result carries the host's rules for that zone, including daylight saving, not
            // the fixed hours in OlsonTimeZ column 1.
            return TimeZoneInfo.FindSystemTimeZoneById(windowsTimeZone);
        }

        /// <summary>
        /// Flat table with four strings per row: IANA zone name, UTC offset in hours as text,
        /// Windows zone id and Windows display name. Fractional offsets are decimal hours, so
        /// "5.75" is 5 h 45 min and "-3.5" is -3 h 30 min. The lookup methods read only columns 0
        /// and 2. Every row must stay exactly four strings wide; one missing or extra string shifts
        /// every later row, and the i * 4 indexing would then compare names against the wrong
        /// columns.
        /// </summary>
        public static string[] OlsonTimeZ = new string[]
        {
            "Pacific/Apia", "-11", "Samoa Standard Time", "(UTC-11:00) Samoa",
            "Pacific/Midway", "-11", "UTC-11", "(UTC-11:00) Coordinated Universal Time-11",
            "Pacific/Niue", "-11", "Samoa Standard Time", "(UTC-11:00) Samoa",
            "Pacific/Pago_Pago", "-11", "Samoa Standard Time", "(UTC-11:00) Samoa",
            "America/Adak", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Fakaofo", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Honolulu", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Johnston", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Rarotonga", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Tahiti", "-10", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "Pacific/Marquesas", "-9.5", "Hawaiian Standard Time", "(UTC-10:00) Hawaii",
            "America/Anchorage", "-9", "Alaskan Standard Time", "(UTC-09:00) Alaska",
            "America/Juneau", "-9", "Alaskan Standard Time", "(UTC-09:00) Alaska",
            "America/Nome", "-9", "Alaskan Standard Time", "(UTC-09:00) Alaska",
            "America/Yakutat", "-9", "Alaskan Standard Time", "(UTC-09:00) Alaska",
            "Pacific/Gambier", "-9", "Alaskan Standard Time", "(UTC-09:00) Alaska",
            "America/Dawson", "-8", "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)",
            "America/Los_Angeles", "-8", "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)",
            "America/Santa_Isabel", "-8", "Pacific Standard Time (Mexico)", "(UTC-08:00) Baja California",
            "America/Tijuana", "-8", "Pacific Standard Time (Mexico)", "(UTC-08:00) Baja California",
            "America/Vancouver", "-8", "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)",
            "America/Whitehorse", "-8", "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)",
            "Pacific/Pitcairn", "-8", "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)",
            "America/Boise", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Cambridge_Bay", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Chihuahua", "-7", "Mountain Standard Time (Mexico)", "(UTC-07:00) Chihuahua, La Paz, Mazatlan",
            "America/Dawson_Creek", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Denver", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Edmonton", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Hermosillo", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Inuvik", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Mazatlan", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Ojinaga", "-7", "US Mountain Standard Time", "(UTC-07:00) Arizona",
            "America/Phoenix", "-7", "US Mountain Standard Time", "(UTC-07:00) Arizona",
            "America/Shiprock", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Yellowknife", "-7", "Mountain Standard Time", "(UTC-07:00) Mountain Time (US & Canada)",
            "America/Belize", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "America/Cancun", "-6", "Central Standard Time (Mexico)", "(UTC-06:00) Guadalajara, Mexico City, Monterrey",
            "America/Chicago", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Costa_Rica", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "America/El_Salvador", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "America/Guatemala", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "America/Indiana/Knox", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Indiana/Tell_City", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Managua", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Matamoros", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Menominee", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Merida", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Mexico_City", "-6", "Central Standard Time (Mexico)", "(UTC-06:00) Guadalajara, Mexico City, Monterrey",
            "America/Monterrey", "-6", "Central Standard Time (Mexico)", "(UTC-06:00) Guadalajara, Mexico City, Monterrey",
            "America/North_Dakota/Center", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/North_Dakota/New_Salem", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Rainy_River", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Rankin_Inlet", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Regina", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Swift_Current", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Tegucigalpa", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "America/Winnipeg", "-6", "Central Standard Time", "(UTC-06:00) Central Time (US & Canada)",
            "Pacific/Easter", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "Pacific/Galapagos", "-6", "Central America Standard Time", "(UTC-06:00) Central America",
            "America/Atikokan", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Bogota", "-5", "SA Pacific Standard Time", "(UTC-05:00) Bogota, Lima, Quito",
            "America/Cayman", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Detroit", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Grand_Turk", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Guayaquil", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Havana", "-5", "SA Pacific Standard Time", "(UTC-05:00) Bogota, Lima, Quito",
            "America/Indiana/Indianapolis", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Indiana/Marengo", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Indiana/Petersburg", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Indiana/Vevay", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Indiana/Vincennes", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Indiana/Winamac", "-5", "US Eastern Standard Time", "(UTC-05:00) Indiana (East)",
            "America/Iqaluit", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Jamaica", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Kentucky/Louisville", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Kentucky/Monticello", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Lima", "-5", "SA Pacific Standard Time", "(UTC-05:00) Bogota, Lima, Quito",
            "America/Montreal", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Nassau", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/New_York", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Nipigon", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Panama", "-5", "SA Pacific Standard Time", "(UTC-05:00) Bogota, Lima, Quito",
            "America/Pangnirtung", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Port-au-Prince", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Resolute", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Thunder_Bay", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Toronto", "-5", "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)",
            "America/Caracas", "-4.5", "Venezuela Standard Time", "(UTC-04:30) Caracas",
            "America/Anguilla", "-4", "Pacific SA Standard Time", "(UTC-04:00) Santiago",
            "America/Antigua", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Aruba", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Asuncion", "-4", "Paraguay Standard Time", "(UTC-04:00) Asuncion",
            "America/Barbados", "-4", "Pacific SA Standard Time", "(UTC-04:00) Santiago",
            "America/Blanc-Sablon", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Boa_Vista", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Campo_Grande", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Cuiaba", "-4", "Central Brazilian Standard Time", "(UTC-04:00) Cuiaba",
            "America/Curacao", "-4", "Central Brazilian Standard Time", "(UTC-04:00) Cuiaba",
            "America/Dominica", "-4", "Pacific SA Standard Time", "(UTC-04:00) Santiago",
            "America/Eirunepe", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Glace_Bay", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Goose_Bay", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Grenada", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Guadeloupe", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Guyana", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Halifax", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/La_Paz", "-4", "SA Western Standard Time", "(UTC-04:00) Georgetown, La Paz, Manaus, San Juan",
            "America/Manaus", "-4", "SA Western Standard Time", "(UTC-04:00) Georgetown, La Paz, Manaus, San Juan",
            "America/Marigot", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Martinique", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Moncton", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Montserrat", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Port_of_Spain", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Porto_Velho", "-4", "Central Brazilian Standard Time", "(UTC-04:00) Cuiaba",
            "America/Puerto_Rico", "-4", "Central Brazilian Standard Time", "(UTC-04:00) Cuiaba",
            "America/Rio_Branco", "-4", "Central Brazilian Standard Time", "(UTC-04:00) Cuiaba",
            "America/Santiago", "-4", "Pacific SA Standard Time", "(UTC-04:00) Santiago",
            "America/Santo_Domingo", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Barthelemy", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Kitts", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Lucia", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Thomas", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Vincent", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Thule", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/Tortola", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "Antarctica/Palmer", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "Atlantic/Bermuda", "-4", "Atlantic Standard Time", "(UTC-04:00) Atlantic Time (Canada)",
            "America/St_Johns", "-3.5", "Newfoundland Standard Time", "(UTC-03:30) Newfoundland",
            "America/Araguaina", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Argentina/Buenos_Aires", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Catamarca", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Cordoba", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Jujuy", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/La_Rioja", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Mendoza", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Rio_Gallegos", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Salta", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/San_Juan", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/San_Luis", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Tucuman", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Argentina/Ushuaia", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Bahia", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Belem", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Cayenne", "-3", "SA Eastern Standard Time", "(UTC-03:00) Cayenne, Fortaleza",
            "America/Fortaleza", "-3", "SA Eastern Standard Time", "(UTC-03:00) Cayenne, Fortaleza",
            "America/Godthab", "-3", "Greenland Standard Time", "(UTC-03:00) Greenland",
            "America/Maceio", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Miquelon", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Montevideo", "-3", "Montevideo Standard Time", "(UTC-03:00) Montevideo",
            "America/Paramaribo", "-3", "SA Eastern Standard Time", "(UTC-03:00) Cayenne, Fortaleza",
            "America/Recife", "-3", "SA Eastern Standard Time", "(UTC-03:00) Cayenne, Fortaleza",
            "America/Santarem", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "America/Sao_Paulo", "-3", "E. South America Standard Time", "(UTC-03:00) Brasilia",
            "Antarctica/Rothera", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "Atlantic/Stanley", "-3", "Argentina Standard Time", "(UTC-03:00) Buenos Aires",
            "America/Noronha", "-2", "Mid-Atlantic Standard Time", "(UTC-02:00) Mid-Atlantic",
            "Atlantic/South_Georgia", "-2", "Mid-Atlantic Standard Time", "(UTC-02:00) Mid-Atlantic",
            "America/Scoresbysund", "-1", "Azores Standard Time", "(UTC-01:00) Azores",
            "Atlantic/Azores", "-1", "Azores Standard Time", "(UTC-01:00) Azores",
            "Atlantic/Cape_Verde", "-1", "Cape Verde Standard Time", "(UTC-01:00) Cape Verde Is.",
            "Africa/Abidjan", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Accra", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Bamako", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Banjul", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Bissau", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Casablanca", "0", "Morocco Standard Time", "(UTC) Casablanca",
            "Africa/Conakry", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Dakar", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/El_Aaiun", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Freetown", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Lome", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Monrovia", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Nouakchott", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Ouagadougou", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Africa/Sao_Tome", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "America/Danmarkshavn", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Antarctica/Vostok", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Atlantic/Canary", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Atlantic/Faroe", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Atlantic/Madeira", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Atlantic/Reykjavik", "0", "Greenwich Standard Time", "(UTC) Monrovia, Reykjavik",
            "Atlantic/St_Helena", "0", "Greenwich Standard Time", "(UTC) Monrovia, Reykjavik",
            "Europe/Dublin", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Europe/Guernsey", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Europe/Isle_of_Man", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Europe/Jersey", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Europe/Lisbon", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "Europe/London", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "GMT", "0", "GMT Standard Time", "(UTC) Dublin, Edinburgh, Lisbon, London",
            "UTC", "0", "UTC", "(UTC) Coordinated Universal Time",
            "Africa/Algiers", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Bangui", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Brazzaville", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Ceuta", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Douala", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Kinshasa", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Lagos", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Libreville", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Luanda", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Malabo", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Ndjamena", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Niamey", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Porto-Novo", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Tunis", "1", "W. Central Africa Standard Time", "(UTC+01:00) West Central Africa",
            "Africa/Windhoek", "1", "Namibia Standard Time", "(UTC+01:00) Windhoek",
            "Arctic/Longyearbyen", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Amsterdam", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Andorra", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Belgrade", "1", "Central Europe Standard Time", "(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "Europe/Berlin", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Bratislava", "1", "Central Europe Standard Time", "(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "Europe/Brussels", "1", "Romance Standard Time", "(UTC+01:00) Brussels, Copenhagen, Madrid, Paris",
            "Europe/Budapest", "1", "Central Europe Standard Time", "(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "Europe/Copenhagen", "1", "Romance Standard Time", "(UTC+01:00) Brussels, Copenhagen, Madrid, Paris",
            "Europe/Gibraltar", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Ljubljana", "1", "Central Europe Standard Time", "(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "Europe/Luxembourg", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Madrid", "1", "Romance Standard Time", "(UTC+01:00) Brussels, Copenhagen, Madrid, Paris",
            "Europe/Malta", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Monaco", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Oslo", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Paris", "1", "Romance Standard Time", "(UTC+01:00) Brussels, Copenhagen, Madrid, Paris",
            "Europe/Podgorica", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Prague", "1", "Central Europe Standard Time", "(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague",
            "Europe/Rome", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/San_Marino", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Sarajevo", "1", "Central Europe Standard Time", "(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb",
            "Europe/Skopje", "1", "Central Europe Standard Time", "(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb",
            "Europe/Stockholm", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Tirane", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Vaduz", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Vatican", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Vienna", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Europe/Warsaw", "1", "Central Europe Standard Time", "(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb",
            "Europe/Zagreb", "1", "Central Europe Standard Time", "(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb",
            "Europe/Zurich", "1", "W. Europe Standard Time", "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
            "Africa/Blantyre", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Bujumbura", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Cairo", "2", "Egypt Standard Time", "(UTC+02:00) Cairo",
            "Africa/Gaborone", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Harare", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Johannesburg", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Kigali", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Lubumbashi", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Lusaka", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Maputo", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Maseru", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Mbabane", "2", "South Africa Standard Time", "(UTC+02:00) Harare, Pretoria",
            "Africa/Tripoli", "2", "Middle East Standard Time", "(UTC+02:00) Beirut",
            "Asia/Amman", "2", "Jordan Standard Time", "(UTC+02:00) Amman",
            "Asia/Beirut", "2", "Middle East Standard Time", "(UTC+02:00) Beirut",
            "Asia/Damascus", "2", "Syria Standard Time", "(UTC+02:00) Damascus",
            "Asia/Gaza", "2", "Middle East Standard Time", "(UTC+02:00) Beirut",
            "Asia/Jerusalem", "2", "Israel Standard Time", "(UTC+02:00) Jerusalem",
            "Asia/Nicosia", "2", "GTB Standard Time", "(UTC+02:00) Athens, Bucharest",
            "Europe/Athens", "2", "GTB Standard Time", "(UTC+02:00) Athens, Bucharest",
            "Europe/Bucharest", "2", "GTB Standard Time", "(UTC+02:00) Athens, Bucharest",
            "Europe/Chisinau", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Europe/Helsinki", "2", "FLE Standard Time", "(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius",
            "Europe/Istanbul", "2", "Turkey Standard Time", "(UTC+02:00) Istanbul",
            "Europe/Kiev", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Europe/Mariehamn", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Europe/Riga", "2", "FLE Standard Time", "(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius",
            "Europe/Simferopol", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Europe/Sofia", "2", "FLE Standard Time", "(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius",
            "Europe/Tallinn", "2", "FLE Standard Time", "(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius",
            "Europe/Uzhgorod", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Europe/Vilnius", "2", "FLE Standard Time", "(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius",
            "Europe/Zaporozhye", "2", "E. Europe Standard Time", "(UTC+02:00) Minsk",
            "Africa/Addis_Ababa", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Asmara", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Dar_es_Salaam", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Djibouti", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Juba", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Kampala", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Khartoum", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Mogadishu", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Africa/Nairobi", "3", "E. Africa Standard Time", "(UTC+03:00) Nairobi",
            "Antarctica/Syowa", "3", "Kaliningrad Standard Time", "(UTC+03:00) Kaliningrad",
            "Asia/Aden", "3", "Kaliningrad Standard Time", "(UTC+03:00) Kaliningrad",
            "Asia/Baghdad", "3", "Arabic Standard Time", "(UTC+03:00) Baghdad",
            "Asia/Bahrain", "3", "Arabic Standard Time", "(UTC+03:00) Baghdad",
            "Asia/Kuwait", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Asia/Qatar", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Asia/Riyadh", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Europe/Kaliningrad", "3", "Kaliningrad Standard Time", "(UTC+03:00) Kaliningrad",
            "Europe/Minsk", "3", "Kaliningrad Standard Time", "(UTC+03:00) Kaliningrad",
            "Indian/Antananarivo", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Indian/Comoro", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Indian/Mayotte", "3", "Arab Standard Time", "(UTC+03:00) Kuwait, Riyadh",
            "Asia/Tehran", "3.5", "Iran Standard Time", "(UTC+03:30) Tehran",
            "Asia/Baku", "4", "Caucasus Standard Time", "(UTC+04:00) Yerevan",
            "Asia/Dubai", "4", "Arabian Standard Time", "(UTC+04:00) Abu Dhabi, Muscat",
            "Asia/Muscat", "4", "Arabian Standard Time", "(UTC+04:00) Abu Dhabi, Muscat",
            "Asia/Tbilisi", "4", "Georgian Standard Time", "(UTC+04:00) Tbilisi",
            "Asia/Yerevan", "4", "Caucasus Standard Time", "(UTC+04:00) Yerevan",
            "Europe/Moscow", "4", "Russian Standard Time", "(UTC+04:00) Moscow, St. Petersburg, Volgograd",
            "Europe/Samara", "4", "Russian Standard Time", "(UTC+04:00) Moscow, St. Petersburg, Volgograd",
            "Europe/Volgograd", "4", "Russian Standard Time", "(UTC+04:00) Moscow, St. Petersburg, Volgograd",
            "Indian/Mahe", "4", "Mauritius Standard Time", "(UTC+04:00) Port Louis",
            "Indian/Mauritius", "4", "Mauritius Standard Time", "(UTC+04:00) Port Louis",
            "Indian/Reunion", "4", "Mauritius Standard Time", "(UTC+04:00) Port Louis",
            "Asia/Kabul", "4.5", "Afghanistan Standard Time", "(UTC+04:30) Kabul",
            "Asia/Aqtau", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Aqtobe", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Ashgabat", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Dushanbe", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Karachi", "5", "Pakistan Standard Time", "(UTC+05:00) Islamabad, Karachi",
            "Asia/Oral", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Samarkand", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Tashkent", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Indian/Kerguelen", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Indian/Maldives", "5", "West Asia Standard Time", "(UTC+05:00) Tashkent",
            "Asia/Colombo", "5.5", "Sri Lanka Standard Time", "(UTC+05:30) Sri Jayawardenepura",
            "Asia/Kolkata", "5.5", "India Standard Time", "(UTC+05:30) Chennai, Kolkata, Mumbai, New Delhi",
            "Asia/Kathmandu", "5.75", "Nepal Standard Time", "(UTC+05:45) Kathmandu",
            "Antarctica/Mawson", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Almaty", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Bishkek", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Dhaka", "6", "Bangladesh Standard Time", "(UTC+06:00) Dhaka",
            "Asia/Qyzylorda", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Thimphu", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Yekaterinburg", "6", "Ekaterinburg Standard Time", "(UTC+06:00) Ekaterinburg",
            "Indian/Chagos", "6", "Central Asia Standard Time", "(UTC+06:00) Astana",
            "Asia/Rangoon", "6.5", "Myanmar Standard Time", "(UTC+06:30) Yangon (Rangoon)",
            "Indian/Cocos", "6.5", "Myanmar Standard Time", "(UTC+06:30) Yangon (Rangoon)",
            "Antarctica/Davis", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Bangkok", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Ho_Chi_Minh", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Hovd", "7", "N. Central Asia Standard Time", "(UTC+07:00) Novosibirsk",
            "Asia/Jakarta", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Novokuznetsk", "7", "N. Central Asia Standard Time", "(UTC+07:00) Novosibirsk",
            "Asia/Novosibirsk", "7", "N. Central Asia Standard Time", "(UTC+07:00) Novosibirsk",
            "Asia/Omsk", "7", "N. Central Asia Standard Time", "(UTC+07:00) Novosibirsk",
            "Asia/Phnom_Penh", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Pontianak", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Asia/Vientiane", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Indian/Christmas", "7", "SE Asia Standard Time", "(UTC+07:00) Bangkok, Hanoi, Jakarta",
            "Antarctica/Casey", "8", "W. Australia Standard Time", "(UTC+08:00) Perth",
            "Asia/Brunei", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Choibalsan", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Asia/Chongqing", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Asia/Harbin", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Asia/Hong_Kong", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Asia/Kashgar", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Krasnoyarsk", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Kuala_Lumpur", "8", "Singapore Standard Time", "(UTC+08:00) Kuala Lumpur, Singapore",
            "Asia/Kuching", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Macau", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Makassar", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Manila", "8", "North Asia Standard Time", "(UTC+08:00) Krasnoyarsk",
            "Asia/Shanghai", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Asia/Singapore", "8", "Singapore Standard Time", "(UTC+08:00) Kuala Lumpur, Singapore",
            "Asia/Taipei", "8", "Taipei Standard Time", "(UTC+08:00) Taipei",
            "Asia/Ulaanbaatar", "8", "Ulaanbaatar Standard Time", "(UTC+08:00) Ulaanbaatar",
            "Asia/Urumqi", "8", "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi",
            "Australia/Perth", "8", "W. Australia Standard Time", "(UTC+08:00) Perth",
            "Australia/Eucla", "8.75", "W. Australia Standard Time", "(UTC+08:00) Perth",
            "Asia/Dili", "9", "North Asia East Standard Time", "(UTC+09:00) Irkutsk",
            "Asia/Irkutsk", "9", "North Asia East Standard Time", "(UTC+09:00) Irkutsk",
            "Asia/Jayapura", "9", "North Asia East Standard Time", "(UTC+09:00) Irkutsk",
            "Asia/Pyongyang", "9", "Korea Standard Time", "(UTC+09:00) Seoul",
            "Asia/Seoul", "9", "Korea Standard Time", "(UTC+09:00) Seoul",
            "Asia/Tokyo", "9", "Tokyo Standard Time", "(UTC+09:00) Osaka, Sapporo, Tokyo",
            "Pacific/Palau", "9", "North Asia East Standard Time", "(UTC+09:00) Irkutsk",
            "Australia/Adelaide", "9.5", "Cen. Australia Standard Time", "(UTC+09:30) Adelaide",
            "Australia/Broken_Hill", "9.5", "AUS Central Standard Time", "(UTC+09:30) Darwin",
            "Australia/Darwin", "9.5", "AUS Central Standard Time", "(UTC+09:30) Darwin",
            "Antarctica/DumontDUrville", "10", "E. Australia Standard Time", "(UTC+10:00) Brisbane",
            "Asia/Yakutsk", "10", "Yakutsk Standard Time", "(UTC+10:00) Yakutsk",
            "Australia/Brisbane", "10", "E. Australia Standard Time", "(UTC+10:00) Brisbane",
            "Australia/Currie", "10", "Tasmania Standard Time", "(UTC+10:00) Hobart",
            "Australia/Hobart", "10", "Tasmania Standard Time", "(UTC+10:00) Hobart",
            "Australia/Lindeman", "10", "E. Australia Standard Time", "(UTC+10:00) Brisbane",
            "Australia/Melbourne", "10", "AUS Eastern Standard Time", "(UTC+10:00) Canberra, Melbourne, Sydney",
            "Australia/Sydney", "10", "AUS Eastern Standard Time", "(UTC+10:00) Canberra, Melbourne, Sydney",
            "Pacific/Guam", "10", "West Pacific Standard Time", "(UTC+10:00) Guam, Port Moresby",
            "Pacific/Port_Moresby", "10", "West Pacific Standard Time", "(UTC+10:00) Guam, Port Moresby",
            "Pacific/Saipan", "10", "West Pacific Standard Time", "(UTC+10:00) Guam, Port Moresby",
            "Pacific/Truk", "10", "West Pacific Standard Time", "(UTC+10:00) Guam, Port Moresby",
            "Australia/Lord_Howe", "10.5", "E. Australia Standard Time", "(UTC+10:00) Brisbane",
            "Asia/Sakhalin", "11", "Vladivostok Standard Time", "(UTC+11:00) Vladivostok",
            "Asia/Vladivostok", "11", "Vladivostok Standard Time", "(UTC+11:00) Vladivostok",
            "Pacific/Efate", "11", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Pacific/Guadalcanal", "11", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Pacific/Kosrae", "11", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Pacific/Noumea", "11", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Pacific/Ponape", "11", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Pacific/Norfolk", "11.5", "Central Pacific Standard Time", "(UTC+11:00) Solomon Is., New Caledonia",
            "Antarctica/McMurdo", "12", "UTC+12", "(UTC+12:00) Coordinated Universal Time+12",
            "Antarctica/South_Pole", "12", "UTC+12", "(UTC+12:00) Coordinated Universal Time+12",
            "Asia/Anadyr", "12", "Magadan Standard Time", "(UTC+12:00) Magadan",
            "Asia/Kamchatka", "12", "Magadan Standard Time", "(UTC+12:00) Magadan",
            "Asia/Magadan", "12", "Magadan Standard Time", "(UTC+12:00) Magadan",
            "Pacific/Auckland", "12", "New Zealand Standard Time", "(UTC+12:00) Auckland, Wellington",
            "Pacific/Fiji", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Funafuti", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Kwajalein", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Majuro", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Nauru", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Tarawa", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Wake", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Wallis", "12", "Fiji Standard Time", "(UTC+12:00) Fiji",
            "Pacific/Chatham", "12.75", "Tonga Standard Time", "(UTC+13:00) Nuku'alofa",
            "Pacific/Enderbury", "13", "Tonga Standard Time", "(UTC+13:00) Nuku'alofa",
            "Pacific/Tongatapu", "13", "Tonga Standard Time", "(UTC+13:00) Nuku'alofa",
            "Pacific/Kiritimati", "14", "Tonga Standard Time", "(UTC+13:00) Nuku'alofa"
        };
    }
}
