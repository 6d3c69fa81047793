/*
 * Declares checking a permission status and requesting it, with the result delivered to a
 * callback.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalroNor.Interfaces
{
    public interface IAppTrackingTransparencyService
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task RequestAsync(Action<PermissionStatus> completionAction);
    }
}
