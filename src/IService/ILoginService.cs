/*
 * Declares one asynchronous login call that takes user, hash and public IP and returns a list of
 * fromIBSLoginP2P results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DralaLix.Droid.IService
{
    public interface ILoginService
    {
        Task<List<fromIBSLoginP2P>> GetDataLogin(string user_login, string hash_login, string public_ip);
    }
}
