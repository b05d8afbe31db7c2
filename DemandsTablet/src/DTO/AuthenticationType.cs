namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Тип аутентификации сервера, as the butler's getAuthenticationType reports it by scheme name:
    /// Bearer is a login with user name and password (<c>Login</c>), Negotiate is domain sign-in
    /// (<c>LoginViaNegotiate</c>).
    /// </summary>
    public enum AuthenticationType
    {
        Bearer,
        Negotiate
    }
}
