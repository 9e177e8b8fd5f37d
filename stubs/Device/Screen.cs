// Stand-in for the device's screen and touch: the current page of Xamarin.Forms' Application is printed as
// plain text (a numbered list of what can be read or touched) and lines of text tap, type and answer dialogs.
// Alerts, action sheets and prompts arrive as Xamarin.Forms sends them to its platform (MessagingCenter).
// No layout, no drawing. All calls run on the app's main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceHost
{
    public sealed class Screen
    {
        /// <summary>One numbered line of the screen: what it shows, what a tap and typed text do.</summary>
        sealed class Item
        {
            public string Text;
            public string Name;
            public Action Tap;
            public Action<string> Type;
            public ListView List;
            public int Row;
            /// <summary>Inside a list row: its place among the row cell's elements; else -1.</summary>
            public int InRow = -1;
        }

        /// <summary>A question on the screen (alert, action sheet, prompt, picker list) waiting for its answer.</summary>
        sealed class Question
        {
            public string Text;
            public string[] Choices;
            public Action<string> Answer;
            public bool Printed;
        }

        readonly TextWriter output;
        readonly Queue<Question> questions = new Queue<Question>();
        List<Item> items = new List<Item>();
        List<Page> shown = new List<Page>();
        bool idle;

        /// <summary>The hardware back key when no modal page is open; false when it closed the app.</summary>
        public Func<bool> BackPressed { get; set; }

        public Screen(TextWriter output)
        {
            this.output = output;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => Ask(new Question
            {
                Text = Heading(a.Title) + a.Message,
                Choices = a.Accept == null ? new[] { a.Cancel } : new[] { a.Accept, a.Cancel },
                Answer = answer => a.SetResult(a.Accept != null && Choose(answer, new[] { a.Accept, a.Cancel }) == a.Accept),
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
            {
                var choices = new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }).Where(b => b != null).ToArray();
                Ask(new Question { Text = Heading(a.Title).TrimEnd(), Choices = choices, Answer = answer => a.SetResult(Choose(answer, choices) ?? a.Cancel) });
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) => Ask(new Question
            {
                Text = Heading(a.Title) + a.Message + Environment.NewLine + $"(type the text: {a.Placeholder}; or {a.Cancel})",
                Answer = answer => a.SetResult(answer == null || answer == a.Cancel ? null : answer),
            }));
        }

        static string Heading(string title) => string.IsNullOrEmpty(title) ? "" : "== " + title + " ==" + Environment.NewLine;

        /// <summary>The choice named by its number or its text; null when none is.</summary>
        static string Choose(string answer, string[] choices)
        {
            if (int.TryParse(answer, out int n) && n >= 1 && n <= choices.Length)
                return choices[n - 1];
            return choices.FirstOrDefault(c => string.Equals(c, answer?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Dialogs come one after another: a new one waits until the one shown is answered.</summary>
        void Ask(Question question)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                questions.Enqueue(question);
                if (questions.Count == 1)
                    Print(question);
            });
        }

        void Print(Question question)
        {
            question.Printed = true;
            output.WriteLine(question.Text);
            for (int i = 0; i < (question.Choices?.Length ?? 0); i++)
                output.WriteLine($"  {i + 1}. {question.Choices[i]}");
        }

        /// <summary>The pages on screen: the last modal page (else the main page), then the page each shows inside.</summary>
        static List<Page> Chain()
        {
            var main = Application.Current?.MainPage;
            var chain = new List<Page>();
            for (var page = main?.Navigation.ModalStack.LastOrDefault() ?? main; page != null;
                page = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail) : (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            return chain;
        }

        /// <summary>Does for the pages what the platform's renderers do when pages come on and leave the screen: a page
        /// leaving disappears, a page coming is enabled (its waiting alerts go out) and appears. The Android stand-in
        /// does this for the innermost page; here the pages holding it (navigation, tabbed pages) get it too, which is
        /// a no-op for pages that already appeared. When the pages changed by themselves (not in answer to a line), the
        /// screen is printed. True when they changed.</summary>
        public bool Sync()
        {
            var chain = Chain();
            if (chain.SequenceEqual(shown))
                return false;
            var old = shown;
            shown = chain;
            foreach (var page in old.Except(chain).Reverse())
                page.SendDisappearing();
            foreach (var page in chain)
                page.IsPlatformEnabled = true;
            foreach (var page in chain.Except(old))
                page.SendAppearing();
            if (idle)
                Show();
            return true;
        }

        /// <summary>After a line has been handled and the app settled: the pages are brought up to date and printed.</summary>
        public void Refresh()
        {
            Sync();
            Show();
            idle = true;
        }

        /// <summary>Prints the page on top (or the question waiting for an answer, once).</summary>
        public void Show()
        {
            if (questions.Count > 0)
            {
                if (!questions.Peek().Printed)
                    Print(questions.Peek());
                return;
            }
            items = new List<Item>();
            var page = Chain().FirstOrDefault();
            string title = null;
            AddPage(page, ref title);
            output.WriteLine("== " + (title ?? "") + " ==");
            for (int i = 0; i < items.Count; i++)
                output.WriteLine($"{i + 1,3}. {items[i].Text}");
        }

        void AddPage(Page page, ref string title)
        {
            if (page == null)
                return;
            adding = null;
            if (!(page is NavigationPage))
                title = page.Title;
            // A toolbar item may be hidden (the app's BetterToolbarItem has IsVisible).
            foreach (var tool in page.ToolbarItems.Where(t => !(t.GetType().GetProperty("IsVisible")?.GetValue(t) is false)))
                Add("(menu) " + tool.Text, tool.Text, () => ((IMenuItemController)tool).Activate());
            switch (page)
            {
                case NavigationPage navigation:
                    AddPage(navigation.CurrentPage, ref title);
                    break;
                case TabbedPage tabbed:
                    foreach (var tab in tabbed.Children)
                        Add((tab == tabbed.CurrentPage ? "[tab*] " : "[tab] ") + tab.Title, tab.Title, () => tabbed.CurrentPage = tab);
                    string inner = null;
                    AddPage(tabbed.CurrentPage, ref inner);
                    break;
                case CarouselPage carousel:
                    // Its pages as tabs: a tap shows the page, as a swipe does.
                    foreach (var child in carousel.Children)
                        Add($"[page{(child == carousel.CurrentPage ? "*" : "")} {carousel.Children.IndexOf(child) + 1}] {child.Title}", child.Title, () => carousel.CurrentPage = child);
                    string shownTitle = null;
                    AddPage(carousel.CurrentPage, ref shownTitle);
                    break;
                case FlyoutPage flyout:
                    AddPage(flyout.IsPresented ? flyout.Flyout : flyout.Detail, ref title);
                    break;
                case ContentPage content:
                    AddView(content.Content, false);
                    break;
            }
        }

        /// <summary>The view being added: when it is disabled, its line says so.</summary>
        VisualElement adding;

        Item Add(string text, string name, Action tap = null, Action<string> type = null)
        {
            var item = new Item { Text = text + (adding != null && !adding.IsEnabled ? " (off)" : ""), Name = name, Tap = tap, Type = type };
            items.Add(item);
            return item;
        }

        static string TextOf(Label label) => label.FormattedText?.ToString() ?? label.Text;

        /// <summary>The texts of the labels inside a view, for a row or a tappable frame.</summary>
        static string Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return "";
            if (element is Label label)
                return TextOf(label);
            return string.Join(" | ", ((IElementController)element).LogicalChildren.Select(Texts).Where(t => !string.IsNullOrWhiteSpace(t)));
        }

        static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static void SendTaps(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        }

        /// <summary>Adds a view and what it holds. Inside a tapped frame or a list row the labels are its text, not lines of their own.</summary>
        void AddView(Element element, bool inside)
        {
            if (element == null || element is VisualElement hidden && !hidden.IsVisible)
                return;
            adding = element as VisualElement;
            switch (element)
            {
                case Label label:
                    if (Tappable(label))
                        Add("> " + TextOf(label), TextOf(label), () => SendTaps(label));
                    else if (!inside && !string.IsNullOrWhiteSpace(TextOf(label)))
                        Add(TextOf(label), TextOf(label));
                    return;
                case Button button:
                    Add("[" + button.Text + "]", button.Text, () => ((IButtonController)button).SendClicked());
                    return;
                case Entry entry:
                    Add($"{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}_", entry.Placeholder, null, text =>
                    {
                        entry.Text = text;
                        entry.SendCompleted();
                    });
                    return;
                case Editor editor:
                    Add($"{editor.Placeholder}: {editor.Text}_", editor.Placeholder, null, text =>
                    {
                        editor.Text = text;
                        editor.SendCompleted();
                    });
                    return;
                case SearchBar search:
                    Add($"{search.Placeholder}: {search.Text}_", search.Placeholder, null, text =>
                    {
                        search.Text = text;
                        ((ISearchBarController)search).OnSearchButtonPressed();
                    });
                    return;
                case Switch toggle:
                    Add((toggle.IsToggled ? "[x]" : "[ ]") + " (switch)", null, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Add((check.IsChecked ? "[x]" : "[ ]") + " (check)", null, () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    AddPicker(picker);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Add("(busy...)", null);
                    return;
                case ProgressBar progress:
                    Add($"({progress.Progress:P0})", null);
                    return;
                case ListView list:
                    AddRows(list);
                    return;
                case View view when view.GetType().GetProperty("Checked")?.PropertyType == typeof(bool):
                    // The app's own radio button (a View with Text and Checked, drawn by its renderer): a tap checks it.
                    var radio = view.GetType().GetProperty("Checked");
                    var text = view.GetType().GetProperty("Text")?.GetValue(view) as string;
                    Add(((bool)radio.GetValue(view) ? "(o) " : "( ) ") + text, text, () => radio.SetValue(view, true));
                    return;
                case View tapped when Tappable(tapped):
                    var texts = Texts(tapped);
                    Add("> " + (string.IsNullOrEmpty(texts) ? (tapped as Image)?.Source?.ToString() ?? tapped.GetType().Name : texts), texts, () => SendTaps(tapped));
                    inside = true;
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                AddView(child, inside);
        }

        void AddPicker(Picker picker)
        {
            var choices = (picker.ItemsSource?.Cast<object>() ?? picker.Items).Select(i => picker.ItemDisplayBinding == null ? i?.ToString() : picker.ItemDisplayBinding is Binding b && b.Path != null ? i?.GetType().GetProperty(b.Path)?.GetValue(i)?.ToString() : i?.ToString()).ToArray();
            void Select(string answer)
            {
                var chosen = Choose(answer, choices);
                if (chosen != null)
                    picker.SelectedIndex = Array.IndexOf(choices, chosen);
            }
            var name = picker.Title;
            Add($"{name}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < choices.Length ? choices[picker.SelectedIndex] : "")} (v)", name,
                () => Ask(new Question { Text = Heading(name).TrimEnd(), Choices = choices, Answer = Select }), Select);
        }

        /// <summary>The rows of a list (the cells made from its items): a tap raises ItemTapped and selects the row.</summary>
        void AddRows(ListView list)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                int index = i;
                adding = list;
                string text = cell is TextCell textCell ? string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)))
                    : cell is ViewCell viewCell && viewCell.View != null ? Texts(viewCell.View) : cell.ToString();
                if (cell is SwitchCell switchCell)
                {
                    Add((switchCell.On ? "[x] " : "[ ] ") + switchCell.Text, switchCell.Text, () => switchCell.On = !switchCell.On);
                    continue;
                }
                var row = Add((list.SelectedItem != null && list.SelectedItem == cell.BindingContext ? "=> " : "- ") + text, text, () => list.NotifyRowTapped(index, cell));
                row.List = list;
                row.Row = index;
                int first = items.Count;
                if (cell is ViewCell withView)
                    AddView(withView.View, true);
                for (int k = first; k < items.Count; k++)
                    (items[k].List, items[k].Row, items[k].InRow) = (list, index, k - first);
            }
        }

        /// <summary>The element as it is in its row's current cell: a list (RecycleElement) makes a row's cells anew, so the
        /// one printed may be gone.</summary>
        Item Current(Item item)
        {
            var printed = items;
            items = new List<Item>();
            var cells = ((ITemplatedItemsView<Cell>)item.List).TemplatedItems;
            AddView(item.Row < cells.Count ? (cells[item.Row] as ViewCell)?.View : null, true);
            var current = items.ElementAtOrDefault(item.InRow);
            items = printed;
            return current ?? item;
        }

        /// <summary>Handles one line: an answer to the question shown, or `N`, `N text`, `TEXT`, `TEXT text`, `drag N M`, `back`, `show`.
        /// False when the app is to end (`quit`, or back closed it).</summary>
        public bool Handle(string line)
        {
            line = (line ?? "").Trim();
            idle = false;
            if (questions.Count > 0)
            {
                var question = questions.Dequeue();
                question.Answer(line);
                if (questions.Count > 0)
                    Print(questions.Peek());
                return true;
            }
            switch (line.ToLowerInvariant())
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "show":
                    return true; // printed after each line

                case "back":
                    return Back();
            }
            var drag = Regex.Match(line, @"^drag\s+(\d+)\s+(\d+)$", RegexOptions.IgnoreCase);
            if (drag.Success)
            {
                // Long press on row N and drop on row M of the same list.
                var from = items.ElementAtOrDefault(int.Parse(drag.Groups[1].Value) - 1);
                var to = items.ElementAtOrDefault(int.Parse(drag.Groups[2].Value) - 1);
                if (from?.List != null && from.List == to?.List)
                    Xamarin.Forms.Platform.Android.ListDrag.Drag(from.List, from.Row, to.Row);
                else
                    output.WriteLine("(drag: two rows of one list)");
                return true;
            }
            Item item = null;
            string text = null;
            var number = Regex.Match(line, @"^(\d+)(?:\s+(.*))?$");
            if (number.Success)
            {
                int n = int.Parse(number.Groups[1].Value);
                item = n >= 1 && n <= items.Count ? items[n - 1] : null;
                text = number.Groups[2].Success ? number.Groups[2].Value : null;
            }
            else
            {
                item = items.FirstOrDefault(i => string.Equals(i.Name, line, StringComparison.OrdinalIgnoreCase));
                item = item ?? items.FirstOrDefault(i => i.Name != null && i.Name.StartsWith(line, StringComparison.OrdinalIgnoreCase));
                if (item == null)
                {
                    item = items.Where(i => !string.IsNullOrEmpty(i.Name) && line.StartsWith(i.Name + " ", StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(i => i.Name.Length).FirstOrDefault();
                    text = item == null ? null : line.Substring(item.Name.Length + 1);
                }
            }
            if (item?.InRow >= 0)
                item = Current(item);
            if (item == null)
                output.WriteLine("(no such element: " + line + ")");
            else if (text != null && item.Type != null)
                item.Type(text);
            else if (text == null && item.Tap != null)
                item.Tap();
            else if (text == null && item.Type != null)
                output.WriteLine("(type: N text)");
            else
                output.WriteLine("(nothing to do there)");
            return true;
        }

        /// <summary>The hardware back key: a system screen over the app, then a modal page takes it first, else it goes to the app (BackPressed).</summary>
        bool Back()
        {
            // A system screen the app opened over itself (e.g. the tethering settings) takes it first.
            if (Android.App.Activity.Current != null && !(Android.App.Activity.Current is Xamarin.Forms.Platform.Android.FormsAppCompatActivity))
            {
                Android.App.Activity.Current.OnBackPressed();
                return true;
            }
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return true;
            }
            if (BackPressed != null)
                return BackPressed();
            if (main != null && main.SendBackButtonPressed())
                return true;
            return false;
        }
    }
}
