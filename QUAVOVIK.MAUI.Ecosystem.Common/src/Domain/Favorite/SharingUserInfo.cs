/*
 * Domain-side counterpart of SharingUserInfoDto, with the same seven string fields but no JSON
 * attributes, so it carries no wire keys.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

public class SharingUserInfo
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string CompanyName { get; set; }
    public string PhoneNumber { get; set; }
    public string Country { get; set; }
    public string CountryISOCode { get; set; }
}
