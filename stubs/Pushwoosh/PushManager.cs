// Stand-in for Pushwoosh.PushManager: the app code, hardware id and push token of this device.
using System;
using System.IO;
using System.Linq;

namespace Pushwoosh
{
    // The hardware id and push token are kept in <device>/pushwoosh (line 1 hardware id, line 2
    // push token, empty until Register); the app code is what the host wrote in
    // <device>/pushwoosh-appcode.
    public class PushManager
    {
        public static PushManager Instance { get; } = new PushManager();

        static string Device => Xamarin.Essentials.Platform.DeviceFolder;

        static string StateFile => Path.Combine(Device, "pushwoosh");

        public string AppCode
        {
            get
            {
                var file = Path.Combine(Device, "pushwoosh-appcode");
                return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            }
        }

        public string HardwareId
        {
            get
            {
                var state = Read();
                if (state[0] == "")
                    Write(state[0] = Guid.NewGuid().ToString("N"), state[1]);
                return state[0];
            }
        }

        public string PushToken
        {
            get
            {
                var token = Read()[1];
                return token == "" ? null : token;
            }
        }

        // A device keeps its push token once it has one; the first registration creates it.
        public void Register()
        {
            var hardwareId = HardwareId;
            if (PushToken == null)
                Write(hardwareId, Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"));
        }

        static string[] Read()
        {
            var lines = File.Exists(StateFile) ? File.ReadAllLines(StateFile) : new string[0];
            return new[] { lines.ElementAtOrDefault(0) ?? "", lines.ElementAtOrDefault(1) ?? "" };
        }

        static void Write(string hardwareId, string pushToken) =>
            File.WriteAllLines(StateFile, new[] { hardwareId, pushToken });
    }
}
