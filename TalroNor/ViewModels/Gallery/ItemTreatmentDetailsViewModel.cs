/*
 * Shows one merged photo and its treatment, both taken from the navigation parameters, and offers
 * download, delete and return commands. Download copies the file into the device's pictures folder
 * and sets IsImageDownloaded, which swaps the visible buttons. Delete either removes the photo at
 * once or first shows a popup prompt, depending on a stored preference. After a delete, the page
 * returns to the gallery tab by an absolute path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Views.Popups;
using Xamarin.Essentials;

namespace TalroNor.ViewModels.Gallery
{
    /// <summary>
    /// One kept merged photo (ItemTreatmentDetails) with its treatment: download it to the
    /// device's pictures, or delete it (after the prompt, unless it was told not to ask again).
    /// </summary>
    public class ItemTreatmentDetailsViewModel : TreatmentResultsViewModel
    {
        private readonly IPictureService _pictureService;
        private readonly IAppLoggerService _appLoggerService;
        private string _myMergedPhoto;
        private bool _isImageDownloaded;

        public string TitlePage => TextResources.Gallery;
        public string MyMergedPhoto
        {
            get => _myMergedPhoto;
            set => SetProperty(ref _myMergedPhoto, value);
        }
        /// <summary>Once downloaded, the page offers Done instead of Download, back and Delete.</summary>
        public bool IsImageDownloaded
        {
            get => _isImageDownloaded;
            // The two derived flags have no fields of their own, so their changes are raised here.
            // Both are the inverse of IsImageDownloaded.
            set { SetProperty(ref _isImageDownloaded, value); RaisePropertyChanged(nameof(IsClickedDownloadbutton)); RaisePropertyChanged(nameof(ShowDeleteButton)); }
        }
        public bool IsClickedDownloadbutton => !IsImageDownloaded;
        public bool ShowDeleteButton => !IsImageDownloaded;

        public DelegateCommand GoToFirstPageCommand { get; }
        public DelegateCommand DownloadPhotoCommand { get; }
        public DelegateCommand DoneCommand { get; }
        public DelegateCommand DeletePhotoCommand { get; }

        public ItemTreatmentDetailsViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IGalleryService galleryService,
            IPictureService pictureService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator, galleryService)
        {
            _pictureService = pictureService;
            _appLoggerService = appLoggerService;
            GoToFirstPageCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            DownloadPhotoCommand = new DelegateCommand(DownloadPhoto);
            DoneCommand = new DelegateCommand(async () => await RunSafe(GoToGallery())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            DeletePhotoCommand = new DelegateCommand(async () => await RunSafe(DeletePhoto())).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // When a closing modal passes modalClosing = true, the current photo is kept and
            // nothing is reloaded. Otherwise the photo path and treatment date are read before
            // LoadTreatment runs.
            if (parameters.TryGetValue("modalClosing", out bool closing) && closing) return;
            MyMergedPhoto = parameters.GetValue<string>("MyMergedPhoto");
            MyTreatmentDate = parameters.GetValue<string>("MyTreatmentDate");
            await RunSafe(LoadTreatment());
        }

        private void DownloadPhoto()
        {
            try
            {
                // CreateDirectory returns the existing folder or creates it. Copy overwrites a
                // file of the same name, so downloading the same photo twice leaves one copy.
                var pictures = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.Create));
                File.Copy(MyMergedPhoto, Path.Combine(pictures.FullName, Path.GetFileName(MyMergedPhoto)), true);
                _appLoggerService.AddEvent(CustomEvents.DownloadBAPhoto);
                IsImageDownloaded = true;
            }
            catch (Exception ex)
            {
                // If the copy fails, IsImageDownloaded stays false and the Download button
                // remains.
                PrintExceptions(ex);
            }
        }

        private async Task DeletePhoto()
        {
            // The preference defaults to true, so the prompt keeps showing until the member
            // accepts it with do-not-ask-again checked.
            if (!Preferences.Get(GalleryKeys.ShouldShowDeletionPrompt, true))
            {
                await RemovePhoto();
                return;
            }
            var prompt = new GalleryDeletePhotoPrompt();
            prompt.OnAccept += async (s, e) =>
            {
                // Only accepting is handled. The stored value is the inverse of DoNotAskAgain, and
                // the popup is closed before the photo is removed and the gallery opened.
                Preferences.Set(GalleryKeys.ShouldShowDeletionPrompt, !e.DoNotAskAgain);
                await PopupNavigation.Instance.PopAsync();
                await RunSafe(RemovePhoto());
            };
            await PopupNavigation.Instance.PushAsync(prompt);
        }

        private async Task RemovePhoto()
        {
            // The file is deleted first. The gallery opened next reloads its photos each time it
            // appears.
            _pictureService.DeletePicture(MyMergedPhoto, await GetPaxId());
            _appLoggerService.AddEvent(CustomEvents.DeleteBAPhoto);
            await GoToGallery();
        }

        private Task GoToGallery() => NavToPath("/HamburguerMenu/TabNavigator?selectedTab=GalleryPage");
    }
}
