/*
 * Provides a resource dictionary defined in XAML, compiled ahead of time, which loads its entries
 * when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalroNor.Resources;

namespace TalroNor.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowISITemplate : ResourceDictionary
    {
        public ShowISITemplate()
        {
            // Fills the dictionary from its XAML markup; without this call the dictionary stays
            // empty.
            InitializeComponent(); 
        }
    }
}
