// The Device stand-in: the phone the app runs on. It starts MainActivity as the Android host would,
// shows the top page as text, and applies a user's actions read one a line; an alert is printed and
// answered by the next line ("yes" accepts, "no" cancels). GPS and camera are its hardware: a location
// and an image file may be given at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BranoTor.Android;
using Prism;
using Tangent.Controls;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;

namespace PhoneDevice
{
    public class Phone
    {
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);
        readonly TextReader _input;
        readonly TextWriter _output;
        readonly MainLoop _loop = new MainLoop();
        readonly Queue<AlertArguments> _alerts = new Queue<AlertArguments>();

        public Phone(TextReader input, TextWriter output, Plugin.Geolocator.Abstractions.Position location = null, string cameraImage = null)
        {
            _input = input;
            _output = output;
            Plugin.Geolocator.CrossGeolocator.Current = new Plugin.Geolocator.Geolocator(location);
            Plugin.Media.CrossMedia.Current = new Plugin.Media.Media(cameraImage);
        }

        public PrismApplication App { get; private set; }

        public Page TopPage => App.PageNavigation.TopPage;

        public static void Main(string[] args)
        {
            Plugin.Geolocator.Abstractions.Position location = null;
            string camera = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--location")
                {
                    var parts = args[i + 1].Split(',');
                    location = new Plugin.Geolocator.Abstractions.Position(Number(parts[0]), Number(parts[1]));
                }
                else if (args[i] == "--camera")
                    camera = Path.GetFullPath(args[i + 1]);
            }
            new Phone(Console.In, Console.Out, location, camera).Run();
        }

        /// <summary>
        /// Starts the app, then applies each line of input until it ends.
        /// </summary>
        public void Run()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_loop);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alerts.Enqueue(alert));
            try
            {
                Settle(() =>
                {
                    var activity = new MainActivity();
                    activity.Create(null);
                    App = (PrismApplication)activity.Application;
                });
                string line;
                while ((line = _input.ReadLine()) != null)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                        Settle(() => Apply(line.Trim()));
                }
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Runs the action, lets the app finish the work it started (answering its alerts from the
        /// input), then prints the screen.
        /// </summary>
        void Settle(Action action, bool print = true)
        {
            Guard(action);
            while (true)
            {
                while (_loop.HasWork)
                    Guard(() => _loop.RunNext(TimeSpan.Zero));
                ShowPages();
                if (_loop.HasWork)
                    continue;
                if (_alerts.Count > 0)
                {
                    Answer(_alerts.Dequeue());
                    continue;
                }
                if (_loop.Operations <= 0)
                    break;
                var ran = true;
                Guard(() => ran = _loop.RunNext(Patience));
                if (!ran)
                {
                    _output.WriteLine("(the app is still busy)");
                    break;
                }
            }
            if (print)
                PrintScreen();
        }

        void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                _output.WriteLine($"CRASH {exception.GetType().Name}: {exception.Message}");
            }
        }

        void Answer(AlertArguments alert)
        {
            var buttons = alert.Accept == null ? alert.Cancel : $"{alert.Accept}/{alert.Cancel}";
            _output.WriteLine($"ALERT {alert.Title}: {alert.Message} [{buttons}]");
            string answer;
            while ((answer = _input.ReadLine()?.Trim().ToLowerInvariant()) != null && answer != "yes" && answer != "no")
                _output.WriteLine("Answer the alert with yes or no.");
            // When the input ends before an answer, answer is null and the alert resolves as
            // cancelled, whereas a device's dialog would keep waiting for a tap.
            alert.SetResult(answer == "yes" && alert.Accept != null);
        }

        /// <summary>
        /// The host shows the main page, each modal page and the pages they hold.
        /// </summary>
        void ShowPages()
        {
            // On a device, renderers set IsPlatformEnabled on the pages they show. Here it is set
            // only on the main page, each modal page and a NavigationPage's current page, so pages
            // lower in a navigation stack stay unmarked.
            if (App?.MainPage == null)
                return;
            foreach (var page in new[] { App.MainPage }.Concat(App.PageNavigation.ModalStack))
            {
                page.IsPlatformEnabled = true;
                if (page is NavigationPage navigationPage)
                    navigationPage.CurrentPage.IsPlatformEnabled = true;
            }
        }

        void Apply(string line)
        {
            var words = line.Split(' ');
            var target = words.Length > 1 ? Find(words[1]) : null;
            if (words.Length > 1 && target == null)
            {
                _output.WriteLine($"No control named {words[1]} on this page.");
                return;
            }
            if (target != null && !IsShown(target))
            {
                _output.WriteLine($"{words[1]} is not shown.");
                return;
            }
            var text = words.Length > 2 ? string.Join(" ", words.Skip(2)) : "";
            var reason = Act(words[0], target, text, words.Length);
            if (reason != null)
                _output.WriteLine(reason);
        }

        /// <summary>
        /// Applies one action to its control; returns why it cannot, or null.
        /// </summary>
        string Act(string action, Element target, string text, int wordCount)
        {
            if (target is VisualElement { IsEnabled: false } && action != "row")
                return $"{target.StyleId} is disabled.";
            switch (action)
            {
                case "type" when target is InputView input:
                    input.Text = "";
                    foreach (var character in text)
                        Settle(() => input.Text += character, print: false);
                    return null;
                case "tap" when target is Button button:
                    button.SendClicked();
                    return null;
                case "tap" when target is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                    return null;
                case "search" when target is SearchBar searchBar:
                    searchBar.OnSearchButtonPressed();
                    return null;
                case "pick" when target is Picker picker && int.TryParse(text, out var index) && index >= 0 && index < picker.Items.Count:
                    picker.SelectedIndex = index;
                    return null;
                case "toggle" when Inner<Switch>(target) is Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case "slide" when Inner<Slider>(target) is Slider slider && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) && value >= slider.Minimum && value <= slider.Maximum:
                    slider.Value = value;
                    return null;
                case "date" when target is DatePicker datePicker && DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date):
                    datePicker.Date = date;
                    return null;
                case "row" when target is ListView list && int.TryParse(text, out var row) && row >= 0 && row < Rows(list).Count:
                    list.NotifyRowTapped(row, null);
                    return null;
                case "hold" when target is Map map && text.Split(' ') is { Length: 2 } point:
                    map.SendMapLongClicked(new Position(Number(point[0]), Number(point[1])));
                    return null;
                default:
                    return $"Cannot {action} {target?.StyleId ?? ""} {text}".TrimEnd() + ".";
            }
        }

        static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// The top page's named controls, in the order its XAML names them.
        /// </summary>
        IEnumerable<(string Name, Element Control)> Named()
        {
            var page = TopPage;
            if (page == null)
                return Enumerable.Empty<(string, Element)>();
            return page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(field => field.GetCustomAttribute<System.CodeDom.Compiler.GeneratedCodeAttribute>() != null && typeof(Element).IsAssignableFrom(field.FieldType))
                .Select(field => (field.Name, (Element)field.GetValue(page)));
        }

        /// <summary>
        /// A named control, or "NAME.INDEX": the INDEX-th item a named layout shows.
        /// </summary>
        Element Find(string name)
        {
            var parts = name.Split('.');
            var control = Named().FirstOrDefault(item => item.Name == parts[0]).Control;
            if (parts.Length == 1)
                return control;
            return control is Layout<View> layout && int.TryParse(parts[1], out var index) && index >= 0 && index < layout.Children.Count
                ? layout.Children[index] : null;
        }

        /// <summary>
        /// The control itself when it is of the kind, else the first of that kind inside it.
        /// </summary>
        static T Inner<T>(Element element) where T : Element =>
            element as T ?? (element as Layout)?.Children.Select(child => Inner<T>(child)).FirstOrDefault(found => found != null);

        static bool IsShown(Element element)
        {
            for (var current = element; current != null; current = current.Parent)
                if (current is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }

        public void PrintScreen()
        {
            var page = TopPage;
            _output.WriteLine($"== {page?.Title} ==");
            foreach (var (name, control) in Named())
            {
                var state = Describe(control);
                if (control is VisualElement visual && !visual.IsEnabled)
                    state += " [disabled]";
                if (!IsShown(control))
                    state += " [hidden]";
                _output.WriteLine($"{control.GetType().Name} {name}: {state}");
                var rows = control is ListView list ? Rows(list)
                    : control is Layout<View> items && BindableLayout.GetItemsSource(items) != null ? items.Children.Select(RowText).ToList()
                    : new List<string>();
                if (IsShown(control))
                    foreach (var (row, index) in rows.Select((row, index) => (row, index)))
                        _output.WriteLine($"  [{index}] {row}");
            }
        }

        static string Describe(Element control)
        {
            switch (control)
            {
                case Label label: return label.Text ?? "";
                case InputView input: return $"\"{input.Text}\"" + (control is Entry entry && entry.TextColor != Color.Default && entry.TextColor != Color.Black ? $" ({entry.TextColor.ToHex()})" : "");
                case Button button: return button.Text;
                case Picker picker: return picker.SelectedIndex < 0 ? $"(none) of [{string.Join(", ", picker.Items)}]" : $"{picker.Items[picker.SelectedIndex]} of [{string.Join(", ", picker.Items)}]";
                case DatePicker datePicker: return datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case ListView list: return $"{Rows(list).Count} rows, height {list.HeightRequest.ToString(CultureInfo.InvariantCulture)}";
                case Layout<View> layout when BindableLayout.GetItemsSource(layout) != null: return $"{layout.Children.Count} items";
                case Map map: return $"{map.SelectedPosition.Latitude.ToString(CultureInfo.InvariantCulture)},{map.SelectedPosition.Longitude.ToString(CultureInfo.InvariantCulture)}";
                case ImageGrid grid: return $"{grid.Children.Count} tiles: " + string.Join(", ", grid.Children.OfType<Grid>().Select(tile => (tile.Children[0] as Image)?.Source is FileImageSource file ? Path.GetFileName(file.File) : "?"));
                case BindableAbsoluteLottieLoader.BindableLoader loader: return loader.IsLoading ? $"loading: {loader.LoadingText}" : "idle";
                default: return RowText(control);
            }
        }

        /// <summary>
        /// Each row as the user reads it: the texts its cell shows.
        /// </summary>
        static List<string> Rows(ListView list)
        {
            var rows = new List<string>();
            if (list.ItemsSource == null)
                return rows;
            foreach (var item in list.ItemsSource)
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell;
                if (cell == null)
                {
                    rows.Add(item?.ToString());
                    continue;
                }
                cell.BindingContext = item;
                rows.Add(RowText(cell));
            }
            return rows;
        }

        /// <summary>
        /// What an element shows, its texts joined.
        /// </summary>
        static string RowText(object element) => string.Join(" | ", Texts(element).Where(text => !string.IsNullOrEmpty(text)));

        static IEnumerable<string> Texts(object element)
        {
            switch (element)
            {
                case TextCell textCell:
                    return new[] { textCell.Text, textCell.Detail };
                case ViewCell viewCell:
                    return Texts(viewCell.View);
                case Label label:
                    return label.IsVisible ? new[] { label.Text } : new string[0];
                case Switch toggle:
                    return new[] { toggle.IsToggled ? "on" : "off" };
                case CheckBox checkBox:
                    return new[] { checkBox.IsChecked ? "[x]" : "[ ]" };
                case Slider slider:
                    return new[] { $"{slider.Value.ToString(CultureInfo.InvariantCulture)} of {slider.Maximum.ToString(CultureInfo.InvariantCulture)}" };
                case Layout layout:
                    return layout.IsVisible ? layout.Children.SelectMany(child => Texts(child)) : new string[0];
                default:
                    return new string[0];
            }
        }
    }
}
