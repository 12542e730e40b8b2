/*
 * Lists the outcomes a logon attempt can return. The values run from UserAllowed = 0 to
 * ResetPasswordState = 10, and each alias reuses one of those numbers.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication
{
    public enum LogonStatus
    {
        UserAllowed,
        RegistrationNotFinished,
        BadCredentials,
        BlockedByCredentialsFault,
        BannedUser,
        BlockedUser,
        DisabledUser,
        RequestTwoFactorConfirmation,
        UserNotAllowedOnApp,
        BadHandshakeCode,
        ResetPasswordState,

        // Names the callers use for the values above
        NeedToken = RegistrationNotFinished,
        /// <summary>
        /// Because aliases share values, NeedGoogleAuthenticatorChallenge ==
        /// RequestTwoFactorConfirmation. Two names with the same value cannot both be case labels
        /// in one switch.
        /// </summary>
        NeedGoogleAuthenticatorChallenge = RequestTwoFactorConfirmation,
        NotAccepted = BadCredentials,
        Lock = BlockedByCredentialsFault,
        LockByAdmin = BannedUser,
        LockBySystem = BlockedUser,
        LockByUser = DisabledUser
    }
}
