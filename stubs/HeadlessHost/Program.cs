// Headless stand-in for the phone platform: the console "phone". Starts an app through its own MauiProgram,
// prints the screen as text and takes typed commands (one per line, also piped from a file).
//   dotnet run --project stubs/HeadlessHost -- barracuda    (or teldabex)
// Data folder: $QUAVOVIK_HOST_DATA, default ~/.quavovik-host/<app>. The apps read QUAVOVIK_API_URL themselves.
using System.Collections.Concurrent;
using System.Reflection;

namespace HeadlessHost;

public static class Program
{
    static readonly Dictionary<string, string> Apps = new(StringComparer.OrdinalIgnoreCase)
    {
        ["barracuda"] = "QUAVOVIK.Barracuda.App",
        ["teldabex"] = "QUAVOVIK.Teldabex.App",
    };

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: HeadlessHost barracuda|teldabex   (or the assembly name of another MAUI app)");
            return 1;
        }
        var name = args[0];
        Assembly app;
        try
        {
            app = Assembly.Load(Apps.GetValueOrDefault(name, name));
        }
        catch (Exception e)
        {
            Console.WriteLine($"cannot load the app {name}: {e.Message}");
            return 1;
        }
        var data = Environment.GetEnvironmentVariable("QUAVOVIK_HOST_DATA") is { Length: > 0 } folder
            ? folder
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quavovik-host", name.ToLowerInvariant());
        return new ConsolePhone().Run(app, data);
    }
}

sealed class ConsolePhone
{
    sealed record Pending(HeadlessQuestion Question, TaskCompletionSource<string> Answer);

    readonly object _out = new();
    readonly List<Pending> _questions = new();
    Window _window;
    Screen _shown;
    string _candidate;

    void Print(string text)
    {
        lock (_out)
            Console.WriteLine(text);
    }

    public int Run(Assembly app, string dataFolder)
    {
        HeadlessPlatform.Start(dataFolder, app);
        HeadlessPlatform.Output = Print;
        HeadlessPlatform.Ask = Ask;
        HeadlessPlatform.Ui.Crashed = e => Print("!! unhandled exception: " + Short(e));
        Print($"[phone] {app.GetName().Name}, data in {HeadlessPlatform.DataFolder}"
              + (Environment.GetEnvironmentVariable("QUAVOVIK_API_URL") is { Length: > 0 } api ? $", back end {api}" : ""));
        try
        {
            var mauiApp = HeadlessPlatform.CreateMauiApp(app);
            _window = HeadlessPlatform.OpenWindow(mauiApp);
        }
        catch (Exception e)
        {
            Print("!! the app did not start: " + Short(e is TargetInvocationException { InnerException: { } inner } ? inner : e));
            return 2;
        }

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            while (Console.ReadLine() is { } line)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true, Name = "stdin" }.Start();

        Settle();
        Show();
        while (!lines.IsCompleted)
        {
            if (!lines.TryTake(out var line, 200))
            {
                Watch();
                continue;
            }
            if (string.IsNullOrWhiteSpace(line))
                continue;
            if (Console.IsInputRedirected)
                Print("> " + line);
            string said;
            try
            {
                said = Execute(line.Trim(), out var quit);
                if (quit)
                    return 0;
            }
            catch (Exception e)
            {
                said = "!! " + Short(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
            }
            if (said == "")
                continue;
            if (said != null)
                Print(said);
            Settle();
            Show();
        }
        return 0;
    }

    static string Short(Exception e) => string.Join(Environment.NewLine, e.ToString().Split('\n').Take(12)).TrimEnd();

    // ----- questions (alerts, action sheets, prompts, media picker) -----

    Task<string> Ask(HeadlessQuestion question)
    {
        var pending = new Pending(question, new TaskCompletionSource<string>());
        lock (_questions)
            _questions.Add(pending);
        Print(Describe(question));
        return pending.Answer.Task;
    }

    static string Describe(HeadlessQuestion q) => q.Kind switch
    {
        QuestionKind.Alert => $"!! alert \"{q.Title}\": {q.Message}   -> answer {string.Join(" | ", q.Choices)}",
        QuestionKind.ActionSheet => $"!! action sheet \"{q.Title}\"   -> answer {string.Join(" | ", q.Choices)}",
        QuestionKind.Prompt => $"!! prompt \"{q.Title}\": {q.Message}{(q.InitialValue != null ? $" (now \"{q.InitialValue}\")" : "")}   -> answer <text>, or back to cancel",
        _ => $"!! {q.Title}   -> pickfile <path>, or back to cancel",
    };

    Pending FirstQuestion()
    {
        lock (_questions)
            return _questions.FirstOrDefault();
    }

    void Complete(Pending pending, string answer)
    {
        lock (_questions)
            _questions.Remove(pending);
        HeadlessPlatform.Ui.Post(_ => pending.Answer.TrySetResult(answer), null);
    }

    string Answer(string text)
    {
        var pending = FirstQuestion();
        if (pending == null)
            return "(nothing to answer)";
        var q = pending.Question;
        if (q.Kind is QuestionKind.Prompt or QuestionKind.MediaPicker)
        {
            Complete(pending, q.Kind == QuestionKind.Prompt && string.Equals(text, q.Cancel, StringComparison.OrdinalIgnoreCase) ? null : text);
            return null;
        }
        const StringComparison ci = StringComparison.OrdinalIgnoreCase;
        var choice = q.Choices.FirstOrDefault(c => c.Equals(text, ci)) ?? q.Choices.FirstOrDefault(c => c.StartsWith(text, ci))
                     ?? q.Choices.FirstOrDefault(c => c.Contains(text, ci));
        if (choice == null)
            return $"(answers: {string.Join(" | ", q.Choices)})";
        Complete(pending, choice);
        return null;
    }

    // ----- screen -----

    Screen Read() => Ui(() =>
    {
        HeadlessPlatform.ShowPages(_window);
        return ScreenReader.Read(_window);
    });

    static T Ui<T>(Func<T> func)
    {
        var task = Task.Run(() => HeadlessPlatform.Ui.Invoke(func));
        // A UI call that does not return within 10 s throws a TimeoutException here, while MAUI's
        // MainThread.InvokeOnMainThreadAsync on a device has no time limit and simply waits.
        if (!task.Wait(TimeSpan.FromSeconds(10)))
            throw new TimeoutException("the UI thread is busy (10 s)");
        return task.Result;
    }

    static string Ui(Func<Task<string>> func)
    {
        var task = HeadlessPlatform.Ui.InvokeAsync(func);
        return task.Wait(TimeSpan.FromSeconds(10)) ? task.Result : "(still going on)";
    }

    void Show(Screen screen = null)
    {
        screen ??= Read();
        _shown = screen;
        _candidate = null;
        var text = screen.Text;
        lock (_questions)
            foreach (var pending in _questions)
                text += "  " + Describe(pending.Question) + Environment.NewLine;
        Print(text.TrimEnd());
    }

    /// <summary>Prints the screen when it changed and stayed so for one more look.</summary>
    void Watch()
    {
        Screen screen;
        try
        {
            screen = Read();
        }
        catch (TimeoutException)
        {
            return;
        }
        if (screen.Text == _shown?.Text)
            _candidate = null;
        else if (screen.Text == _candidate)
            Show(screen);
        else
            _candidate = screen.Text;
    }

    /// <summary>Lets the UI thread and short async work finish: until idle and unchanged for 0.3 s (at most 3 s).</summary>
    void Settle()
    {
        string last = null;
        var stable = 0;
        for (var i = 0; i < 30 && stable < 3; i++)
        {
            Thread.Sleep(100);
            string now;
            try
            {
                now = Read().Text;
            }
            catch (TimeoutException)
            {
                continue;
            }
            stable = now == last && HeadlessPlatform.Ui.IsIdle ? stable + 1 : 0;
            last = now;
        }
    }

    // ----- commands -----

    const string Help = """
        commands:
          tap <text> | tap #<n>          button, list item, tappable label, tab, toolbar or menu item
          tap <text or #n> @ <x>,<y>     a tap at that point of it (a dial, a drawing)
          type <label or placeholder> = <text>
          toggle <label>                 switch, check box, radio button
          pick <label or placeholder> = <item>   picker (also dates yyyy-mm-dd, times, numbers)
          answer <text>                  alert/action sheet button, or the prompt's reply
          back                           phone back button (cancels an open question, closes the top popup)
          go <route>                     Shell.GoToAsync(route), e.g. go //MainPage or go ..
          web <url>                      the web page on screen goes to the URL (a link or its script)
          pickfile <path>                the file a photo/media picker gets
          sensor drop                    the simulated sensor loses its BLE connection
          bluetooth off | bluetooth on   the phone's Bluetooth is switched off / on
          network off | network on       the phone loses / gets back its internet access
          show | wait <seconds> | quit
        """;

    string Execute(string line, out bool quit)
    {
        quit = false;
        var space = line.IndexOf(' ');
        var verb = (space < 0 ? line : line[..space]).ToLowerInvariant();
        var rest = space < 0 ? "" : line[(space + 1)..].Trim();
        var (left, right) = rest.IndexOf('=') is var eq and >= 0 ? (rest[..eq].Trim(), rest[(eq + 1)..].Trim()) : (rest, null);
        switch (verb)
        {
            case "quit" or "exit":
                quit = true;
                return null;
            case "show":
                return null;
            case "wait":
                var until = DateTime.UtcNow + TimeSpan.FromSeconds(double.TryParse(rest, System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 1);
                while (DateTime.UtcNow < until)
                {
                    Thread.Sleep(200);
                    Watch();
                }
                return Read().Text == _shown?.Text ? "" : null;
            case "tap" when rest.Length > 0:
                if (rest.LastIndexOf('@') is var at and > 0 && rest[(at + 1)..].Split(',') is [var x, var y]
                    && double.TryParse(x, System.Globalization.CultureInfo.InvariantCulture, out var px) && double.TryParse(y, System.Globalization.CultureInfo.InvariantCulture, out var py))
                    return Act(rest[..at].Trim(), t => UserActions.TapAt(t, new Point(px, py)));
                return Act(rest, t => UserActions.Tap(t));
            case "type" when right != null:
                return Act(left, t => UserActions.Type(t, right), TargetKind.Entry);
            case "toggle" when rest.Length > 0:
                return Act(rest, UserActions.Toggle, TargetKind.Toggle);
            case "pick" when right != null:
                return Act(left, t => UserActions.Pick(t, right), TargetKind.Picker);
            case "answer":
                return Answer(rest);
            case "pickfile" when rest.Length > 0:
                if (FirstQuestion() is not { Question.Kind: QuestionKind.MediaPicker } file)
                    return "(no file is asked for now)";
                Complete(file, rest);
                return null;
            case "back":
                if (FirstQuestion() is { } open)
                {
                    Complete(open, null);
                    return null;
                }
                return Ui(() => UserActions.Back(_window));
            case "go" when rest.Length > 0:
                return Ui(() => UserActions.Go(_window, rest));
            case "web" when rest.Length > 0:
                return Ui(() => UserActions.Web(_window, rest));
            case "sensor" when rest.Equals("drop", StringComparison.OrdinalIgnoreCase):
                return SensorDrop();
            case "bluetooth" when rest is "on" or "off":
                return BluetoothState(rest);
            case "network" when rest is "on" or "off":
                // Only two states are ever set here, Internet or None; MAUI's NetworkAccess also
                // has Unknown, Local and ConstrainedInternet, which this command never reports.
                HeadlessPlatform.NetworkAccess = rest == "on" ? Microsoft.Maui.Networking.NetworkAccess.Internet : Microsoft.Maui.Networking.NetworkAccess.None;
                return $"[phone] internet {rest}";
        }
        return Help;
    }

    /// <summary>Finds the target by its text (on the screen as it is now) or by #number (on the screen last printed), then acts.</summary>
    string Act(string what, Func<Target, string> action, params TargetKind[] kinds)
    {
        Target target;
        if (what.StartsWith('#') && int.TryParse(what[1..], out var number))
            target = _shown?.Targets.FirstOrDefault(t => t.Number == number);
        else
            target = UserActions.Find(Read().Targets, what, kinds);
        if (target == null)
            return $"(nothing on screen matches \"{what}\")";
        if (kinds.Length > 0 && !kinds.Contains(target.Kind))
            return $"(#{target.Number} is not a {string.Join("/", kinds).ToLowerInvariant()})";
        return Ui(() => action(target));
    }

    /// <summary>Hook into the BLE stand-in (stubs/Plugin.BLE): SimulatedSensors.SetBluetoothState(On/Off), the phone's Bluetooth.</summary>
    static string BluetoothState(string state)
    {
        var set = Type.GetType("Plugin.BLE.Simulation.SimulatedSensors, Plugin.BLE")?.GetMethod("SetBluetoothState");
        if (set == null)
            return "(no simulated Bluetooth here)";
        set.Invoke(null, [Enum.Parse(set.GetParameters()[0].ParameterType, state, true)]);
        return $"[phone] Bluetooth {state}";
    }

    /// <summary>
    /// Hook into the BLE stand-in (stubs/Plugin.BLE): SimulatedSensors.DropConnection(sensor) for each of
    /// SimulatedSensors.All (it leaves alone a sensor that is not connected).
    /// </summary>
    static string SensorDrop()
    {
        Type type;
        try
        {
            type = Assembly.Load("Plugin.BLE").GetType("Plugin.BLE.Simulation.SimulatedSensors");
        }
        catch (Exception)
        {
            type = null;
        }
        var drop = type?.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "DropConnection" && m.GetParameters().Length == 1);
        if (drop == null || type.GetProperty("All")?.GetValue(null) is not System.Collections.IEnumerable sensors)
            return "(no simulated sensor here)";
        foreach (var sensor in sensors)
            drop.Invoke(null, [sensor]);
        return "[phone] the sensor dropped the BLE connection";
    }
}
