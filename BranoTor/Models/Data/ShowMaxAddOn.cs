using System.Linq;
using BranoTor.Models.Constants;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// Video streaming add-on built from a plain AddOn, priced from its first package.
    /// </summary>
    public class ShowMaxAddOn : AddOn
    {
        public ShowMaxAddOn(AddOn addOn) : base(addOn)
        {
            Price = Packages?.FirstOrDefault()?.Price ?? 0;
        }

        private decimal price;
        public decimal Price
        {
            get => price;
            set => SetProperty(ref price, value, DataModelParams.Price);
        }

        public override void AddItemToAddOnItems()
        {
            if (IsSelected)
            {
                AddOnItems.Add(new Item { Name = QuoteConstants.ShowMax, Value = AddOnId });
            }
        }
    }
}
