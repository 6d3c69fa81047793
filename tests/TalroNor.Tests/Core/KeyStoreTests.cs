/*
 * Tests of the app's SQLite key store through its static Insert, SelectFrom and DeleteFrom
 * helpers. The constructor gives each test a fresh temporary device folder, with a Documents
 * folder inside, as both TALRONOR_DEVICE and HOME. Dispose restores both variables. The helpers
 * write wherever Utils.DatabasePath points.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TalroNor.SQLite;
using TalroNor.SQLite.Repositories;
using TalroNorSQLite;
using Xamarin.Essentials;
using Xunit;

namespace TalroNor.Tests.Core
{
    // The SQLite key store (TalroNorSQLite.Insert/SelectFrom/DeleteFrom) on the device's database.
    public sealed class KeyStoreTests : IDisposable
    {
        private readonly string _home = Environment.GetEnvironmentVariable("HOME");
        private readonly string _device = Environment.GetEnvironmentVariable("TALRONOR_DEVICE");

        public KeyStoreTests()
        {
            // As the host does: the device folder is HOME, so the database lands in its Documents
            // folder (unless an earlier test fixed the path already).
            var device = Directory.CreateTempSubdirectory("talronor-core-").FullName;
            Directory.CreateDirectory(Path.Combine(device, "Documents"));
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", device);
            Environment.SetEnvironmentVariable("HOME", device);
            // Whatever path DatabasePath holds, its folder is created so that opening the database
            // does not fail on a missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Utils.DatabasePath)));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _home);
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", _device);
        }

        /// <summary>
        /// A second save of the same key replaces the first value, and a deleted key reads back as
        /// the empty string, not null.
        /// </summary>
        [Fact]
        public async Task A_key_is_saved_replaced_read_and_deleted()
        {
            await Insert.SaveKey("CoreTestKey", "one");
            await Insert.SaveKey("CoreTestKey", "two");
            Assert.Equal("two", await SelectFrom.GetKey("CoreTestKey"));

            await DeleteFrom.DeleteKey("CoreTestKey");
            Assert.Equal("", await SelectFrom.GetKey("CoreTestKey"));
        }

        /// <summary>
        /// HCP keys are stored under the key plus the participant id, so the raw row for key +
        /// PaxId holds the value and the bare key's row has none. A paxId is stored first when none
        /// is set, because the suffix needs one.
        /// </summary>
        [Fact]
        public async Task HCP_keys_are_stored_per_participant()
        {
            if (Utils.PaxId == null)
                await SecureStorage.SetAsync("paxId", "2510724");
            var key = DatabaseKeys.HCP.PracticeName;

            await Insert.SaveKey(key, "Lakeside Clinic");
            Assert.Equal("Lakeside Clinic", await SelectFrom.GetKey(key));
            using (var rows = new StoredValuesRepository(null, Utils.DatabasePath))
            {
                Assert.Equal("Lakeside Clinic", (await rows.Get(key + Utils.PaxId)).Value);
                Assert.Null((await rows.Get(key)).Value);
            }

            await DeleteFrom.DeleteKey(key);
            Assert.Equal("", await SelectFrom.GetKey(key));
        }
    }
}
