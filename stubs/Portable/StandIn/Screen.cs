// Stand-in device plumbing: what the stand-in phone's screen shows besides the activity (toasts, busy indicator, dialogs).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace StandIn
{
    public class Dialog
    {
        public string Kind; // "alert", "confirm", "prompt", "chooser"
        public string Title, Message, OkText, CancelText, Placeholder;

        public override string ToString()
        {
            var text = "[" + Kind + "]";
            if (!string.IsNullOrEmpty(Title)) text += " " + Title;
            if (!string.IsNullOrEmpty(Message)) text += (string.IsNullOrEmpty(Title) ? " " : ": ") + Message;
            if (!string.IsNullOrEmpty(Placeholder)) text += " <" + Placeholder + ">";
            var ok = "ok" + (string.IsNullOrEmpty(OkText) ? "" : " = " + OkText);
            var cancel = "cancel" + (string.IsNullOrEmpty(CancelText) ? "" : " = " + CancelText);
            switch (Kind)
            {
                case "alert": return text + "  (" + ok + ")";
                case "confirm": return text + "  (" + ok + " / " + cancel + ")";
                case "prompt": return text + "  (type the text, or " + cancel + ")";
                default: return text + "  (answer, or " + cancel + ")";
            }
        }
    }

    public static class Screen
    {
        static readonly object Gate = new object();
        static readonly Queue<(Dialog Dialog, TaskCompletionSource<string> Answer)> Waiting = new Queue<(Dialog, TaskCompletionSource<string>)>();

        public static Action<string> Output { get; set; } = Console.WriteLine;

        public static void Show(string line) => Output?.Invoke(line);

        // The dialog waiting for an answer (the first of those opened), or null.
        public static Dialog Current
        {
            get { lock (Gate) return Waiting.Count > 0 ? Waiting.Peek().Dialog : null; }
        }

        public static event Action<Dialog> DialogOpened;

        public static Task<string> Ask(Dialog dialog)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            bool first;
            lock (Gate)
            {
                Waiting.Enqueue((dialog, answer));
                first = Waiting.Count == 1;
            }
            if (first)
                Open(dialog);
            return answer.Task;
        }

        public static bool Answer(string text)
        {
            TaskCompletionSource<string> answer;
            Dialog next = null;
            lock (Gate)
            {
                if (Waiting.Count == 0)
                    return false;
                answer = Waiting.Dequeue().Answer;
                if (Waiting.Count > 0)
                    next = Waiting.Peek().Dialog;
            }
            answer.SetResult(text);
            if (next != null)
                Open(next);
            return true;
        }

        static void Open(Dialog dialog)
        {
            Show(dialog.ToString());
            DialogOpened?.Invoke(dialog);
        }
    }
}
