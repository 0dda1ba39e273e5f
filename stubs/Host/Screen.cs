// A stand-in for the phone's screen: what its renderers would draw, as lines of text, and what a
// finger can tap or type into on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Quality.Host
{
    /// <summary>One thing on the screen that can be found by its AutomationId or text.</summary>
    public class Target
    {
        public string Id;
        public string Text;
        public Element Element;
        public Target Parent;
        public Action Tap;
    }

    public class Screen
    {
        private readonly StringBuilder _text = new StringBuilder();
        private Target _joinTo;

        public List<Target> Targets { get; } = new List<Target>();

        public string Text => _text.ToString();

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        public static Page Root(Application app) =>
            app?.MainPage == null ? null : app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;

        /// <summary>Every page the app holds: the main page, the modal pages and the pages inside them.</summary>
        public static IEnumerable<Page> Pages(Application app)
        {
            if (app?.MainPage == null)
                return Enumerable.Empty<Page>();
            return new[] { app.MainPage }.Concat(app.MainPage.Navigation.ModalStack).SelectMany(Tree);
        }

        /// <summary>The pages on the screen: the page on top and, inside it, the side menu, the detail and each container's current page.</summary>
        public static List<Page> Shown(Application app)
        {
            var shown = new List<Page>();
            void Add(Page page)
            {
                if (page == null)
                    return;
                shown.Add(page);
                if (Split(page) is var (menu, detail, _))
                    new[] { menu, detail }.ToList().ForEach(Add);
                else if (page is IPageContainer<Page> container)
                    Add(container.CurrentPage);
            }
            Add(Root(app));
            return shown;
        }

        /// <summary>A FlyoutPage's or MasterDetailPage's side menu, detail and the property that opens the menu.</summary>
        public static (Page Menu, Page Detail, BindableProperty Open)? Split(Page page) =>
            page is FlyoutPage flyout ? (flyout.Flyout, flyout.Detail, FlyoutPage.IsPresentedProperty)
            : page is MasterDetailPage masterDetail ? (masterDetail.Master, masterDetail.Detail, MasterDetailPage.IsPresentedProperty)
            : null;

        private static IEnumerable<Page> Tree(Page page) =>
            new[] { page }.Concat(page.LogicalChildren.OfType<Page>().SelectMany(Tree));

        public static Screen Draw(Application app)
        {
            var screen = new Screen();
            var page = Root(app);
            if (page == null)
                screen.Line(0, "(no page)");
            else
                screen.DrawPage(page, app.MainPage.Navigation.ModalStack.Count);
            return screen;
        }

        private void DrawPage(Page page, int modals)
        {
            while (true)
            {
                if (Split(page) is var (menu, detail, open))
                {
                    var parent = page;
                    if ((bool)parent.GetValue(open))
                    {
                        Line(0, "menu (open):");
                        page = menu;
                        break;
                    }
                    var enabled = (bool)parent.GetValue(parent is FlyoutPage ? FlyoutPage.IsGestureEnabledProperty : MasterDetailPage.IsGestureEnabledProperty);
                    Targets.Add(new Target { Id = "menu", Text = "menu", Tap = enabled ? () => parent.SetValue(open, true) : () => Phone.Current?.Note("(the app has turned the side menu off here)") });
                    Line(0, enabled ? "menu (closed; tap menu to open)" : "menu (off here)");
                    page = detail;
                }
                else if (page is NavigationPage navigation)
                {
                    Line(0, "stack: " + string.Join(" > ", navigation.Navigation.NavigationStack.Select(Name)));
                    page = navigation.CurrentPage;
                }
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    break;
            }
            if (page == null)
                return;
            _text.Insert(0, "== " + Name(page) + (page.IsBusy ? " (busy)" : "") + (modals > 0 ? " (modal " + modals + ")" : "") + " ==" + Environment.NewLine);
            foreach (var item in page.ToolbarItems)
                Add(1, "toolbar", item.Text, item, null, item.IsEnabled ? () => ((IMenuItemController)item).Activate() : (Action)null);
            if (page is ContentPage content && content.Content != null)
                Walk(content.Content, 1, null);
        }

        private static string Name(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title + " · " + page.GetType().Name;

        private void Walk(Element element, int depth, Target parent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                parent = Add(depth, string.IsNullOrEmpty(view.AutomationId) ? null : "tappable", null, view, parent,
                    () => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view); });
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(text))
                        Add(depth, "label", text, label, parent, null);
                    return;
                case InputView input:
                    var value = input is Entry entry && entry.IsPassword ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    Add(depth, input.GetType().Name.ToLowerInvariant() + (input.IsReadOnly ? " (read-only)" : ""), input.Placeholder, input, parent, null, "\"" + value + "\"" + (string.IsNullOrEmpty(input.Placeholder) ? "" : " (" + input.Placeholder + ")"));
                    return;
                case Button button:
                    Add(depth, "button" + (button.IsEnabled ? "" : " (disabled)"), button.Text, button, parent,
                        button.IsEnabled ? ((IButtonController)button).SendClicked : (Action)null);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Line(depth, "(working...)");
                    return;
                case ProgressBar progress:
                    Line(depth, "progress " + Math.Round(progress.Progress * 100) + "%");
                    return;
                case ListView list:
                    DrawList(list, depth, parent);
                    return;
                case ItemsView items:
                    DrawItems(items, depth, parent);
                    return;
            }
            foreach (var child in element.LogicalChildren)
                Walk(child, depth, parent);
        }

        private void DrawList(ListView list, int depth, Target parent)
        {
            Add(depth, "list", null, list, parent, null);
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < templated.Count; i++)
            {
                var group = list.IsGroupingEnabled ? templated.GetGroup(i) : null;
                DrawCell(group?.HeaderContent ?? templated[i], depth + 1, parent, group == null ? list : null, i, -1);
                for (int j = 0; j < group?.Count; j++)
                    DrawCell(group[j], depth + 2, parent, list, i, j);
            }
        }

        private void DrawCell(Cell cell, int depth, Target parent, ListView list, int index, int inGroup)
        {
            if (cell == null)
                return;
            Action tap = null;
            if (list != null && cell.IsEnabled)
                tap = inGroup < 0 ? () => list.NotifyRowTapped(index, cell) : () => list.NotifyRowTapped(index, inGroup, cell);
            DrawItem(new Target { Id = NullIfEmpty(cell.AutomationId), Text = CellText(cell), Element = cell, Parent = parent, Tap = tap },
                (cell as ViewCell)?.View, depth);
        }

        private static string CellText(Cell cell) =>
            cell is TextCell text ? (string.IsNullOrEmpty(text.Detail) ? text.Text : text.Text + " | " + text.Detail) : null;

        private void DrawItems(ItemsView items, int depth, Target parent)
        {
            Add(depth, "list", null, items, parent, null);
            if (items.ItemsSource == null)
                return;
            foreach (var data in items.ItemsSource)
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(data, items) : items.ItemTemplate;
                var view = template?.CreateContent() as View;
                Action tap = null;
                if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    tap = () => selectable.SelectedItem = data;
                if (view != null)
                {
                    view.BindingContext = data;
                    view.Parent = items;
                }
                DrawItem(new Target { Text = view == null ? data?.ToString() : null, Element = items, Parent = parent, Tap = tap }, view, depth + 1);
            }
        }

        /// <summary>Draws a list item: the texts of its labels joined on its line, the rest of its content below.</summary>
        private void DrawItem(Target item, View view, int depth)
        {
            var inner = new Screen { _joinTo = item };
            if (view != null)
            {
                item.Id ??= NullIfEmpty(view.AutomationId);
                inner.Walk(view, depth + 1, item);
            }
            var texts = new[] { item.Text }.Concat(inner.Targets.Where(t => t.Element is Label && t.Parent == item).Select(t => t.Text));
            item.Text = string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));
            Targets.Add(item);
            Line(depth, "-" + (item.Id == null ? "" : " #" + item.Id) + " " + item.Text);
            Targets.AddRange(inner.Targets);
            _text.Append(inner.Text);
        }

        private Target Add(int depth, string kind, string text, Element element, Target parent, Action tap, string shown = null)
        {
            var target = new Target { Id = NullIfEmpty(element?.AutomationId), Text = text, Element = element, Parent = parent, Tap = tap };
            Targets.Add(target);
            if (kind != null && !(kind == "label" && parent != null && parent == _joinTo))
                Line(depth, kind + (target.Id == null ? "" : " #" + target.Id) + ": " + (shown ?? text));
            return target;
        }

        private void Line(int depth, string line) => _text.Append(' ', depth * 2).AppendLine(line);

        private static string NullIfEmpty(string text) => string.IsNullOrEmpty(text) ? null : text;

        /// <summary>The target with the AutomationId, else the one with the text (case ignored when nothing matches exactly),
        /// else for "first/second" the target called second after the one called first (an item under its group's header).</summary>
        public Target Find(string key) => Find(Targets, key)
            ?? (key.Split('/', 2) is { Length: 2 } path && Find(Targets, path[0]) is Target first ? Find(Targets.Skip(Targets.IndexOf(first) + 1).ToList(), path[1]) : null);

        private static Target Find(List<Target> targets, string key) =>
            targets.FirstOrDefault(t => t.Id == key) ?? targets.FirstOrDefault(t => t.Text == key || (t.Text?.Split(" | ").Contains(key) ?? false))
            ?? targets.FirstOrDefault(t => string.Equals(t.Text, key, StringComparison.OrdinalIgnoreCase));
    }
}
