/*
 * Holds a counter that notifies on change; the step methods move it by one through the setter, so
 * each step raises a notification.
 */
using BranoTor.Models.Data;
using BranoTor.Models.Helper.Interfaces;

namespace BranoTor.Models.Helper.Implementations
{
    public class QuantityHelper : BaseDataModel, IQuantityHelper
    {
        private int _quantity;
        public int Quantity { 
            get => _quantity;
            set
            {
                if (_quantity == value)
                    return;

                _quantity = value;
                OnPropertyChanged(DataModelParams.Quantity);
            }
        }

        public void DecrementQuantity()
        {
            // There is no lower bound, so decrementing from 0 gives -1.
            Quantity--;
        }

        public void IncrementQuantity()
        {
            Quantity++;
        }
    }
}
