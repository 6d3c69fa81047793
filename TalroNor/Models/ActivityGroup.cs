/*
 * Collapsible list section of ActivityData under a header with a name, date, details link and
 * category type. Setting IsExpanded also raises a change notice for Chevron, so bindings swap the
 * icon resource.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace TalroNor.Models
{
    public class ActivityGroup : ObservableCollection<ActivityData>
    {
        /// <summary>
        /// Sections start collapsed, so Chevron first returns IconChevronDown.
        /// </summary>
        private bool _isExpanded = false;
        public string Name { get; set; }
        public string Date { get; set; }
        public string DetailsLink { get; set; }
        public string CategoryType { get; set; }
        public DelegateCommand HeaderTappedCommand { get; set; }
        // Toggles the expansion of the list and updates the Chevron icon
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsExpanded)));
                // Chevron has no setter and is computed from IsExpanded, so it needs its own
                // notice; both notices fire on every set, even when the value is unchanged.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Chevron)));
            }
        }
        // Gets the appropriate icon based on the expansion state of the list
        public object Chevron
        {
            get
            {
                if (!IsExpanded)
                {
                    // Both icon keys must exist in Application.Current.Resources, or the
                    // dictionary indexer throws KeyNotFoundException.
                    return Application.Current.Resources["IconChevronDown"];
                }
                else
                {
                    return Application.Current.Resources["IconChevronUp"];
                }
            }
        }

        /// <summary>
        /// The section starts with the items of activityData, and HeaderTappedCommand stays null
        /// until a caller assigns it.
        /// </summary>
        public ActivityGroup(string name, string date, string detailsLink, string categoryType, ObservableCollection<ActivityData> activityData) : base(activityData)
        {
            Name = name;
            Date = date;
            DetailsLink = detailsLink;
            CategoryType = categoryType;
        }
    }
}
