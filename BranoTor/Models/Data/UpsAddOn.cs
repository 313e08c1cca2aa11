/*
 * An add-on built from a plain AddOn that takes its price and quantity limit from the first of its
 * packages. When selected, it writes its id and chosen quantity to the quote items.
 */
using System.Linq;
using BranoTor.Models.Constants;
using BranoTor.Models.Helper.Interfaces;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// Power backup unit, bought once-off in a quantity up to the first package's maximum, each at
    /// that package's price.
    /// </summary>
    public class UpsAddOn : AddOn
    {
        public UpsAddOn(IQuantityHelper quantityHelper, AddOn addOn) : base(addOn)
        {
            AddOnQuantity = quantityHelper;
            // A null or empty package list leaves Price and MaxAmount at 0.
            var package = Packages?.FirstOrDefault();
            Price = package?.Price ?? 0;
            MaxAmount = package?.MaxAmount ?? 0;
        }

        public IQuantityHelper AddOnQuantity { get; }

        public int MaxAmount { get; }

        private decimal price;
        public decimal Price
        {
            get => price;
            set => SetProperty(ref price, value, DataModelParams.Price);
        }

        public override void AddItemToAddOnItems()
        {
            // When unselected, nothing is added. When selected, two items are added; for example,
            // a quantity of 2 gives the value "2" under the quantity name.
            if (IsSelected)
            {
                AddOnItems.Add(new Item { Name = QuoteConstants.SCFTTHUPS, Value = AddOnId });
                AddOnItems.Add(new Item { Name = QuoteConstants.SCFTTHUPSQty, Value = AddOnQuantity.Quantity.ToString() });
            }
        }
    }
}
