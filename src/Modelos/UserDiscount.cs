/*
 * Pairs a purchase-type string, TyePurchase, with a double Discount.
 */
namespace Modelos
{
    public class UserDiscount
    {
        public string TyePurchase { get; set; }
        public double Discount { get; set; }
    }
}
