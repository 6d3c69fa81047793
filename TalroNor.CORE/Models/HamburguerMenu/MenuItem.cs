/*
 * Bindable menu entry with display text, key, icon and style strings, a tap command, and three
 * notifying properties: IconNumber, BadgeNumber and IsSelected.
 */
using Prism.Commands;
using Prism.Mvvm;
using Xamarin.Forms;

namespace TalroNor.CORE.Models.HamburguerMenu
{
    public class MenuItem : BindableBase
    {
        private bool _isSelected;
        public string Title { get; set; }
        public string Key { get; set; }
        public string Icon { get; set; }
        private string _iconNumber;
        public string IconNumber
        {
            get
            {
                return _iconNumber;
            }
            set
            {
                // SetProperty notifies only on a change; the next call raises IconNumber again
                // regardless.
                SetProperty(ref _iconNumber, value);
                RaisePropertyChanged(nameof(IconNumber));
            }
        }
        public string ItemTextColor { get; set; }
        public FontAttributes ItemFontAttribute { get; set; }
        public string ItemFontSize { get; set; }
        public string ItemFontFamily { get; set; }
        public string ItemBackgroundColor { get; set; }
        public string ItemHeight { get; set; }
        public string ItemCharacterSpacing { get; set; }
        private int _badgeNumber;
        public int BadgeNumber
        {
            get
            {
                return _badgeNumber;
            }
            set
            {
                SetProperty(ref _badgeNumber, value);
                // ShowBadge is computed from _badgeNumber, so it is raised here so that bindings
                // refresh.
                RaisePropertyChanged(nameof(ShowBadge));
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        public bool ShowBadge
        {
            get
            {
                // Example: a BadgeNumber of 3 gives true, while 0 or any negative number gives
                // false.
                return _badgeNumber > 0;
            }
        }

        /// <summary>
        /// The style properties and this command are plain auto-properties, so changing them after
        /// binding raises nothing.
        /// </summary>
        public DelegateCommand IconTappedCommand { get; set; }
    }
}
