/*
 * Turns domain objects into the transport objects sent to the service, mirroring the reverse
 * converter field for field. Each overload returns null for null input and otherwise builds a new
 * transport object. Nested values are handed to the matching overloads, so converting a user also
 * converts its parameters, roles, apps, unit system and language, and converting a role converts
 * its application and user. There is no runtime dispatcher here, so the overload is chosen at
 * compile time from the static type of the argument.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using System.Linq;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    internal static class DataConverterToDTO
    {
        public static ApplicationDTO? Convert(QuavovikApplication? application)
        {
            if (application == null)
            {
                return null;
            }
            return new ApplicationDTO
            {
                Id = application.Id,
                Name = application.Name,
                Code = application.Code,
                MaxLogonFailure = application.MaxLogonFailure,
                TwoFactorDelay = application.TwoFactorDelay
            };
        }

        /// <summary>
        /// The application goes through the QuavovikApplication overload, so a registered app with
        /// no application gives a DTO whose Application is null.
        /// </summary>
        public static RegisteredAppDTO? Convert(RegisteredApp? registeredApp)
        {
            if (registeredApp == null)
            {
                return null;
            }
            return new RegisteredAppDTO
            {
                Id = registeredApp.Id,
                Application = Convert(registeredApp.Application)
            };
        }

        public static LanguageDTO? Convert(Language? language)
        {
            if (language == null)
            {
                return null;
            }

            return new LanguageDTO
            {
                Id = language.Id,
                Name = language.Name,
                Code = language.Code,
            };
        }

        public static ParameterDTO? Convert(Parameter? parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            return new ParameterDTO
            {
                Id = parameter.Id,
                Name = parameter.Name,
                Value = parameter.Value,
                DataType = parameter.DataType
            };
        }

        /// <summary>
        /// Converting a role also converts its user in full, including that user's own roles,
        /// parameters and apps.
        /// </summary>
        public static RoleDTO? Convert(Role? role)
        {
            if (role == null)
            {
                return null;
            }

            return new RoleDTO
            {
                Id = role.Id,
                Name = role.Name,
                Code = role.Code,
                Application = Convert(role.Application),
                User = Convert(role.User),
            };
        }

        /// <summary>
        /// Copies the same seven fields that the reverse LogonResult mapping reads.
        /// </summary>
        public static LogonResultDTO? Convert(LogonResult? logonResult)
        {
            if (logonResult == null)
            {
                return null;
            }

            return new LogonResultDTO
            {
                Status = logonResult.Status,
                FailedCount = logonResult.FailedCount,
                MaxLogonAllowed = logonResult.MaxLogonAllowed,
                RefreshToken = logonResult.RefreshToken,
                SecurityCode = logonResult.SecurityCode,
                ValidityDate = logonResult.ValidityDate,
                WebToken = logonResult.WebToken,
            };
        }

        public static UnitSystemDTO? Convert(UnitSystem? unit)
        {
            if (unit == null)
            {
                return null;
            }

            return new UnitSystemDTO
            {
                Id = unit.Id,
                Name = unit.Name,
            };
        }

        public static CountryDTO? Convert(Country? country)
        {
            if (country == null)
            {
                return null;
            }

            return new CountryDTO
            {
                EnglishName = country.EnglishName,
                IsoCode = country.IsoCode
            };
        }

        /// <summary>
        /// Trusted maps back to HandShaked, the inverse of the mapping in the reverse converter.
        /// Null collections stay null, and a present list keeps its length and order. Any null
        /// element in it becomes a null entry because each element overload returns null for null.
        /// SupportZoneInfo goes through SupportZoneConverter.
        /// </summary>
        public static UserDTO? Convert(Domain.User.User? user)
        {
            if (user == null)
            {
                return null;
            }
            return new UserDTO
            {
                Id = user.Id,
                Lastname = user.Lastname,
                Firstname = user.Firstname,
                Email = user.Email,
                NewEmail = user.NewEmail,
                Password = user.Password,
                Company = user.Company,
                Phone = user.Phone,
                Country = user.Country,
                CountryIsoCode = user.CountryIsoCode,
                Parameters = user.Parameters?.Select(Convert).ToList(),
                HandShaked = user.Trusted,
                Roles = user.Roles?.Select(Convert).ToList(),
                Apps = user.Apps?.Select(Convert).ToList(),
                UnitSystem = Convert(user.UnitSystem),
                Language = Convert(user.Language),
                SupportZoneInfo = SupportZoneConverter.Convert(user.SupportZoneInfo)
            };
        }

        /// <summary>
        /// Both passwords are copied as given; no comparison or check happens here.
        /// </summary>
        public static UpdateUserPasswordDTO? Convert(UpdateUserPassword? updateUserPassword)
        {
            if (updateUserPassword == null)
            {
                return null;
            }

            return new UpdateUserPasswordDTO
            {
                OldPassword = updateUserPassword.OldPassword,
                NewPassword = updateUserPassword.NewPassword
            };
        }
    }
}
