// Touches and typing, one command a line: show, tap, type, pick, toggle, select, back, answer, link,
// photo, finger, where, identity, outbox, quit. Each runs on the UI thread as the phone would deliver it.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TalroNor.Host
{
    public partial class HostApp
    {
        /// <summary>
        /// Turns each host command into an action on the top layer of the current screen. Execute
        /// dispatches by verb, and each handler returns null on success or a reason text. Tap looks
        /// first for a button by text or name, then for other elements by name, command or label
        /// text, and fires a matching span's or the nearest ancestor's tap recognizer. Type and
        /// pick split their argument at the longest leading words that name a field. Photo, finger,
        /// identity and where only write a file under the device folder's host directory. Tap,
        /// select and back refuse to act while a dialog is open.
        /// </summary>
        private static bool Same(string a, string b) => string.Equals(Screen.Flat(a), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Runs one command; returns a reason when it cannot be done.</summary>
        private string Execute(string verb, string arg)
        {
            switch (verb)
            {
                case "show": return null;
                case "tap": return Tap(arg);
                case "type": return Type(arg);
                case "pick": return Pick(arg);
                case "toggle": return Toggle(arg);
                case "select": return Select(arg);
                case "back": return Back();
                case "answer": return Answer(arg);
                case "link": Application.Current.SendOnAppLinkRequestReceived(new Uri(arg)); return null;
                case "photo": return HostFile("next-photo", Path.GetFullPath(arg), File.Exists(arg) ? null : "no such file: " + arg);
                case "finger": return HostFile("finger", arg, arg == "yes" || arg == "no" ? null : "finger yes|no");
                case "identity": return HostFile("identity", arg, arg.Split(' ').Length >= 4 ? null : "identity PROVIDER EMAIL FIRST LAST [BIRTHDAY]");
                case "where": return HostFile("location", arg, arg.Split(' ').Length == 2 ? null : "where LAT LNG");
                default: return "unknown command: " + verb;
            }
        }

        private string HostFile(string name, string content, string error)
        {
            if (error != null) return error;
            var dir = Path.Combine(DeviceFolder, "host");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), content);
            return null;
        }

        private static bool Enabled(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsEnabled) return false;
            return true;
        }

        private string Tap(string target)
        {
            if (Screen.DialogOpen) return "a dialog is open: answer it";
            var elements = Screen.Elements(Screen.TopLayer()).ToList();
            var button = elements.FirstOrDefault(e => (e is Button b && (Same(b.Text, target) || Same(Screen.NameOf(b), target)))
                                                     || (e is ImageButton ib && (Same(Screen.NameOf(ib), target) || Same(Screen.Source(ib.Source), target))));
            if (button != null)
            {
                if (!Enabled(button)) return target + " is disabled";
                if (button is Button b) b.SendClicked(); else ((ImageButton)button).SendClicked();
                return null;
            }
            var hit = elements.FirstOrDefault(e => Same(Screen.NameOf(e), target) || Same(Screen.CommandName(e), target))
                      ?? elements.FirstOrDefault(e => e is Label l && Same(Screen.TextOf(l), target))
                      ?? elements.FirstOrDefault(e => e is Label l && l.FormattedText != null && l.FormattedText.Spans.Any(s => s.GestureRecognizers.Any() && Screen.Flat(s.Text).IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0))
                      ?? elements.FirstOrDefault(e => e is Label l && Screen.Flat(Screen.TextOf(l)).IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0);
            if (hit == null) return "nothing to tap: " + target;
            if (hit is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                                                                         && Screen.Flat(s.Text).IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0);
                if (span != null)
                {
                    span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
                    return null;
                }
            }
            for (Element e = hit; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    if (!Enabled(view)) return target + " is disabled";
                    tap.SendTapped(view);
                    return null;
                }
            }
            return target + " does not respond to a tap";
        }

        private T Find<T>(string name, Func<T, string[]> names) where T : Element
            => Screen.Elements(Screen.TopLayer()).OfType<T>().FirstOrDefault(e => names(e).Any(n => Same(n, name)));

        /// <summary>Splits "NAME VALUE" where the name may hold spaces (a placeholder such as
        /// "Email Address"): the longest leading words that name an element of the kind.</summary>
        private (T element, string value) Named<T>(string arg, Func<T, string[]> names) where T : Element
        {
            var words = arg.Split(' ');
            for (var n = words.Length; n >= 1; n--)
            {
                var element = Find(string.Join(" ", words.Take(n)), names);
                if (element != null) return (element, string.Join(" ", words.Skip(n)));
            }
            return (null, null);
        }

        private static void Focus(VisualElement e, bool focused) => e.SetValue(VisualElement.IsFocusedPropertyKey, focused);

        private string Type(string arg)
        {
            var (entry, text) = Named<Entry>(arg, e => new[] { Screen.NameOf(e), e.Placeholder });
            var (editor, editorText) = Named<Editor>(arg, e => new[] { Screen.NameOf(e), e.Placeholder });
            var field = (InputView)entry ?? editor;
            text = entry != null ? text : editorText;
            if (field == null) return "no field named in: " + arg;
            if (!Enabled(field)) return "the field is disabled";
            Focus(field, true);
            field.Text = text;
            Focus(field, false);
            return null;
        }

        private string Pick(string arg)
        {
            var (picker, value) = Named<Picker>(arg, p => new[] { Screen.NameOf(p), p.Title });
            if (picker != null)
            {
                var index = picker.Items.ToList().FindIndex(i => Same(i, value));
                if (index < 0) return $"no item {value}: " + string.Join(", ", picker.Items);
                Focus(picker, true);
                picker.SelectedIndex = index;
                Focus(picker, false);
                return null;
            }
            DatePicker date;
            (date, value) = Named<DatePicker>(arg, p => new[] { Screen.NameOf(p) });
            if (date == null) return "no picker named in: " + arg;
            if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return "not a date: " + value;
            Focus(date, true);
            date.Date = d;
            Focus(date, false);
            return null;
        }

        private string Toggle(string name)
        {
            var element = Screen.Elements(Screen.TopLayer()).FirstOrDefault(e => Screen.IsToggle(e) is var t && t != null && (Same(t.Value.label, name) || Same(t.Value.path, name)));
            if (element == null) return "nothing to toggle: " + name;
            if (!Enabled(element)) return name + " is disabled";
            switch (element)
            {
                case Switch s: s.IsToggled = !s.IsToggled; break;
                case RadioButton r: r.IsChecked = true; break;
                default:
                    var p = element.GetType().GetProperty("IsChecked");
                    p.SetValue(element, !(bool)p.GetValue(element));
                    break;
            }
            return null;
        }

        private string Select(string text)
        {
            if (Screen.DialogOpen) return "a dialog is open: answer it";
            foreach (var list in Screen.Elements(Screen.TopLayer()).Where(e => e is ItemsView || e is ListView).ToList())
            {
                foreach (var (group, item, view) in Screen.Items(list).Where(i => i.item != null))
                {
                    if (!Screen.ItemText(view).Contains(text, StringComparison.OrdinalIgnoreCase)) continue;
                    if (view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                        tap.SendTapped(view);
                    else if (list is ListView lv)
                    {
                        var groupIndex = group == null ? 0 : IndexOf(lv.ItemsSource, group);
                        var index = IndexOf(group as IEnumerable ?? lv.ItemsSource, item);
                        lv.NotifyRowTapped(groupIndex, index, null);
                    }
                    else if (list is SelectableItemsView sv) sv.SelectedItem = item;
                    else if (list is CarouselView cv) cv.CurrentItem = item;
                    return null;
                }
            }
            return "no item with " + text;
        }

        private static int IndexOf(IEnumerable source, object item)
        {
            var i = 0;
            foreach (var x in source) { if (Equals(x, item)) return i; i++; }
            return -1;
        }

        private string Back()
        {
            if (Screen.DialogOpen) return "a dialog is open: answer it";
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed()) _ = PopupNavigation.Instance.PopAsync();
                return null;
            }
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) _ = main.Navigation.PopModalAsync();
                return null;
            }
            if (!main.SendBackButtonPressed()) Console.WriteLine(">> The app went to the background.");
            return null;
        }

        private string Answer(string button)
        {
            var alert = Screen.Alerts.FirstOrDefault();
            if (alert != null)
            {
                if (!Same(alert.Accept, button) && !Same(alert.Cancel, button)) return $"the dialog has no button {button}";
                Screen.Alerts.Remove(alert);
                alert.SetResult(Same(alert.Accept, button));
                return null;
            }
            var sheet = Screen.Sheets.FirstOrDefault();
            if (sheet == null) return "no dialog is open";
            var choice = sheet.Buttons.Concat(new[] { sheet.Cancel, sheet.Destruction }).FirstOrDefault(b => Same(b, button));
            if (choice == null) return $"the dialog has no button {button}";
            Screen.Sheets.Remove(sheet);
            sheet.SetResult(choice);
            return null;
        }

        private string Outbox()
        {
            using (var client = new HttpClient())
                return client.GetStringAsync(BackendUrl + "/outbox").GetAwaiter().GetResult();
        }
    }
}
