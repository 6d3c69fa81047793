/*
 * Gallery tests. Two of them drive the Gallery tab through the host, handing over photos with the
 * "photo" command, and one calls the picture service and the device files directly. Photo writes a
 * single-colour PNG, width by 300 pixels, into a folder all tests share, and dates it by its
 * last-write time. Day formats a date as the screens show it. A participant's pictures live under
 * files and then their paxId in the device folder. TapTile picks a photo by setting the list's
 * selection on the UI thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using TalroNor.Host;
using TalroNor.Services;
using TalroNor.ViewModels.Gallery;
using Xamarin.Forms;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Gallery
{
    // The gallery through the host, and the picture rules it rests on. ann@example.com has treatments
    // 30 and 150 days ago (treatments.json).
    public class GalleryTests
    {
        private static readonly string Photos = Directory.CreateTempSubdirectory("talronor-photos-").FullName;

        /// <summary>A photo file of one colour, taken the given days ago.</summary>
        private static string Photo(string name, int width, SKColor colour, int daysAgo)
        {
            var path = Path.Combine(Photos, name + ".png");
            using (var bitmap = new SKBitmap(width, 300))
            {
                bitmap.Erase(colour);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100)) File.WriteAllBytes(path, data.ToArray());
            }
            // The write time stands for when the photo was taken, so the after-photo date checks
            // below depend on daysAgo.
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
            return path;
        }

        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("MM/dd/yyyy");

        /// <summary>The Gallery tab of a new participant with the e-mail given, and the folder of their pictures.</summary>
        private static (HostApp host, string files) OpenGallery(string email)
        {
            var p = Member(m => m.Email = email);
            var host = OpenAt(p, "/HamburguerMenu/TabNavigator?selectedTab=GalleryPage");
            return (host, Path.Combine(host.DeviceFolder, "files", p.PaxId.ToString()));
        }

        /// <summary>Taps the first photo tile of the n-th photo list (tiles show no text to select by).</summary>
        private static void TapTile(HostApp host, int list) => host.Ui.Invoke(() =>
        {
            // ElementAt(list) counts the SelectableItemsView lists on the top layer in element
            // order. Setting SelectedItem to the first item stands in for a tap, because tiles
            // carry no text to select by.
            var view = host.Screen.Elements(host.Screen.TopLayer()).OfType<SelectableItemsView>().ElementAt(list);
            view.SelectedItem = ((IEnumerable)view.ItemsSource).Cast<object>().First();
        });

        /// <summary>
        /// The before photo is 60 days old and the after photo is new, so the after photo follows
        /// the treatment from 30 days ago, and Save shows that treatment's dose. One tile is picked
        /// from each photo list before Next shows the merge. Save then writes the file as
        /// mergedphoto_ plus the date with its slashes turned to underscores. Delete is tapped
        /// twice: the first tap opens the confirmation popup and the second confirms, which returns
        /// to the gallery and removes the file.
        /// </summary>
        [Fact]
        public void Before_and_after_photos_make_a_merged_photo_that_is_kept_viewed_and_deleted()
        {
            var (host, files) = OpenGallery("ann@example.com");
            try
            {
                host.Run("photo " + Photo("before", 400, SKColors.Red, 60));
                Assert.Contains("== Page AddBeforePhotosContent", host.Run("tap Before photos"));
                host.Run("photo " + Photo("after", 300, SKColors.Blue, 0));
                Assert.Contains("== Page SelectTreatmentDate", host.Run("tap Add after photos"));
                host.Run("tap " + Day(30));
                host.Run("select " + Day(30));
                Assert.Contains("Fenvenor 50 Units", host.Run("tap Save"));
                TapTile(host, 0);
                TapTile(host, 1);
                Assert.Contains("== Page HereYourBeforeAfterMergedPhotosContent", host.Run("tap Next"));
                Assert.Contains("View your entire gallery", host.Run("tap Save"));
                var merged = Path.Combine(files, "merged_photos", $"mergedphoto_{Day(30).Replace('/', '_')}.jpg");
                Assert.True(File.Exists(merged));

                Assert.Contains("Item: " + Day(30), host.Run("tap View your entire gallery"));
                var details = host.Run("select " + Day(30));
                Assert.Contains("Image: " + merged, details);
                Assert.Contains("Harbor Aesthetics", details);
                Assert.Contains("== Popup GalleryDeletePhotoPrompt", host.Run("tap Delete"));
                Assert.Contains("== Page GalleryPage", host.Run("tap Delete"));
                Assert.False(File.Exists(merged));
            }
            finally { host.Stop(); }
        }

        /// <summary>
        /// The after photo is 45 days old. It predates the treatment from 30 days ago, so choosing
        /// that date gives the No Photos dialog. It comes after the treatment from 150 days ago, so
        /// Save accepts it and shows that treatment. A second member with no treatments on record
        /// is stopped at the first step by a popup, which OK closes.
        /// </summary>
        [Fact]
        public void An_after_photo_counts_only_for_an_earlier_treatment_and_needs_one_on_record()
        {
            var (host, _) = OpenGallery("ann@example.com");
            try
            {
                host.Run("photo " + Photo("before", 400, SKColors.Red, 60));
                host.Run("tap Before photos");
                host.Run("photo " + Photo("early", 300, SKColors.Green, 45));
                host.Run("tap Add after photos");
                host.Run("tap " + Day(30));
                Assert.Contains("== Dialog \"No Photos\"", host.Run("select " + Day(30)));
                host.Run("answer OK");
                host.Run("tap " + Day(30));
                host.Run("select " + Day(150));
                Assert.Contains("Fenvenor 20 Units", host.Run("tap Save"));
            }
            finally { host.Stop(); }

            (host, _) = OpenGallery("new@example.com");
            try
            {
                Assert.Contains("== Popup GalleryCantAddPhoto", host.Run("tap After photos"));
                Assert.DoesNotContain("== Popup", host.Run("tap OK"));
            }
            finally { host.Stop(); }
        }

        /// <summary>
        /// PictureService is built without its three dependencies and called directly, with a host
        /// open around it. The before photo is 400 by 300 and the after photo 300 by 300. The merge
        /// is 600 by 300, each photo taking a half 300 pixels wide, so it is red at x 150 and blue
        /// at x 450. The treatment date is read back from the file name, and deleting the picture
        /// leaves participant 77's merged folder empty.
        /// </summary>
        [Fact]
        public async Task The_merged_photo_is_both_photos_side_by_side_at_the_smaller_size_named_by_its_treatment_date()
        {
            var host = Phone.Open();
            try
            {
                var pictures = new PictureService(null, null, null);
                await pictures.MergePictures(Photo("before", 400, SKColors.Red, 60), Photo("after", 300, SKColors.Blue, 0), "05/03/2024", "77");
                var merged = new DeviceFiles().LoadAllPictures("77", "merged_photos").Single();
                Assert.Equal("05/03/2024", ViewAllYourEnteryGalleryViewModel.TreatmentDateOf(merged));
                using (var bitmap = SKBitmap.Decode(merged))
                {
                    Assert.Equal((600, 300), (bitmap.Width, bitmap.Height));
                    Assert.Equal(SKColors.Red, bitmap.GetPixel(150, 150));
                    Assert.Equal(SKColors.Blue, bitmap.GetPixel(450, 150));
                }
                pictures.DeletePicture(merged, "77");
                Assert.Empty(new DeviceFiles().LoadAllPictures("77", "merged_photos"));
            }
            finally { host.Stop(); }
        }
    }
}
