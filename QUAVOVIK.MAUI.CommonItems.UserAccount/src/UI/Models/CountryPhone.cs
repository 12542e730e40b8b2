/*
 * Plain data holder for a country's name, short name, phone dialing code and selected state.
 */
namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;

public class CountryPhone
{
    public CountryPhone()
    {

    }
    /// <summary>
    /// Copies all four values, so the copy's selection can change without touching the source.
    /// </summary>
    public CountryPhone(CountryPhone item)
    {
        CountryName = item.CountryName;
        CountryShortName = item.CountryShortName;
        PhoneCode = item.PhoneCode;
        IsSelected = item.IsSelected;
    }
    public string CountryName { get; set; }
    public string CountryShortName { get; set; }
    public string PhoneCode { get; set; }
    public bool IsSelected { get; set; }
}
