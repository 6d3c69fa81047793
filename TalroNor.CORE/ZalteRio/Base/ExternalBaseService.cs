using System.Collections.Generic;

namespace ZalteRio.Base
{
    /// <summary>
    /// Calls to outside hosts by absolute URL, handled as BaseService does but without the
    /// session token.
    /// </summary>
    public class ExternalBaseService : BaseService
    {
        protected override Dictionary<string, string> GetHeaders(string url, string authToken = null) => base.GetHeaders(url);
    }
}
