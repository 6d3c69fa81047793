/*
 * Represents one inbox message; BindableBase lets Status and Order raise PropertyChanged when set,
 * so bound views refresh on those two, while the other auto-properties raise nothing.
 */
using Prism.Mvvm;

namespace TalroNor.Common.DTOs
{
    public class InboxMessageDTO
        : BindableBase
    {
        private int _status;
        private string _order;

        public string Id { get; set; }
        public int Status
        {
            get { return _status; }
            // Prism's SetProperty assigns and raises PropertyChanged only when the new value
            // differs from the stored one, so setting the same status twice notifies once.
            set { SetProperty(ref _status, value); }
        }

        public string Rt { get; set; }
        public string SendDate { get; set; }
        public string Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value); }
        }

        public string Title { get; set; }
        public string Text { get; set; }
        public int ActionType { get; set; }
        public string ActionParams { get; set; }
        public string Image { get; set; }
        public string Hash { get; set; }
        public string PaxID { get; set; }
    }
}
