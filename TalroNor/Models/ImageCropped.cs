/*
 * Pairs a cropped image's file path with the original picture's date text.
 */
namespace TalroNor.Models
{
    public class ImageCropped
    {
        public string ImagePath { get; set; }
        public string OriginalPictureDate { get; set; }
    }
}
