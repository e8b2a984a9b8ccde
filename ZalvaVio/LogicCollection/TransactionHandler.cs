/*
 * Wraps the two ticket calls. One fetches a purchase by the scanned code appended to the base URL;
 * the other posts an admitted quantity, as a string, to the history URL for a purchase id. Both
 * pass the caller's token to RequestHandler.Send and return its task without awaiting it.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Models.Models;
using Models.Utils;

namespace LogicCollection
{
    public class TransactionHandler
    {
        public static Task<ObjectOperationResult<TransactionResponse>> GetTicket(string code, string token)
        {
            return RequestHandler.Send<TransactionResponse>(HttpMethod.Get, Constants.BASE_URL + code, null, token);
        }

        public static Task<ObjectOperationResult<TransactionResponse>> SendTicket(string uniqid, string quantity, string token)
        {
            return RequestHandler.Send<TransactionResponse>(HttpMethod.Post, Constants.HISTORY_URL + uniqid,
                new { quantity = quantity }, token);
        }
    }
}
