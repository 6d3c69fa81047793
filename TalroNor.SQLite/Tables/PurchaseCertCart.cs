/*
 * Defines a cart line for a certificate purchase. Insert checks rows by certificateCategoryId,
 * comparing Quantity with MaxCertQuantity, while DeleteFrom.DeleteCertItem matches rows by Amount.
 */
using SQLite;

namespace TalroNor.SQLite.Tables
{
    public class PurchaseCertCart
    {
        [PrimaryKey, AutoIncrement]
        public int? CertID { get; set; }

        public double Amount { get; set; }

        public double DiscountAmount { get; set; }

        public int Quantity { get; set; }

        public int certificateCategoryId { get; set; }

        public string Description { get; set; }

        public string MinusIcon { get; set; }

        public string PlusIcon { get; set; }

        public int MaxCertQuantity { get; set; }
    }
}
