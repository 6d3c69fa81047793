// Stand-in for Plugin.FacebookClient (CrossFacebookClient, FacebookResponse, FacebookActionStatus).
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public static class CrossFacebookClient
    {
        public static FacebookClientImplementation Current { get; } = new FacebookClientImplementation();
    }

    // The app signs in to Facebook in the browser; this native client has no session on the
    // device, so a request for user data ends Canceled and no token is active.
    public class FacebookClientImplementation
    {
        public string ActiveToken { get; private set; }

        public void Logout() => ActiveToken = null;

        public Task<FacebookResponse<string>> RequestUserDataAsync(string[] fields, string[] permissions) =>
            Task.FromResult(new FacebookResponse<string>(FacebookActionStatus.Canceled, null));
    }

    public enum FacebookActionStatus { Canceled, Completed }

    public class FacebookResponse<T>
    {
        public FacebookResponse(FacebookActionStatus status, T data)
        {
            Status = status;
            Data = data;
        }

        public FacebookActionStatus Status { get; }
        public T Data { get; }
    }
}
