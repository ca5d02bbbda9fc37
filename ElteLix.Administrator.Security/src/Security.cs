namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Gives the permission classes the principal of the current thread.
    /// </summary>
    public static class Security
    {
        public static Principal Principal
        {
            get { return AuthorizationOperations.CurrentPrincipal as Principal; }
        }
    }
}
