/*
 * Lists email client URL schemes and reports which of them the device can open. Each client is a
 * public static KeyValuePair of display name and scheme. GetSupportedClients finds these fields by
 * reflection, asks Xamarin.Essentials Launcher.CanOpenAsync about each scheme, and returns the
 * openable ones keyed by display name, so adding a client only needs a new field of that type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalroNor.CORE.Commons
{
    /// <summary>
    /// This static class is meant to store all the relevant url schemes for multiple email clients
    /// This constants are meant to be used anytime and anywhere that the email client needs to be opened
    /// </summary>
    public static class UrlSchemes
    {
        /// <summary>
        /// These consts are strings, not KeyValuePairs, so GetSupportedClients skips them.
        /// </summary>
        public const string http   = @"http:";
        public const string https  = @"https:";
        public const string mailto = @"mailto:";
        public const string tel    = @"tel:";

        public static async Task<Dictionary<string, string>> GetSupportedClients()
        {
            var supportedClients = new Dictionary<string, string>();
            try
            {
                var fields = typeof(UrlSchemes).GetFields();

                foreach (var fieldInfo in fields)
                {
                    // Every field here is static, so the object passed to GetValue is ignored.
                    var value = fieldInfo.GetValue(fields);
                    if (value != null && value is KeyValuePair<string, string>)
                    {
                        var scheme = (KeyValuePair<string, string>)value;

                        // Example: the Gmail field adds Gmail mapped to googlegmail: only if
                        // CanOpenAsync returns true for that scheme.
                        if (await Launcher.CanOpenAsync(scheme.Value))
                        {
                            // Two fields with the same display name would make Add throw, and the
                            // catch then returns only the clients found so far.
                            supportedClients.Add(scheme.Key, scheme.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return supportedClients;
        }

        public static KeyValuePair<string, string> Airmail = new KeyValuePair<string, string>("Airmail", $"airmail:");
        public static KeyValuePair<string, string> DefaultApp = new KeyValuePair<string, string>("Default", $"mailto:");
        public static KeyValuePair<string, string> Dispatch = new KeyValuePair<string, string>("Dispatch", $"x-dispatch:");
        public static KeyValuePair<string, string> FastMail = new KeyValuePair<string, string>("FastMail", $"fastmail:");
        public static KeyValuePair<string, string> Gmail = new KeyValuePair<string, string>("Gmail", $"googlegmail:");
        public static KeyValuePair<string, string> Mail = new KeyValuePair<string, string>("Mail", $"message:");
        public static KeyValuePair<string, string> Outlook = new KeyValuePair<string, string>("Microsoft Outlook", $"ms-outlook:");
        public static KeyValuePair<string, string> Spark = new KeyValuePair<string, string>("Spark Mail", $"readdle-spark:");
        public static KeyValuePair<string, string> YahooMail = new KeyValuePair<string, string>("Yahoo Mail", $"ymail:");
    }
}
