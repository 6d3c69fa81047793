// Stand-in for Xamarin.Forms.Skeleton (Skeleton attached properties, DefaultAnimation, AnimationTypes), drawing nothing.
using System;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.Skeleton
{
    public static class Skeleton
    {
        /// <summary>
        /// Here IsBusy only stores its value; in Xamarin.Forms.Skeleton a change of IsBusy starts
        /// or stops the skeleton animation and colouring of the view.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.CreateAttached("IsBusy", typeof(bool), typeof(Skeleton), false);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Skeleton), Color.Default);
        public static readonly BindableProperty AnimationProperty = BindableProperty.CreateAttached("Animation", typeof(DefaultAnimation), typeof(Skeleton), null);

        public static bool GetIsBusy(BindableObject b) => (bool)b.GetValue(IsBusyProperty);
        public static Color GetBackgroundColor(BindableObject b) => (Color)b.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject b, Color value) => b.SetValue(BackgroundColorProperty, value);
        public static DefaultAnimation GetAnimation(BindableObject b) => (DefaultAnimation)b.GetValue(AnimationProperty);
        public static void SetAnimation(BindableObject b, DefaultAnimation value) => b.SetValue(AnimationProperty, value);
    }

    // The animation of a busy view: its kind, period in milliseconds and strength.
    public class DefaultAnimation : IMarkupExtension<DefaultAnimation>
    {
        public AnimationTypes Source { get; set; }
        public int Interval { get; set; }
        public double Parameter { get; set; }

        public DefaultAnimation ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}

namespace Xamarin.Forms.Skeleton.Animations
{
    public enum AnimationTypes { None, Fade }
}
