// Device stand-in for the Android head's ISignatureDependency: the SHA-1 of the app's signing
// certificate, as colon-separated hex. The host's app is not signed, so the app assembly's bytes
// stand for the certificate.
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using TalroNor.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(TalroNor.Host.Signature))]

namespace TalroNor.Host
{
    public class Signature : ISignatureDependency
    {
        public string GetSHA1()
            => string.Join(":", SHA1.HashData(File.ReadAllBytes(typeof(App).Assembly.Location)).Select(b => b.ToString("X2")));
    }
}
