using Resto.Front.Api;
using Resto.Front.Api.Data.Security;

namespace SubPlugin.Utils
{
    public static class OperationServiceExtensions
    {
        /// <summary>
        /// Credentials of the POS user whose PIN is SubPlugin.Pin; the host throws when no user has
        /// that PIN, which CheckPin relies on.
        /// </summary>
        public static ICredentials GetCredentials(this IOperationService operations)
        {
            return operations.AuthenticateByPin(SubPlugin.Pin);
        }
    }
}
