/*
 * Declares an inbox service that raises property change notifications. It exposes a bindable
 * message collection and a count, plus asynchronous operations, two of them addressed by message
 * id. ReadDeeplinkNotification returns its data as a dictionary of objects keyed by string.
 */
using TalroNor.Common.DTOs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.Common.Services.Notifications
{
    public interface IAppNotificationsService 
        : INotifyPropertyChanged
    {
        int MessagesCount { get; }
        ObservableCollection<InboxMessageDTO> InboxMessages { get; set; }


        Task ClearInboxData();
        Task LoadData();
        Task Register();
        Task Unregister();
        Task ReadMessage(string id);
        Task RemoveMessage(string id);
        Task<Dictionary<string, object>> ReadDeeplinkNotification();
    }
}
