/*
 * Wraps Xamarin.Essentials SecureStorage so that storage errors never reach callers: each method
 * catches any exception, writes its message to the console and carries on. Reads give an empty
 * string for a missing key or a failure. Writes with a null value are skipped. The two remove
 * methods run synchronously despite their names.
 */
using System;
using System.Threading.Tasks;
using TalroNor.CORE.Interfaces;
using Xamarin.Essentials;

namespace TalroNor.Services
{
    public class SecureStorageService : ISecureStorageService
    {
        public async Task<string> GetAsync(string key)
        {
            try
            {
                return await SecureStorage.GetAsync(key) ?? string.Empty;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
                return "";
            }
        }

        public async Task SetAsync(string key, string value)
        {
            try
            {
                // A null value is ignored, so the key keeps whatever it held before.
                if (value != null)
                {
                    await SecureStorage.SetAsync(key, value);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
            }
        }

        public void RemoveAsync(string key)
        {
            try
            {
                SecureStorage.Remove(key);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
            }
        }

        public void RemoveAllAsyc()
        {
            try
            {
                SecureStorage.RemoveAll();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
            }
        }
    }
}
