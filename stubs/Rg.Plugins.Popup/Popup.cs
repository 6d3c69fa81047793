// Stand-in for Rg.Plugins.Popup: PopupPage, the popup stack (PopupNavigation) and the scale animation
// the XAML declares. Pushed popups get the app as parent, so bindings and resources resolve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public ScaleAnimation Animation { get; set; }

        protected virtual void OnAppearingAnimationBegin() { }
        protected virtual void OnAppearingAnimationEnd() { }
        protected virtual void OnDisappearingAnimationBegin() { }
        protected virtual void OnDisappearingAnimationEnd() { }
        protected virtual Task OnAppearingAnimationBeginAsync() => Task.CompletedTask;
        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;
        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;
        protected virtual Task OnDisappearingAnimationEndAsync() => Task.CompletedTask;
        /// <summary>
        /// Nothing here calls this, so a background tap never closes a popup; in Rg.Plugins.Popup a
        /// background tap calls it and pops the page when it returns true.
        /// </summary>
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        /// <summary>
        /// The animate flag and Animation are never read: the begin and end hooks run back to back,
        /// where Rg.Plugins.Popup plays the scale animation between them.
        /// </summary>
        internal async Task Show()
        {
            OnAppearingAnimationBegin();
            await OnAppearingAnimationBeginAsync();
            SendAppearing();
            OnAppearingAnimationEnd();
            await OnAppearingAnimationEndAsync();
        }

        internal async Task Hide()
        {
            OnDisappearingAnimationBegin();
            await OnDisappearingAnimationBeginAsync();
            SendDisappearing();
            OnDisappearingAnimationEnd();
            await OnDisappearingAnimationEndAsync();
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> _stack = new List<PopupPage>();
        public IReadOnlyList<PopupPage> PopupStack => _stack.ToList();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (_stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already.");
            page.Parent = Application.Current;
            _stack.Add(page);
            await page.Show();
        }

        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            return RemovePageAsync(_stack[_stack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (_stack.Count > 0) await PopAsync(animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!_stack.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");
            await page.Hide();
            page.Parent = null;
        }
    }
}
