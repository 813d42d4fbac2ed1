// Stand-in for Acr.UserDialogs: dialogs, toasts and the busy indicator, shown on the stand-in phone's screen (StandIn.Screen).
using System;
using System.Drawing;
using System.Threading.Tasks;
using StandIn;

namespace Acr.UserDialogs
{
    public enum InputType { Default, Phone }

    public enum ToastPosition { Bottom, Top }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public string Placeholder { get; set; }
        public InputType InputType { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text) { Ok = ok; Text = text; }

        public bool Ok { get; }
        public string Text { get; }
    }

    public class ToastConfig
    {
        public static ToastPosition DefaultPosition { get; set; } = ToastPosition.Bottom;

        public ToastConfig(string message) { Message = message; }

        public string Message { get; set; }
        public Color? BackgroundColor { get; set; }
        public Color? MessageTextColor { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public ToastPosition Position { get; set; } = DefaultPosition;

        public ToastConfig SetBackgroundColor(Color color) { BackgroundColor = color; return this; }
        public ToastConfig SetMessageTextColor(Color color) { MessageTextColor = color; return this; }
        public ToastConfig SetDuration(TimeSpan duration) { Duration = duration; return this; }
        public ToastConfig SetPosition(ToastPosition position) { Position = position; return this; }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(ConfirmConfig config);
        Task<PromptResult> PromptAsync(PromptConfig config);
        IDisposable Toast(ToastConfig config);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        static IUserDialogs _instance;

        // Refused until Init has run, as the library does on Android.
        public static IUserDialogs Instance => _instance ?? throw new ArgumentException("[Acr.UserDialogs] In android, you must call UserDialogs.Init from your first activity or your application");

        // The platform hands over how to find the activity dialogs are shown on; the screen stand-in needs no more.
        public static void Init(Func<object> topActivityFunc) { _instance = new ScreenUserDialogs(); }
    }

    class ScreenUserDialogs : IUserDialogs
    {
        static bool _loading; // the screen has one busy indicator, whichever instance shows it

        static bool IsCancel(string answer) => string.Equals(answer?.Trim(), "cancel", StringComparison.OrdinalIgnoreCase);

        public Task AlertAsync(string message, string title = null, string okText = null)
            => Screen.Ask(new Dialog { Kind = "alert", Title = title, Message = message, OkText = okText ?? "Ok" });

        public async Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            // The answer is typed rather than tapped, so only "ok" confirms, in any case and with
            // spaces trimmed; any other text counts as cancel.
            var answer = await Screen.Ask(new Dialog { Kind = "confirm", Title = config.Title, Message = config.Message, OkText = config.OkText, CancelText = config.CancelText });
            return string.Equals(answer?.Trim(), "ok", StringComparison.OrdinalIgnoreCase);
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            // InputType.Phone only supplies a "phone number" placeholder when none is given,
            // whereas the library uses it to pick the keyboard.
            var answer = await Screen.Ask(new Dialog
            {
                Kind = "prompt", Title = config.Title, Message = config.Message, OkText = config.OkText, CancelText = config.CancelText,
                Placeholder = config.Placeholder ?? (config.InputType == InputType.Phone ? "phone number" : null)
            });
            return IsCancel(answer) ? new PromptResult(false, "") : new PromptResult(true, answer);
        }

        public IDisposable Toast(ToastConfig config)
        {
            // Only the position and message reach the screen, and the colours and duration are
            // ignored. The returned handle's Dispose does nothing, whereas the library's handle
            // dismisses the toast.
            Screen.Show("[toast" + (config.Position == ToastPosition.Top ? " top" : "") + "] " + config.Message);
            return new Dismiss();
        }

        public void ShowLoading(string title = null)
        {
            _loading = true;
            Screen.Show("[busy] " + (string.IsNullOrEmpty(title) ? "Loading..." : title));
        }

        public void HideLoading()
        {
            if (!_loading)
                return;
            _loading = false;
            Screen.Show("[busy] done");
        }

        class Dismiss : IDisposable { public void Dispose() { } }
    }
}
