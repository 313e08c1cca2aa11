/*
 * Wraps an AddOn as an LTE backup offer with a price, a selected package and a contract term taken
 * from its packages.
 */
namespace BranoTor.Models.Data
{
    public class LteAddOn : AddOn
    {
        private decimal price;
        public decimal Price
        {
            get => price;
            set => SetProperty( ref price, value, DataModelParams.Price );
        }

        private AddOnPackage selectedPackage;
        public AddOnPackage SelectedPackage
        {
            get => selectedPackage;
            set => SetProperty( ref selectedPackage, value, DataModelParams.SelectedPackage );
        }

        public LteAddOn(AddOn addOn ) : base( addOn )
        {
            // Price is copied only when there is exactly one package; otherwise it stays zero.
            if( Packages != null && Packages.Count == 1 )
            {
                Price = Packages[ 0 ].Price;
            }
        }

        public string ContractTerm
        {
            get
            {
                // Only the first package's term counts; a null or empty list gives "".
                if( Packages != null && Packages.Count > 0 )
                {
                    return Packages[ 0 ].ContractTerm;
                }

                return "";
            }
        }

        public override void AddItemToAddOnItems()
        {
            // Each call while selected appends another Item to AddOnItems.
            if( IsSelected )
            {
                AddOnItems.Add( new Item
                {
                    Name = "SC LTEBackupPackage",
                    Value = AddOnId
                } );
            }
        }
    }
}
