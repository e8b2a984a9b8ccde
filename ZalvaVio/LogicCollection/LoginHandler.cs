/*
 * Logs in by posting the email, as the username, and the password to the auth URL with no token.
 * On success it keeps the returned full name in ApplicationData.UserName. The result goes back to
 * the caller either way.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Models.Models;
using Models.Utils;

namespace LogicCollection
{
    public class LoginHandler
    {
        public static async Task<ObjectOperationResult<UserResponse>> Login(string email, string password)
        {
            var result = await RequestHandler.Send<UserResponse>(HttpMethod.Post, Constants.AUTH_URL,
                new { username = email, password = password }, null);

            if (result.IsSuccess)
            {
                ApplicationData.UserName = result.CurrentObject.FullName;
            }

            return result;
        }
    }
}
