namespace BRIRENEX.Common
{
    /// <summary>
    /// One country of RegionUtils' table: its name, ISO 3166 codes and enum value.
    /// </summary>
    public class CountryObject
    {
        public string Iso3166Alpha3 { get; set; }

        public string Iso3166Alpha2 { get; set; }

        public string CountryName { get; set; }

        public CountriesEnum EnumOf { get; set; }
    }
}
