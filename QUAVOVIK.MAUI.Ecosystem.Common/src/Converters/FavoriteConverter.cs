/*
 * Maps favorite and sharing data between domain objects and DTOs in both directions, using one
 * overloaded static Convert per direction; C# picks the overload from the argument's static type.
 * Every overload returns null for null input. Otherwise it copies properties one by one into a new
 * object. Favorite values go across as JSON text on the DTO. They are serialized from the domain
 * dictionary on the way out and parsed back into a dictionary on the way in. The list overloads
 * run each element through the single-item overload, so nested objects such as RegisteredUser
 * convert the same way.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    internal class FavoriteConverter
    {
        public static FavoriteDTO? Convert(Favorite? favorite)
        {
            // The DTO's JSon is rebuilt from FavoriteValues, not copied from the domain JSon
            // property. A null FavoriteValues is written as the JSON text null rather than a null
            // string.
            return favorite == null ? null : new FavoriteDTO() 
            {
                Id = favorite.Id,
                Name = favorite.Name,
                FirmwareVersion = favorite.FirmwareVersion,
                JSon = JsonSerializer.Serialize(favorite.FavoriteValues),
                Preset = favorite.Preset,
                ApplicationCode = favorite.ApplicationCode,
                RegisteredUser = Convert(favorite.RegisteredUser),
                IdSharingFavorite = favorite.IdSharingFavorite,
                CreatedAt = favorite.CreatedAt,
                DeletedAt = favorite.DeletedAt
            };
        }

        /// <summary>
        /// Keeps the DTO's JSon text and also parses it into FavoriteValues. For example,
        /// {"3":"on"} gives a dictionary whose key is the integer 3 and whose value is "on".
        /// </summary>
        public static Favorite? Convert(FavoriteDTO? favorite) 
        {
            // CreatedAt is unwrapped with .Value, so a DTO with no creation time throws here
            // instead of producing a favorite.
            return favorite == null ? null : new Favorite()
            {
                Id = favorite.Id,
                Name = favorite.Name,
                FirmwareVersion = favorite.FirmwareVersion,
                JSon = favorite.JSon,
                Preset = favorite.Preset,
                ApplicationCode = favorite.ApplicationCode,
                RegisteredUser = Convert(favorite.RegisteredUser),
                IdSharingFavorite = favorite.IdSharingFavorite,
                FavoriteValues = favorite.JSon == null? null :  JsonSerializer.Deserialize<Dictionary<int, string?>>(favorite.JSon),
                CreatedAt = favorite.CreatedAt.Value,
                DeletedAt = favorite.DeletedAt
            };
        }
        
        /// <summary>
        /// A null list gives null. A null element gives a null entry at the same position, because
        /// the element overload maps null to null.
        /// </summary>
        public static List<FavoriteDTO>? Convert(List<Favorite>? favorites) 
        {
            return favorites == null ? null : favorites.Select(favorite => Convert(favorite)).ToList();
        }

        public static List<Favorite>? Convert(List<FavoriteDTO>? favoriteDTOs)
        {
            return favoriteDTOs == null ? null : favoriteDTOs.Select(favoriteDTO => Convert(favoriteDTO)).ToList();
        }

        /// <summary>
        /// Copies the same three fields each way. The sharing result is returned one per recipient
        /// email.
        /// </summary>
        public static SharingFavoriteResult? Convert(SharingFavoriteResultDTO? sharing)
        {
            return sharing == null ? null : new SharingFavoriteResult() 
            {
                IdFavorite = sharing.IdFavorite,
                Email = sharing.Email,
                IdSharing = sharing.IdSharing
            };
        }

        public static SharingFavoriteResultDTO? Convert(SharingFavoriteResult? sharing)
        {
            return sharing == null ? null : new SharingFavoriteResultDTO()
            {
                IdFavorite = sharing.IdFavorite,
                Email = sharing.Email,
                IdSharing = sharing.IdSharing
            };
        }

        public static List<SharingFavoriteResult>? Convert(List<SharingFavoriteResultDTO>? sharingDTOs)
        {
            return sharingDTOs == null ? null : sharingDTOs.Select(sharingDTO => Convert(sharingDTO)).ToList();
        }

        public static List<SharingFavoriteResultDTO>? Convert(List<SharingFavoriteResult>? sharings)
        {
            return sharings == null ? null : sharings.Select(sharing => Convert(sharing)).ToList();
        }

        /// <summary>
        /// The sharing request and its DTO differ only in type name. IdFavorite and Emails are
        /// assigned as they are.
        /// </summary>
        public static SharingFavorite? Convert(ShareFavoriteDTO? sharing)
        {
            return sharing == null ? null : new SharingFavorite()
            {
                IdFavorite = sharing.IdFavorite,
                Emails = sharing.Emails
            };
        }

        public static ShareFavoriteDTO? Convert(SharingFavorite? sharing)
        {
            return sharing == null ? null : new ShareFavoriteDTO()
            {
                IdFavorite = sharing.IdFavorite,
                Emails = sharing.Emails
            };
        }

        /// <summary>
        /// All seven contact fields are copied. No field is checked or reformatted.
        /// </summary>
        public static SharingUserInfoDto? Convert(SharingUserInfo? sharing)
        {
            return sharing == null ? null : new SharingUserInfoDto()
            {
                FirstName = sharing.FirstName,
                LastName = sharing.LastName,
                Email = sharing.Email,
                CompanyName = sharing.CompanyName,
                PhoneNumber = sharing.PhoneNumber,
                Country = sharing.Country,
                CountryISOCode = sharing.CountryISOCode
            };
        }

        public static SharingUserInfo? Convert(SharingUserInfoDto? sharing)
        {
            return sharing == null ? null : new SharingUserInfo()
            {
                FirstName = sharing.FirstName,
                LastName = sharing.LastName,
                Email = sharing.Email,
                CompanyName = sharing.CompanyName,
                PhoneNumber = sharing.PhoneNumber,
                Country = sharing.Country,
                CountryISOCode = sharing.CountryISOCode
            };
        }
    }
}
