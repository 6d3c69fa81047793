/*
 * One award transaction for a participant: amount, expiration date, status and type, most paired
 * with a numeric id. It also holds the recipient's name and email, product and sale item ids, and
 * the transaction text and date as strings.
 */
namespace ZalteRio.Models.MyProfile
{
    public class TransactionAwardDTOResponse
    {
        /// <summary>
        /// awardAmount is an int, so fractional amounts cannot be held.
        /// </summary>
        public int awardAmount { get; set; }
        public int awardAmountId { get; set; }
        public string awardExpirationDate { get; set; }
        public int awardExpirationDateId { get; set; }
        public string awardStatus { get; set; }
        public int awardStatusId { get; set; }
        public string awardType { get; set; }
        public int discretionaryId { get; set; }
        public string emailAddress { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public int paxId { get; set; }
        public int productId { get; set; }
        public int saleItemId { get; set; }
        public string transaction { get; set; }
        public string transactionDate { get; set; }
    }
}
