/*
 * Shared service helpers: JSON deserialization through Newtonsoft, and mapping an HTTP status code
 * to a message for the user.
 */
using Newtonsoft.Json;
using System.Net;

namespace BranoTor.Services.Constants
{
    public static class ServiceConstants
    {
        public static T GetContent<T>(string contentString)
        {
            return JsonConvert.DeserializeObject<T>(contentString);
        }

        /// <summary>
        /// Only 400, 401 and 500 get their own messages. Any other status, success codes included,
        /// falls through to the generic unexpected-error text; for example 404 gives "An unexpected
        /// error occured".
        /// </summary>
        public static string HandleErrorCode(HttpStatusCode statusCode)
        {
            if (statusCode == HttpStatusCode.BadRequest)
            {
                return "There is an issue with the input data. Please check your input and try again";
            }
            else if (statusCode == HttpStatusCode.Unauthorized)
            {
                return "Login credentials are invalid";
            }
            else if (statusCode == HttpStatusCode.InternalServerError)
            {
                return "There was an error with the server. Please try again later";
            }
            return "An unexpected error occured. Please try again";
        }
    }
}
