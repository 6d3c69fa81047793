using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;

namespace TalroNor.Views.Partial
{
    /// <summary>
    /// Gives the view it is attached to the app's skeleton look (InactiveGray, fading every 750 ms)
    /// for while it is busy.
    /// </summary>
    public class BaseSkeletondBehavior : Behavior<View>
    {
        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            if (Application.Current?.Resources.TryGetValue("InactiveGray", out var color) == true)
                Skeleton.SetBackgroundColor(bindable, (Color)color);
            Skeleton.SetAnimation(bindable, new DefaultAnimation { Source = AnimationTypes.Fade, Interval = 750, Parameter = 0.25 });
        }
    }
}
