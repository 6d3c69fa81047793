// The phone's screen as text: the visible page, then any popup or dialog on top; and finding what
// a touch hits by its text or name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalroNor.Host
{
    public class Screen
    {
        public readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        public readonly List<ActionSheetArguments> Sheets = new List<ActionSheetArguments>();
        public readonly List<string> Toasts = new List<string>();

        /// <summary>Item views made from list templates, kept per list and item.</summary>
        private readonly Dictionary<object, Dictionary<object, View>> _itemViews = new Dictionary<object, Dictionary<object, View>>();

        public bool DialogOpen => Alerts.Count > 0 || Sheets.Count > 0;

        /// <summary>The page the user sees under any popup: top modal, then detail, current tab,
        /// top of the navigation stack; the flyout menu when it is open.</summary>
        public static Page VisiblePage()
        {
            var page = Application.Current?.MainPage;
            if (page == null) return null;
            page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            while (true)
            {
                switch (page)
                {
                    case FlyoutPage f: page = f.IsPresented ? f.Flyout : f.Detail; break;
                    case NavigationPage n when n.CurrentPage != null: page = n.CurrentPage; break;
                    case TabbedPage t when t.CurrentPage != null: page = t.CurrentPage; break;
                    default: return page;
                }
            }
        }

        /// <summary>Every page that is on screen (for appearing/disappearing).</summary>
        public static IEnumerable<Page> ShownPages()
        {
            var page = Application.Current?.MainPage;
            if (page == null) yield break;
            page = page.Navigation.ModalStack.LastOrDefault() ?? page;
            while (page != null)
            {
                yield return page;
                switch (page)
                {
                    case FlyoutPage f:
                        if (f.IsPresented) yield return f.Flyout;
                        page = f.Detail; break;
                    case NavigationPage n: page = n.CurrentPage; break;
                    case TabbedPage t: page = t.CurrentPage; break;
                    default: page = null; break;
                }
            }
            foreach (var popup in PopupNavigation.Instance.PopupStack) yield return popup;
        }

        /// <summary>The layer a touch reaches: the top popup, else the visible page.</summary>
        public Page TopLayer() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? VisiblePage();

        public string Render()
        {
            var sb = new StringBuilder();
            var page = VisiblePage();
            if (page != null) RenderPage(sb, "Page", page);
            foreach (var popup in PopupNavigation.Instance.PopupStack) RenderPage(sb, "Popup", popup);
            if (Acr.UserDialogs.UserDialogs.Instance.LoadingTitle is string loading) sb.AppendLine($"== Loading \"{loading}\"");
            foreach (var toast in Toasts) sb.AppendLine($"== Toast: {Flat(toast)}");
            Toasts.Clear();
            foreach (var a in Alerts)
                sb.AppendLine($"== Dialog \"{Flat(a.Title)}\": {Flat(a.Message)}" + (a.Cancel != null ? $" [{a.Cancel}]" : "") + (a.Accept != null ? $" [{a.Accept}]" : ""));
            foreach (var s in Sheets)
                sb.AppendLine($"== Dialog \"{Flat(s.Title)}\":" + string.Concat(s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null).Select(b => $" [{b}]")));
            return sb.ToString();
        }

        private HashSet<string> _sharedLabels = new HashSet<string>();

        private void RenderPage(StringBuilder sb, string kind, Page page)
        {
            _sharedLabels = new HashSet<string>(Elements(page).OfType<RadioButton>().GroupBy(r => r.Content?.ToString()).Where(g => g.Count() > 1).Select(g => g.Key ?? ""));
            sb.AppendLine($"== {kind} {page.GetType().Name}" + (string.IsNullOrEmpty(page.Title) ? "" : $" \"{Flat(page.Title)}\""));
            foreach (var child in Children(page)) RenderElement(sb, child);
        }

        public static string Flat(string text) => text == null ? "" : Regex.Replace(text, @"\s*[\r\n]+\s*", " ").Trim();

        private void RenderElement(StringBuilder sb, Element e)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            var line = Describe(e);
            if (line != null) sb.AppendLine(line);
            if (e is Xamarin.Forms.Maps.Map map)
                foreach (var pin in map.Pins) sb.AppendLine($"Pin: {pin.Label} | {pin.Address}");
            if (e is ItemsView || e is ListView)
            {
                if ((e as ListView)?.Header is View header) RenderElement(sb, header);
                foreach (var (group, item, view) in Items(e))
                    sb.AppendLine((item == null ? "Group: " : "Item: ") + ItemText(view));
                if ((e as ListView)?.Footer is View footer) RenderElement(sb, footer);
                return;
            }
            if (e is Picker || e is DatePicker || IsToggle(e) != null || e is Button) return;
            foreach (var child in Children(e)) RenderElement(sb, child);
        }

        public static IEnumerable<Element> Children(Element e)
        {
            if (e is ItemsView || e is ListView) return Enumerable.Empty<Element>();
            return e.LogicalChildren;
        }

        public static string NameOf(Element e)
        {
            if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
            for (var scope = e; scope != null; scope = scope.Parent)
            {
                if (NameScope.GetNameScope(scope) is NameScope ns)
                {
                    var names = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(ns) as IDictionary;
                    if (names != null)
                        foreach (DictionaryEntry entry in names)
                            if (ReferenceEquals(entry.Value, e)) return (string)entry.Key;
                }
            }
            return null;
        }

        /// <summary>The name of the command a tap on the element runs (its binding path), so that
        /// icons without text can be touched: e.g. ToggleMenuCommand.</summary>
        public static string CommandName(Element e)
        {
            var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap == null ? null : BindingPath(tap, TapGestureRecognizer.CommandProperty);
        }

        /// <summary>The last part of the path a property is bound to (e.g. SwitchOffers), or null.</summary>
        public static string BindingPath(BindableObject target, BindableProperty property)
        {
            var context = typeof(BindableObject).GetMethod("GetContext", BindingFlags.NonPublic | BindingFlags.Instance)
                ?.Invoke(target, new object[] { property });
            var binding = context?.GetType().GetField("Binding")?.GetValue(context);
            var path = (binding as Binding)?.Path ?? (binding as TemplateBinding)?.Path;
            return path?.Split('.').Last();
        }

        public static string TextOf(Label label)
            => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        public static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case null: return null;
                default: return source.GetType().Name;
            }
        }

        /// <summary>A toggle's state, label (its x:Name or text, else the path its state is bound
        /// to) and that path, which tells apart radio buttons that share a text.</summary>
        public static (bool on, string label, string path)? IsToggle(Element e)
        {
            switch (e)
            {
                case Switch s:
                    var switchPath = BindingPath(s, Switch.IsToggledProperty);
                    return (s.IsToggled, NameOf(s) ?? switchPath, switchPath);
                case Xamarin.Forms.CheckBox c:
                    var checkPath = BindingPath(c, Xamarin.Forms.CheckBox.IsCheckedProperty);
                    return (c.IsChecked, NameOf(c) ?? c.GetType().GetProperty("Text")?.GetValue(c) as string ?? checkPath, checkPath);
                case RadioButton r: return (r.IsChecked, r.Content?.ToString() ?? NameOf(r), BindingPath(r, RadioButton.IsCheckedProperty));
            }
            var isChecked = e.GetType().GetProperty("IsChecked");
            if (isChecked?.PropertyType != typeof(bool) || !(e is View)) return null;
            return ((bool)isChecked.GetValue(e), NameOf(e) ?? e.GetType().GetProperty("Text")?.GetValue(e) as string, null);
        }

        private string Describe(Element e)
        {
            switch (e)
            {
                case Label l: return string.IsNullOrWhiteSpace(TextOf(l)) ? null : "Label: " + Flat(TextOf(l));
                case Button b: return "Button: " + Flat(b.Text);
                case ImageButton ib: return "Button: " + Source(ib.Source);
                case Entry en: return $"Entry {NameOf(en) ?? en.Placeholder}: " + (en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text);
                case Editor ed: return $"Editor {NameOf(ed) ?? ed.Placeholder}: {Flat(ed.Text)}";
                case Picker p: return $"Picker {NameOf(p) ?? p.Title}: " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "");
                case DatePicker d: return $"DatePicker {NameOf(d)}: " + d.Date.ToString(string.IsNullOrEmpty(d.Format) ? "d" : d.Format);
                case Image i: return Source(i.Source) is string s ? "Image: " + s : null;
                case WebView w: return "Web: " + (w.Source is UrlWebViewSource u ? u.Url : Flat(Regex.Replace((w.Source as HtmlWebViewSource)?.Html ?? "", "<[^>]+>", " ")));
            }
            if (IsToggle(e) is var t && t != null)
                return $"{(e is Switch ? "Switch" : e is RadioButton ? "RadioButton" : "CheckBox")} {t.Value.label}"
                       + (e is RadioButton && t.Value.path != null && _sharedLabels.Contains(t.Value.label) ? $" [{t.Value.path}]" : "")
                       + $": {(t.Value.on ? "on" : "off")}";
            if (e.GetType().GetProperty("ResourceId")?.GetValue(e) is string id && !string.IsNullOrEmpty(id)) return "Image: " + id;
            if (CommandName(e) is string command && !Texts(e).Any()) return "Tap: " + command;
            return null;
        }

        /// <summary>Each (group, item, view) of a list, the views made from its templates with the
        /// item as binding context and the list as parent (group headers have item == null).</summary>
        public IEnumerable<(object group, object item, View view)> Items(Element list)
        {
            var source = (list as ItemsView)?.ItemsSource ?? (list as ListView)?.ItemsSource;
            if (source == null) yield break;
            var grouped = (list as ListView)?.IsGroupingEnabled == true || (list as GroupableItemsView)?.IsGrouped == true;
            foreach (var entry in source)
            {
                if (!grouped) { yield return (null, entry, ViewFor(list, entry, false)); continue; }
                yield return (entry, null, ViewFor(list, entry, true));
                foreach (var item in (IEnumerable)entry) yield return (entry, item, ViewFor(list, item, false));
            }
        }

        private View ViewFor(Element list, object item, bool header)
        {
            if (!_itemViews.TryGetValue(list, out var views)) _itemViews[list] = views = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
            var key = header ? (object)Tuple.Create("header", item) : item;
            if (views.TryGetValue(key, out var view)) return view;
            var template = list is ListView lv ? (header ? lv.GroupHeaderTemplate : lv.ItemTemplate)
                : header ? ((GroupableItemsView)list).GroupHeaderTemplate : ((ItemsView)list).ItemTemplate;
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
            var content = template?.CreateContent();
            view = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = item?.ToString() };
            if (content is Cell c) { c.BindingContext = item; c.Parent = list; }
            view.BindingContext = item;
            if (view.Parent == null) view.Parent = list;
            views[key] = view;
            return view;
        }

        /// <summary>An item's texts joined by " | "; an item without text shows its images.</summary>
        public static string ItemText(View view)
            => string.Join(" | ", Texts(view).DefaultIfEmpty(null).First() == null ? Texts(view, true) : Texts(view));

        /// <summary>The visible texts inside a view, depth-first (image sources too when asked).</summary>
        public static IEnumerable<string> Texts(Element e, bool images = false)
        {
            if (e is VisualElement v && !v.IsVisible) yield break;
            var text = e is Label l ? TextOf(l) : e is Button b ? b.Text : images && e is Image i ? Source(i.Source) : null;
            if (!string.IsNullOrWhiteSpace(text)) yield return Flat(text);
            foreach (var child in Children(e))
                foreach (var t in Texts(child, images)) yield return t;
        }

        /// <summary>All visible elements of a layer, item views included, depth-first.</summary>
        public IEnumerable<Element> Elements(Element root)
        {
            if (root is VisualElement v && !v.IsVisible) yield break;
            yield return root;
            if (root is ItemsView || root is ListView)
            {
                foreach (var end in new[] { (root as ListView)?.Header, (root as ListView)?.Footer }.OfType<View>())
                    foreach (var e in Elements(end)) yield return e;
                foreach (var (_, _, view) in Items(root))
                    foreach (var e in Elements(view)) yield return e;
                yield break;
            }
            foreach (var child in Children(root))
                foreach (var e in Elements(child)) yield return e;
        }
    }
}
