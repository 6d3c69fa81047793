/*
 * Defines a XAML-compiled resource dictionary whose entries come from its paired markup.
 */
using TalroNor.Controls;
using TalroNor.CustomRenders;
using PanCardView.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace TalroNor.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileHeaderPage : ResourceDictionary
    {
        public ProfileHeaderPage()
        {
            // Loads the compiled XAML entries into this dictionary, so lookups made before this
            // call find none of them.
            InitializeComponent();
        }
    }
}
