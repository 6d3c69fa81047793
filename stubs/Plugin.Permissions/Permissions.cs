// Stand-in for Plugin.Permissions (CrossPermissions, Permission, PermissionStatus): grants kept in <device>/permissions.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    // <device>/permissions holds one granted permission a line.
    public class PermissionsImplementation
    {
        static string StateFile => Path.Combine(Xamarin.Essentials.Platform.DeviceFolder, "permissions");

        static HashSet<string> Granted() =>
            new HashSet<string>(File.Exists(StateFile) ? File.ReadAllLines(StateFile) : new string[0]);

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(Granted().Contains(permission.ToString()) ? PermissionStatus.Granted : PermissionStatus.Unknown);

        // The device user allows what the app asks for; the grant is remembered.
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            lock (this)
                File.WriteAllLines(StateFile, Granted().Union(permissions.Select(p => p.ToString())));
            return Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Storage, Camera, Photos }

    // Unknown: not asked yet.
    public enum PermissionStatus { Unknown, Granted }
}
