/*
 * Base web service that installs this system's AuthManager into the inherited authManager field
 * when constructed.
 */
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Auth;
using Wellarix.Standard.WebService;

namespace Wellarix.BrilaTra.WebService
{
    public class ConMasWebService : BaseWebService
    {
        public ConMasWebService()
        {
            authManager = new AuthManager();
        }
    }
}
