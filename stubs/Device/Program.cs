// Stand-in for the phone itself: starts the app as Android does (its launcher activity, the one marked
// MainLauncher = true) and lets the person at the console operate it, one command a line (see Help).
// The engine (UI thread, activities, screen) is StandIn.Droid.Phone; this is the console over it.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using StandIn;
using StandIn.Droid;

namespace Device
{
    public static class Program
    {
        const string Help =
            "commands: screen | tap <view-id> [row] | type <view-id> [text] | set <property[.property]> [value] | run <command> [argument | listed item id]\n" +
            "          back | link <url> | push <dealId> <uniqueId> | quit    (an open dialog is answered by the next line: ok, cancel or the text)";

        static volatile bool busy;

        public static int Main(string[] args)
        {
            Screen.Output = line =>
            {
                if (line.StartsWith("[busy] "))
                    busy = line != "[busy] done";
                Console.WriteLine(line);
            };
            var launcher = typeof(Galravex.Droid.Resource).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Console.WriteLine("stand-in phone, storage " + DeviceStorage.Folder + ", location " +
                              (DeviceLocation.Current == null ? "unknown" : string.Join(",", DeviceLocation.Current)));
            Console.WriteLine(Help);
            Phone.Start(launcher);
            Settle();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (Screen.Current != null)
                {
                    Screen.Answer(line);
                    Settle();
                    continue;
                }
                var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                var rest = parts.Length > 1 ? parts[1].Trim() : null;
                bool done;
                try
                {
                    switch (parts[0].ToLowerInvariant())
                    {
                        case "quit":
                        case "exit":
                            Phone.Stop();
                            return 0;
                        case "screen":
                            Console.WriteLine(Phone.Describe());
                            continue;
                        case "tap":
                            done = rest != null && Tap(rest);
                            break;
                        case "type": // with no text, the field is emptied
                            TwoArgs(rest, out var id, out var text);
                            done = id != null && Phone.Type(id, text ?? "");
                            break;
                        case "set":
                            TwoArgs(rest, out var property, out var value);
                            done = property != null && Phone.Set(property, value ?? "");
                            break;
                        case "run":
                            TwoArgs(rest, out var command, out var argument);
                            done = command != null && Phone.Run(command, argument);
                            break;
                        case "back":
                            done = Phone.Back();
                            break;
                        case "link":
                            done = rest != null && Phone.Link(rest);
                            break;
                        case "push":
                            done = TwoArgs(rest, out var dealId, out var uniqueId) && Sdk.Push(dealId, uniqueId);
                            break;
                        default:
                            Console.WriteLine(Help);
                            continue;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[error] " + (e.InnerException ?? e).Message);
                    done = false;
                }
                if (!done)
                    Console.WriteLine("(nothing happened: no such view, property or command here)");
                Settle();
            }
            Phone.Stop();
            return 0;
        }

        // tap <view-id> [row]
        static bool Tap(string rest)
        {
            var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int row = 0;
            return parts.Length > 1 && int.TryParse(parts[1], out row) ? Phone.Tap(parts[0], row) : Phone.Tap(parts[0]);
        }

        static bool TwoArgs(string rest, out string first, out string second)
        {
            var parts = (rest ?? "").Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            first = parts.ElementAtOrDefault(0);
            second = parts.ElementAtOrDefault(1)?.Trim();
            return first != null && second != null;
        }

        // Waits until the app has done its work (while the busy indicator shows, its network calls too),
        // then shows the screen, unless a dialog is waiting for its answer (it was shown when it opened).
        static void Settle()
        {
            System.Threading.Thread.Sleep(300); // lets work begun off the UI thread reach it
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!Phone.WaitIdle(TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(500)) || busy && Screen.Current == null)
            {
                if (DateTime.UtcNow > end)
                    break;
                System.Threading.Thread.Sleep(50);
            }
            if (Screen.Current == null)
                Console.WriteLine(Phone.Describe());
        }
    }
}
