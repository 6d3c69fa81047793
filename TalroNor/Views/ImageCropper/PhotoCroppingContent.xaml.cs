/*
 * Shows a photo in a cropping canvas and hands the cropped result to the view model. OnAppearing
 * decodes the photo at the view model's MyCurrentPhoto path and places a new
 * PhotoCropperCanvasView, wrapped in a Grid, inside canvasViewHost. OnNextButtonClicked encodes
 * the cropper's current crop into a stream for the view model and runs SavedCropCommand. If the
 * photo file still exists, it then rebuilds the cropper the same way. The croppedBitmap field is
 * shared with the paint handler, which draws it.
 */
using System;
using System.IO;
using System.Linq;

using TalroNor.Services;
using TalroNor.ViewModels;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using TouchTracking;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalroNor.Views.ImageCropper
{
	public partial class PhotoCroppingContent : ContentPage
	{
		//UI
		private PhotoCropperCanvasView photoCropper;
		/// <summary>
		/// Stays null until the Next handler has run once, and the paint handler reads it.
		/// </summary>
		private SKBitmap croppedBitmap;

		private double _displayHeight;
		private double _displayWidth;

		public PhotoCroppingContent()
		{
			InitializeComponent();

			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
		}

		void OnNextButtonClicked(object sender, EventArgs args)
		{
			try
			{
				PhotoCroppingViewModel vm = (PhotoCroppingViewModel)BindingContext;
				// photoCropper is only created in OnAppearing or in an earlier Next click, so this
				// step depends on that order.
				croppedBitmap = photoCropper.CroppedBitmap;
				//Convert SKBitmap to Stream
				var image = SKImage.FromBitmap(croppedBitmap);
				var data = image.Encode();
				var myStream = data.AsStream();
				vm.MyCurrentPhotoStream = myStream;

				if (vm.SavedCropCommand.CanExecute()) { vm.SavedCropCommand.Execute(); }

				if (File.Exists(vm.MyCurrentPhoto))
				{
					SKBitmap bitmap = SKBitmap.Decode(Xamarin.Forms.DependencyService.Get<IFileService>().GetStreamFromPath(vm.MyCurrentPhoto));

					// Reverse buffers a copy of the children, so removing items inside the loop is
					// allowed. Only children whose exact type is Grid are removed.
					foreach (View item in canvasViewHost.Children.Reverse())
					{
						if (item.GetType().Name == "Grid")
						{
							canvasViewHost.Children.Remove(item);
						}
					}

					photoCropper = new PhotoCropperCanvasView(bitmap);

					Grid grid = new Grid();

					// Height comes from the display height in pixels: 1500 gives 345, 1700 gives
					// 510 and 2400 gives 288.
					if (_displayHeight <= 1600)
					{
						grid.HeightRequest = _displayHeight * .23;
					}
					else if (_displayHeight > 1600 && _displayHeight <= 1800)
					{
						grid.HeightRequest = _displayHeight * .3;
					}
					else
					{
						grid.HeightRequest = _displayHeight * .12;
					}

					grid.Children.Add(photoCropper);

					canvasViewHost.Children.Add(grid);
				}
			}
			catch (Exception e)
			{
				System.Console.WriteLine(e);
			}
		}

		void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
		{
			SKImageInfo info = args.Info;
			SKSurface surface = args.Surface;
			SKCanvas canvas = surface.Canvas;
			canvas.Clear();
			// Uniform stretch fits the whole crop into the canvas and keeps its aspect ratio.
			canvas.DrawBitmap(croppedBitmap, info.Rect, BitmapStretch.Uniform);
		}

		protected override void OnAppearing()
		{
			try
			{
				_displayHeight = DeviceDisplay.MainDisplayInfo.Height;
				_displayWidth = DeviceDisplay.MainDisplayInfo.Width;

				PhotoCroppingViewModel vm = (PhotoCroppingViewModel)BindingContext;
				vm.ButtonTextEditNext = TalroNor.Resources.TextResources.NEXT;
				// The command runs before the decode below, which reads MyCurrentPhoto.
				if (vm.LoadCurrentDataCommand.CanExecute()) { vm.LoadCurrentDataCommand.Execute(); }

				SKBitmap bitmap = SKBitmap.Decode(Xamarin.Forms.DependencyService.Get<IFileService>().GetStreamFromPath(vm.MyCurrentPhoto));

				foreach (View item in canvasViewHost.Children.Reverse())
				{
					if (item.GetType().Name == "Grid")
					{
						canvasViewHost.Children.Remove(item);
					}
				}

				photoCropper = new PhotoCropperCanvasView(bitmap);

				Grid grid = new Grid();

				if (_displayHeight <= 1600)
				{
					grid.HeightRequest = _displayHeight * .23;
				}
				else if (_displayHeight > 1600 && _displayHeight <= 1800)
				{
					grid.HeightRequest = _displayHeight * .3;
				}
				else
				{
					grid.HeightRequest = _displayHeight * .12;
				}

				grid.Children.Add(photoCropper);

				canvasViewHost.Children.Add(grid);
			}
			catch (Exception e)
			{
				// Any failure is only written to the console, and the page keeps whatever children
				// it already had.
				System.Console.WriteLine(e);
			}

		}
	}
}
