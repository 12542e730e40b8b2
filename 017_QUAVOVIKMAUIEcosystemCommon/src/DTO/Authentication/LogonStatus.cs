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
        ResetPasswordState
    }
}
