/*
 * Loads every Contentful FAQ entry into _allQuestions, flattening each rich-text answer to a
 * string, and publishes a filtered copy through OriginalFAQList. Search and ToggleAnswer both
 * rebuild that copy from _allQuestions, and both reuse _searchText as the filter, so a reload or a
 * toggle keeps the current search. No item is changed in place: a toggle swaps in a new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Helpers;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The FAQ from Contentful; the search narrows the questions shown and a tapped question shows
    /// or hides its answer.
    /// </summary>
    public class FAQViewModel : ViewModelBase
    {
        readonly IContentfulService _contentfulService;
        /// <summary>
        /// The unfiltered master list; OriginalFAQList is always a new list built from it, so each
        /// assignment raises PropertyChanged.
        /// </summary>
        List<FAQDTOAlternative> _allQuestions = new List<FAQDTOAlternative>();
        List<FAQDTOAlternative> _originalFAQList = new List<FAQDTOAlternative>();
        string _searchText = string.Empty;

        public List<FAQDTOAlternative> OriginalFAQList
        {
            get => _originalFAQList;
            set => SetProperty(ref _originalFAQList, value);
        }

        public DelegateCommand CloseViewCommand { get; }
        public DelegateCommand<string> SearchBarCommand { get; }
        public DelegateCommand<FAQDTOAlternative> QuestionSelectedCommand { get; }

        public FAQViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IContentfulService contentfulService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _contentfulService = contentfulService;
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
            SearchBarCommand = new DelegateCommand<string>(Search);
            QuestionSelectedCommand = new DelegateCommand<FAQDTOAlternative>(ToggleAnswer);
        }

        protected override async Task LoadElements()
        {
            var entries = await _contentfulService.GetEntries<FAQDTO>(ContentfulAPI.FAQ_ID);
            // A null answer, or a converter result without a DocumentBody key, becomes an empty
            // string.
            _allQuestions = entries.Select(faq => new FAQDTOAlternative
            {
                Question = faq.Question,
                Answer = faq.Answer == null ? string.Empty
                    : ContentfulHelper.DocumentToStringConverter(faq.Answer.Content).TryGetValue("DocumentBody", out var body) ? body : string.Empty
            }).ToList();
            Search(_searchText);
        }

        /// <summary>Keeps the questions whose question or answer holds the text, ignoring case.</summary>
        void Search(string text)
        {
            _searchText = text?.Trim() ?? string.Empty;
            OriginalFAQList = _allQuestions.Where(faq => Holds(faq.Question) || Holds(faq.Answer)).ToList();
        }

        /// <summary>
        /// An empty search text is found at index 0 of any non-null string, so an empty search
        /// keeps every question. A null value gives null &gt;= 0, which is false.
        /// </summary>
        bool Holds(string value) => value?.IndexOf(_searchText, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// FAQDTOAlternative raises no change, so the tapped question is replaced by a copy with its
        /// answer shown or hidden, and the list is drawn again.
        /// </summary>
        void ToggleAnswer(FAQDTOAlternative faq)
        {
            if (faq == null)
                return;
            var toggled = new FAQDTOAlternative { Question = faq.Question, Answer = faq.Answer, ShowAnswer = !faq.ShowAnswer };
            // Items are matched by reference, so only the tapped instance is replaced, even if
            // another question has the same text.
            _allQuestions = _allQuestions.Select(item => item == faq ? toggled : item).ToList();
            Search(_searchText);
        }
    }
}
