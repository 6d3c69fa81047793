/*
 * Presents the notification service's inbox and keeps this page in step with it. InboxMessages
 * hands out the service's own collection, and the service's property changes either refresh the
 * badge or re-announce the list. Opening a message marks it read. Then, when its ActionParams JSON
 * holds an absolute rm link, the link is passed to the application as an app link request.
 * Deleting asks the service to remove the message by id.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.DTOs;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Notifications;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Models.Pushwoosh.Response;
using TalroNor.Resources;
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The push inbox: the participant's messages with the unread count as badge. A tapped message
    /// is marked read and its link (rm) opened as an app link; a deleted one stays hidden.
    /// </summary>
    public class InboxViewModel : ViewModelBase
    {
        readonly IAppNotificationsService _appNotificationsService;
        readonly IAppLoggerService _appLoggerService;

        public ObservableCollection<InboxMessageDTO> InboxMessages => _appNotificationsService.InboxMessages;

        public DelegateCommand<InboxMessageDTO> OpenMessageCommand { get; }
        public DelegateCommand<InboxMessageDTO> DeleteMessageCommand { get; }

        public InboxViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IAppNotificationsService appNotificationsService, IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNotificationsService = appNotificationsService;
            _appLoggerService = appLoggerService;
            Title = TextResources.Inbox;
            // Set once here, because the change handler only reacts to later changes.
            InboxBadgeNumber = _appNotificationsService.MessagesCount;
            // The service holds this handler, and with it this view model, until Destroy removes
            // it.
            _appNotificationsService.PropertyChanged += OnNotificationsChanged;
            // These commands have no ObservesCanExecute, so they stay enabled while other taps are
            // blocked.
            OpenMessageCommand = new DelegateCommand<InboxMessageDTO>(async message => await RunSafe(OpenMessage(message)));
            DeleteMessageCommand = new DelegateCommand<InboxMessageDTO>(async message => await RunSafe(_appNotificationsService.RemoveMessage(message?.Id)));
        }

        protected override async Task LoadElements()
        {
            _appLoggerService.AddNavigationEntry(Screens.Inbox);
            await _appNotificationsService.LoadData();
        }

        void OnNotificationsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two service properties matter; a replaced InboxMessages collection is
            // re-raised so bindings pick up the new one.
            if (e.PropertyName == nameof(IAppNotificationsService.MessagesCount))
                InboxBadgeNumber = _appNotificationsService.MessagesCount;
            else if (e.PropertyName == nameof(IAppNotificationsService.InboxMessages))
                RaisePropertyChanged(nameof(InboxMessages));
        }

        async Task OpenMessage(InboxMessageDTO message)
        {
            if (message == null)
                return;
            // Marked read first, so a message without a usable link still counts as read.
            await _appNotificationsService.ReadMessage(message.Id);
            // Missing ActionParams means no link; otherwise the JSON is parsed and its rm value
            // taken.
            var link = string.IsNullOrEmpty(message.ActionParams) ? null : JsonConvert.DeserializeObject<ActionParams>(message.ActionParams)?.rm;
            // A null or relative link fails TryCreate, and nothing opens.
            if (Uri.TryCreate(link, UriKind.Absolute, out var uri))
                Application.Current.SendOnAppLinkRequestReceived(uri);
        }

        public override void Destroy()
        {
            base.Destroy();
            _appNotificationsService.PropertyChanged -= OnNotificationsChanged;
        }
    }
}
