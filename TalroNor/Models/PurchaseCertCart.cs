/*
 * One cart line for buying a certificate: its id, amount text, quantity and description.
 */
namespace TalroNor.Models
{
    public class PurchaseCertCart
    {
        public int CertID { get; set; }
        public string Amount { get; set; }
        public int Quantity { get; set; }
        public string Description { get; set; }
    }
}
