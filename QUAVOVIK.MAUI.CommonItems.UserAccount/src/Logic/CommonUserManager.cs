/*
 * Persists a single user record as JSON under one storage key and edits it one field at a time.
 * Each Update method loads the record, returns false when none is stored, sets one property and
 * writes the whole record back through SaveUserInfo. So SaveUserInfo must have run before any
 * update can succeed. After ClearUserInfo removes the key, updates fail again until a new save.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Tools.Utilities.Storage;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

public static class CommonUserManager
{
    /// <summary>
    /// Shared by save, load and remove; changing it leaves records already stored under the old key
    /// unreachable.
    /// </summary>
    private const string UserStorageKey = "UserInfo";
    
    public static bool SaveUserInfo(UserInfo userInfo)
    {
        // A null record is refused here rather than written under the key.
        if (userInfo == null)
        {
            return false;
        }

        return PreferencesSecureStorageKeeper.StoreDataAsJson(UserStorageKey, userInfo, true);
    }
    
    public static UserInfo GetUserInfo()
    {
        return PreferencesSecureStorageKeeper.GetDataFromJson<UserInfo>(UserStorageKey, true);
    }
    
    public static bool ClearUserInfo()
    {
        return PreferencesSecureStorageKeeper.RemoveData(UserStorageKey);
    }
    
    public static bool UpdatePassword(string newPassword)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }
        
        // The new value is not checked, so null or empty strings are saved exactly as given.
        userInfo.Password = newPassword;
        return SaveUserInfo(userInfo);
    }
    
    public static bool UpdateLanguage(string language)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }
        
        userInfo.Language = language;
        return SaveUserInfo(userInfo);
    }
    
    public static bool UpdateFirstName(string firstName)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }
        
        userInfo.Firstname = firstName;
        return SaveUserInfo(userInfo);
    }
    
    public static bool UpdateUnitsSystem(UserUnitsSystem unitsSystem)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }
        
        userInfo.UserUnitsSystem = unitsSystem;
        return SaveUserInfo(userInfo);
    }

    public static bool UpdateSupportZone(SupportZoneInfo supportZone)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }

        userInfo.SupportZoneInfo = supportZone;
        return SaveUserInfo(userInfo);
    }

    public static bool UpdateCountryCode(string country)
    {
        var userInfo = GetUserInfo();
        if (userInfo == null)
        {
            return false;
        }

        userInfo.CountryIsoCode = country;
        return SaveUserInfo(userInfo);
    }
}
