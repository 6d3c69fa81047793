/*
 * Bindable gallery item for an image or video, with its paths and date. Only SelectedImage and
 * BackgroundSelected notify bindings when they change.
 */
using Prism.Mvvm;
using System;

namespace TalroNor.Models
{
    public class MediaFile : BindableBase
    {
        private bool _selectedImage;
        private string _backgroundSelected;
        public string ImageUrl { get; set; }
        public string ImageDate { get; set; }
        public string PreviewPath { get; set; }
        public string Path { get; set; }
        public bool SelectedImage
        {
            get { return _selectedImage; }
            // SetProperty stores and notifies only when the new value differs from the current
            // one.
            set { SetProperty(ref _selectedImage, value); }
        }

        public string BackgroundSelected
        {
            get { return _backgroundSelected; }
            set { SetProperty(ref _backgroundSelected, value); }
        }
        public MediaFileType Type { get; set; }
        public string MyTreatmentActivity { get; set; }
        public bool ImageSelectionDotIsVisible { get; set; } = false;

    }

    public enum MediaFileType
    {
        Image,
        Video
    }
}
