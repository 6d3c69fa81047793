// Stand-in for Acr.UserDialogs (UserDialogs, ToastConfig): loading and toast state for the host to show.
using System;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static UserDialogsImpl Instance { get; } = new UserDialogsImpl();
    }

    public class UserDialogsImpl
    {
        // The title of the loading indicator on screen; null when none is shown.
        public string LoadingTitle { get; private set; }

        // Raised with the message of each toast shown.
        public event Action<string> ToastShown;

        public void ShowLoading(string title) => LoadingTitle = title ?? "";

        public void HideLoading() => LoadingTitle = null;

        public IDisposable Loading(string title)
        {
            ShowLoading(title);
            return new Undo(HideLoading);
        }

        // The toast goes away by itself after its Duration; disposing it earlier has nothing to hide
        // here, as the host prints it once.
        public IDisposable Toast(ToastConfig config)
        {
            ToastShown?.Invoke(config.Message);
            return new Undo(() => { });
        }

        class Undo : IDisposable
        {
            readonly Action undo;
            public Undo(Action undo) => this.undo = undo;
            public void Dispose() => undo();
        }
    }

    public class ToastConfig
    {
        public ToastConfig(string message) => Message = message;

        public string Message { get; }
        public TimeSpan Duration { get; set; }
    }
}
