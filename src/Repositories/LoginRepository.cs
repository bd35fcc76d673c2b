/*
 * Passes a login item's user, hash and public IP through to the injected login service and returns
 * that service's task unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DralaLix.Droid.IService;

namespace DralaLix.Droid.Repositories
{
    public class LoginRepository
    {
        ILoginService loginService;

        public LoginRepository(ILoginService serviceLogin)
        {
            loginService = serviceLogin;

        }

        public Task<List<fromIBSLoginP2P>> GetLoginTasksAsync(fromIBSLoginP2P itemLogin)
        {

            return loginService.GetDataLogin(itemLogin.UserLogin, itemLogin.HashLogin, itemLogin.PublicIP);
            
        }
    }
}
