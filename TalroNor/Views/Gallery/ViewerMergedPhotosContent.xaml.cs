/*
 * Xamarin.Forms code-behind whose event handler opens a new ViewAllYourEnteryGalleryContent page
 * by pushing it onto the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewerMergedPhotosContent
    {
        public ViewerMergedPhotosContent()
        {
            // Loads the compiled XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }


        void ViewAllTheGalleryMerged(object sender, EventArgs e) {
            Navigation.PushAsync(new ViewAllYourEnteryGalleryContent());
        }

    }
}
