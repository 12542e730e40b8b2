/*
 * Turns transport objects received from the service into domain objects. Each Convert overload
 * returns null for null input and otherwise builds a new domain object field by field. Nested
 * objects, such as a role's application and user or a user's parameters, roles, apps, unit system
 * and language, are converted by calling the matching overloads, so one call rebuilds the whole
 * graph it reaches. The generic Convert lets callers that only know the types as type parameters
 * reach those overloads by testing the runtime type of the input.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.UserFeedback;
using ApplicationStoreReport = QUAVOVIK.MAUI.Ecosystem.Common.Domain.App.ApplicationStoreReport;
using ApplicationStoreReportDTO = QUAVOVIK.MAUI.Ecosystem.Common.DTO.App.ApplicationStoreReportDTO;
using System.Collections.Generic;
using System.Linq;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.UserFeedback;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    /// <summary>
    /// Holds no state; every overload allocates new objects and keeps nothing between calls.
    /// </summary>
    internal static class DataConverterFromDTO
    {
        /// <summary>
        /// Dispatches on the runtime type of the input, not on TDtoObject, and casts the chosen
        /// overload's result to TDomainObject with as. If the caller names a TDomainObject that is
        /// not the type that overload returns, the result is null despite the null-forgiving
        /// operator. For example, Convert&lt;ApplicationDTO, Language&gt;(dto) reaches the
        /// ApplicationDTO case and returns null.
        /// </summary>
        public static TDomainObject? Convert<TDtoObject, TDomainObject>(TDtoObject? dataToConvert)
        where TDtoObject : class
        where TDomainObject : class
        {
            // Cases are tested top to bottom, so the first pattern the input matches decides which
            // overload runs.
            switch (dataToConvert)
            {
                // A null input yields null before any type test is made.
                case null:
                    return default;
                case ApplicationDTO applicationToConvert:
                    return (Convert(applicationToConvert) as TDomainObject)!;
                case RegisteredAppDTO registeredAppToConvert:
                    return (Convert(registeredAppToConvert) as TDomainObject)!;
                case LanguageDTO languageToConvert:
                    return (Convert(languageToConvert) as TDomainObject)!;
                case ParameterDTO parameterToConvert:
                    return (Convert(parameterToConvert) as TDomainObject)!;
                case RoleDTO roleToConvert:
                    return (Convert(roleToConvert) as TDomainObject)!;
                case LogonResultDTO logonResultToConvert:
                    return (Convert(logonResultToConvert) as TDomainObject)!;
                case UnitSystemDTO unitToConvert:
                    return (Convert(unitToConvert) as TDomainObject)!;
                case UserDTO userToConvert:
                    return (Convert(userToConvert) as TDomainObject)!;
                case UpdateUserPasswordDTO updateUserPasswordsToConvert:
                    return (Convert(updateUserPasswordsToConvert) as TDomainObject)!;
                case UserFeedbackDTO userFeedbackDtoToConvert:
                    return (Convert(userFeedbackDtoToConvert) as TDomainObject)!;
                case ApplicationStoreReportDTO applicationStoreReportDtoToConvert:
                    return (Convert(applicationStoreReportDtoToConvert) as TDomainObject)!;
                // Matches only a List<ParameterDTO> or a subclass of it; arrays, other collection
                // types and lists of other DTOs fall through to default.
                case List<ParameterDTO> parametersToConvert:
                    return (Convert(parametersToConvert) as TDomainObject)!;
                // Types with no case here return null rather than throwing, including CountryDTO,
                // which has its own overload below.
                default:
                    return default;
            }
        }

        public static QuavovikApplication? Convert(ApplicationDTO? application)
        {
            if (application == null)
            {
                return null;
            }
            return new QuavovikApplication
            {
                Id = application.Id,
                Name = application.Name,
                Code = application.Code,
                MaxLogonFailure = application.MaxLogonFailure,
                TwoFactorDelay = application.TwoFactorDelay
            };
        }

        /// <summary>
        /// The nested application goes through the ApplicationDTO overload, so a missing
        /// application stays null instead of failing.
        /// </summary>
        public static RegisteredApp? Convert(RegisteredAppDTO? registeredApp)
        {
            if (registeredApp == null)
            {
                return null;
            }
            return new RegisteredApp
            {
                Id = registeredApp.Id,
                Application = Convert(registeredApp.Application)
            };
        }

        public static Language? Convert(LanguageDTO? language)
        {
            if (language == null)
            {
                return null;
            }

            return new Language
            {
                Id = language.Id,
                Name = language.Name,
                Code = language.Code,
            };
        }

        public static Parameter? Convert(ParameterDTO? parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            return new Parameter
            {
                Id = parameter.Id,
                Name = parameter.Name,
                Value = parameter.Value,
                DataType = parameter.DataType
            };
        }

        /// <summary>
        /// Maps element by element, keeping count and order. A null list returns null, and a null
        /// element becomes a null entry because the single-parameter overload returns null for it.
        /// </summary>
        public static List<Parameter>? Convert(List<ParameterDTO>? parameters)
        {
            return parameters?.Select(Convert).ToList();
        }

        /// <summary>
        /// The role's application and its user are both rebuilt through their overloads, so
        /// converting a role also converts the full user it points to, with that user's own roles
        /// and apps.
        /// </summary>
        public static Role? Convert(RoleDTO? role)
        {
            if (role == null)
            {
                return null;
            }
            return new Role
            {
                Id = role.Id,
                Name = role.Name,
                Code = role.Code,
                Application = Convert(role.Application),
                User = Convert(role.User),
            };
        }

        /// <summary>
        /// Token, code and date fields are copied as they are; no check is made on Status or
        /// ValidityDate here.
        /// </summary>
        public static LogonResult? Convert(LogonResultDTO? logonResult)
        {
            if (logonResult == null)
            {
                return null;
            }
            return new LogonResult
            {
                Status = logonResult.Status,
                FailedCount = logonResult.FailedCount,
                MaxLogonAllowed = logonResult.MaxLogonAllowed,
                RefreshToken = logonResult.RefreshToken,
                SecurityCode = logonResult.SecurityCode,
                ValidityDate = logonResult.ValidityDate,
                WebToken = logonResult.WebToken
            };
        }

        public static UnitSystem? Convert(UnitSystemDTO? unit)
        {
            if (unit == null)
            {
                return null;
            }
            return new UnitSystem
            {
                Id = unit.Id,
                Name = unit.Name,
            };
        }

        public static Country? Convert(CountryDTO? country)
        {
            if (country == null)
            {
                return null;
            }
            return new Country
            {
                EnglishName = country.EnglishName,
                IsoCode = country.IsoCode
            };
        }

        /// <summary>
        /// Builds the user and, through the other overloads, every nested object it holds.
        /// Collections that are null stay null, while each element of a present collection is
        /// converted, so a list of two roles gives a list of two Role objects. HandShaked on the
        /// transport side maps to Trusted on the domain side. SupportZoneInfo goes through
        /// SupportZoneConverter rather than through this class.
        /// </summary>
        public static Domain.User.User? Convert(UserDTO? user)
        {
            if (user == null)
            {
                return null;
            }

            return new Domain.User.User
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
                Trusted = user.HandShaked,
                Roles = user.Roles?.Select(Convert).ToList(),
                Apps = user.Apps?.Select(Convert).ToList(),
                UnitSystem = Convert(user.UnitSystem),
                Language = Convert(user.Language),
                SupportZoneInfo = SupportZoneConverter.Convert(user.SupportZoneInfo)
            };
        }

        public static UpdateUserPassword? Convert(UpdateUserPasswordDTO? updateUserPassword)
        {
            if (updateUserPassword == null)
            {
                return null;
            }

            return new UpdateUserPassword
            {
                OldPassword = updateUserPassword.OldPassword,
                NewPassword = updateUserPassword.NewPassword
            };
        }
        
        public static UserFeedback? Convert(UserFeedbackDTO? userFeedbackDTO)
        {
            if (userFeedbackDTO == null)
            {
                return null;
            }
            
            return new UserFeedback
            {
                FormUrl = userFeedbackDTO.FormUrl,
                IsEnable = userFeedbackDTO.IsEnable
            };
        }
        
        public static ApplicationStoreReport? Convert(ApplicationStoreReportDTO? applicationStoreReportDTO)
        {
            if (applicationStoreReportDTO == null)
            {
                return null;
            }

            return new ApplicationStoreReport
            {
                UrlStore = applicationStoreReportDTO.UrlStore,
                VersionNumber = applicationStoreReportDTO.VersionNumber
            };
        }
    }
}
