using Xamarin.Forms;

namespace TalroNor.Views.Partial
{
    /// <summary>
    /// Named by the list template in AvailableCetificates.xaml, which the page replaces with the
    /// certificate card; it adds nothing to the view (the skeleton look is drawn by nothing here).
    /// </summary>
    public class BaseSkeletondBehavior : Behavior<View>
    {
    }
}
