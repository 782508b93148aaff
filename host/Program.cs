// The host example: does the phone platform's part (start, life cycle, touches) and shows the app's pages as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElsaNix.Life.Core;
using Xamarin.Forms;

namespace ElsaNix.Life.Host
{
    /// <summary>
    /// Main builds the app and starts it, then loops. Each input line is acted on against the last
    /// drawing; after a pause, a fresh Screen redraws the current main page.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Installs a base SynchronizationContext. Its Post queues work to the thread pool, so
            // continuations captured on this thread run there instead of waiting on this blocking
            // loop.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Device.RuntimePlatform = Device.Android;
            App.UseMockDataStore = true;

            var app = new App();
            app.SendStart();

            var screen = new Screen();
            // The first pass acts on an empty line, which Act ignores, so the page is drawn before
            // any input. End of input makes ReadLine return null, which counts as quit.
            for (string line = string.Empty; line != "quit"; line = Console.ReadLine()?.Trim() ?? "quit")
            {
                // Act runs against the Screen from the previous pass, so numbers and button texts
                // refer to what was last printed.
                screen.Act(line, app);
                // The pause gives time for work the action does not wait for, such as the
                // unawaited PopAsync or events raised on other threads, before the page is
                // redrawn.
                Thread.Sleep(300);
                // A new Screen is needed because Show only appends buttons and rows, so reusing
                // one would keep stale entries.
                screen = new Screen();
                screen.Show(Application.Current.MainPage);
                Console.Write("(tab title, button text or item number; back, sleep, resume, quit; Enter redraws)\n> ");
            }
        }
    }

    /// <summary>
    /// Holds one drawing of a page. Show prints it and records the tabs, buttons and list rows in
    /// printed order, and Act matches the next input against exactly those records.
    /// </summary>
    internal class Screen
    {
        private readonly List<Button> buttons = new List<Button>();
        /// <summary>
        /// Every list row in printed order, across all lists. An entered number n selects entry n -
        /// 1.
        /// </summary>
        private readonly List<(ListView List, object Item)> items = new List<(ListView List, object Item)>();
        /// <summary>
        /// The tabbed page last shown, or null when the drawing had none, in which case tab titles
        /// never match.
        /// </summary>
        private TabbedPage tabs;

        public void Show(Page page)
        {
            // Inside a NavigationPage only the page on top is drawn.
            page = (page as NavigationPage)?.CurrentPage ?? page;
            if (page is TabbedPage tabbedPage)
            {
                this.tabs = tabbedPage;
                Console.WriteLine("Tabs: " + string.Join(" | ", tabbedPage.Children.Select(
                    p => p == tabbedPage.CurrentPage ? $"*{p.Title}*" : p.Title)));
                page = tabbedPage.CurrentPage;
            }

            Console.WriteLine($"===== {page?.Title} =====");
            // Only a ContentPage shows its content; any other page prints just its title line.
            this.ShowView((page as ContentPage)?.Content);
        }

        public void Act(string line, App app)
        {
            // A name must equal the whole line, ignoring case, so "ok" finds a button labelled
            // "OK".
            bool Named(string text) => string.Equals(text, line, StringComparison.OrdinalIgnoreCase);
            Page tab = this.tabs?.Children.FirstOrDefault(p => Named(p.Title));
            Button button = this.buttons.FirstOrDefault(b => Named(b.Text));
            // The order of checks decides clashes. The exact, case-sensitive words back, sleep and
            // resume win over anything else. A number in range goes to list rows before tab
            // titles, and tab titles go before button texts.
            if (line == "back")
            {
                (Application.Current.MainPage as NavigationPage)?.PopAsync();
            }
            else if (line == "sleep")
            {
                app.SendSleep();
            }
            else if (line == "resume")
            {
                app.SendResume();
            }
            else if (int.TryParse(line, out int number) && number >= 1 && number <= this.items.Count)
            {
                // With 3 rows, "2" sets the second row's list SelectedItem to that row's item,
                // while "0" or "4" falls through to the tab and button checks.
                this.items[number - 1].List.SelectedItem = this.items[number - 1].Item;
            }
            else if (tab != null)
            {
                this.tabs.CurrentPage = tab;
            }
            else if (button != null)
            {
                // Pressed is sent before Clicked, so handlers on either event run.
                button.SendPressed();
                button.SendClicked();
            }
            else if (line.Length > 0)
            {
                Console.WriteLine($"Nothing on the screen is called \"{line}\".");
            }
        }

        private void ShowView(View view)
        {
            // A vertical stack is flattened into one printed line per child. A horizontal
            // StackLayout goes to Inline and prints on a single line.
            if (view is StackLayout stack && stack.Orientation == StackOrientation.Vertical)
            {
                stack.Children.ToList().ForEach(this.ShowView);
            }
            else if (view is ListView list)
            {
                // Each row is drawn by building a cell from the template and binding it to the
                // item, so the cell's Text is read from the item. The template must produce a
                // TextCell, or the cast throws.
                foreach (object item in Snapshot(list.ItemsSource))
                {
                    var cell = (TextCell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    this.items.Add((list, item));
                    // The printed number is the running count, so numbering continues from one
                    // list into the next.
                    Console.WriteLine($"{this.items.Count}. {cell.Text}");
                }
            }
            else if (view != null)
            {
                Console.WriteLine(this.Inline(view));
            }
        }

        private string Inline(View view)
        {
            if (view is Button button)
            {
                // Buttons are recorded as they are printed, including ones inside horizontal
                // stacks, so Act can find them by text.
                this.buttons.Add(button);
            }

            // A WebView prints an empty address unless its source is a UrlWebViewSource, and
            // unknown views print their type name.
            return view switch
            {
                Label label => label.Text,
                Button shown => $"[{shown.Text}]",
                WebView web => "(web page) " + (web.Source as UrlWebViewSource)?.Url,
                StackLayout stack => string.Join(" ", stack.Children.Select(this.Inline)),
                _ => $"({view.GetType().Name})",
            };
        }

        private static List<object> Snapshot(IEnumerable source)
        {
            // Scan results reach the list on another thread: copy it, again if it changed meanwhile.
            try
            {
                // A null ItemsSource yields no rows.
                return source?.Cast<object>().ToList() ?? new List<object>();
            }
            catch (InvalidOperationException)
            {
                return Snapshot(source);
            }
        }
    }
}
