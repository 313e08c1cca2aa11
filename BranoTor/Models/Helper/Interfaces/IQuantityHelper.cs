/*
 * Declares a settable Quantity with step-up and step-down methods.
 */
namespace BranoTor.Models.Helper.Interfaces
{
    public interface IQuantityHelper
    {
        int Quantity { get; set; }

        void IncrementQuantity();

        void DecrementQuantity();
    }
}
