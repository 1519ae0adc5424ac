/*
 * Declares how a user record is fetched, either by name and password or by name alone, and how
 * that user's roles come back as a string-to-string dictionary.
 */
using System.Collections.Generic;

namespace ConMasManager.Models
{
    public interface IAuthenticationRepository
    {
        mst_user GetUser(string userName, string password);

        mst_user GetUser(string userName);

        Dictionary<string,string> GetRoleMst(string userId);
    }
}
