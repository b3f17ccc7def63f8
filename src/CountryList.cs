using UnityEngine;

/// <summary>
/// Flags by country code, from Resources "Flags/&lt;code&gt;"; no code shows the "unknown" flag.
/// </summary>
public static class CountryList
{
    public class Country
    {
        public string code;

        public Sprite getFlag()
        {
            return Resources.Load<Sprite>("Flags/" + code);
        }
    }

    public static Country getCountryByCode(string code)
    {
        return new Country() { code = string.IsNullOrEmpty(code) ? "unknown" : code.ToLower() };
    }
}
