/*
 * Keeps the signed-in member's id, participant record and practice name, and raises
 * PropertyChanged through its own Set helper. LoadData reads the id from secure storage and then
 * fetches the participant with it. ClearData resets all three values.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using Xamarin.Essentials;
using ZalteRio.Commons;
using ZalteRio.Models.MyProfile;

namespace TalroNor.CORE.Services.Profile
{
    /// <summary>
    /// The profile calls of ProfileAPIService plus the signed-in member's state: the id saved at
    /// sign-in, the participant and the favourite practice name.
    /// </summary>
    public class MyProfileService : ProfileAPIService, IMyProfileService
    {
        private readonly IAppLoggerService _appLoggerService;
        private string _myHCPPracticeName;
        private string _paxId;
        private PaxDTO _pax;

        public event PropertyChangedEventHandler PropertyChanged;

        public MyProfileService(IAppLoggerService appLoggerService)
        {
            _appLoggerService = appLoggerService;
        }

        public string MyHCPPracticeName { get => _myHCPPracticeName; set => Set(ref _myHCPPracticeName, value); }
        public string PaxId { get => _paxId; set => Set(ref _paxId, value); }
        public PaxDTO Pax { get => _pax; set => Set(ref _pax, value); }

        public async Task LoadData()
        {
            try
            {
                PaxId = await SecureStorage.GetAsync(SecureStorageKeys.PaxId);
                // An empty or missing id leaves Pax null without a request. If GetParticipant
                // throws, PaxId is already set and Pax keeps its old value, because the catch only
                // logs.
                Pax = string.IsNullOrEmpty(PaxId) ? null : await GetParticipant(PaxId);
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Completes synchronously. Each setter still raises PropertyChanged.
        /// </summary>
        public Task ClearData()
        {
            PaxId = null;
            Pax = null;
            MyHCPPracticeName = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the URL from the current PaxId, so it needs LoadData to have run first.
        /// </summary>
        public string GetPictureUrl(int size) => Api.BASE_URL + Api.GeneralAuth.ProfilePicture(PaxId, size.ToString());

        /// <summary>
        /// Raises the event even when the value has not changed. CallerMemberName supplies the
        /// calling property's name.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
