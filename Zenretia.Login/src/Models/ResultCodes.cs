namespace Zenretia.Login
{
    /// <summary>Answer of the login, session login and licence requests.</summary>
    public enum ResultCode
    {
        InvalideData = -1,
        // 0 is left unnamed: an answer that carries no code is no success.
        Success = 1,
        InvalideLoginInfo,
        LoginLimitOver,
        /// <summary>Already logged in: the login goes on as a success.</summary>
        Invalid,
        AlreadySessionLogin,
        Expiration,
        NotSupportedVersion,
        Use,
        CreatePersonal,
    }

    /// <summary>Answer of the document and download requests.</summary>
    public enum Read
    {
        InvalideData = -1,
    }

    /// <summary>Server state of the session, polled while the program runs.</summary>
    public enum Health
    {
        InvalideData = -1,
        Error = 1,
        LicenseExpired,
        DuplicateLogin,
        ServiceStopped,
    }

    /// <summary>State of the add-on in use, polled while it runs.</summary>
    public enum HealthAddon
    {
        InvalideData = -1,
        Normal = 0,
    }

    public enum UseAddon
    {
        InvalideData = -1,
        Success = 1,
    }

    public enum ReleaseAddon
    {
        Success = 1,
    }

    /// <summary>Why a request to the server failed.</summary>
    public enum ServerError
    {
        Unknown,
        Timeout,
        HttpError,
        ServiceUnavailable,
        InvalidResponse,
    }
}

namespace Zenretia.Login.Services
{
    public enum Logout
    {
        Success = 1,
        AlreadyLogout,
    }
}

namespace Zenretia.Login.Models
{
    public enum UserType
    {
        Invalid = -1,
    }
}
