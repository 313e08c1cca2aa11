using BranoTor.Models.Constants;
using BranoTor.Models.Enums;
using BranoTor.Models.Helper.Interfaces;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// Voice add-on: a phone, a VoIP type with its package and line count, and the settings of the
    /// type's mode (area code, or the numbers to port in).
    /// </summary>
    public class VoipAddOn : AddOn
    {
        public VoipAddOn(IQuantityHelper quantityHelper, AddOn addOn) : base(addOn)
        {
            AddOnQuantity = quantityHelper;
        }

        public IQuantityHelper AddOnQuantity { get; }

        public VoipPhone SelectedPhone { get; set; }

        public VoipType SelectedVoipType { get; set; }

        public VoipMode VoipMode { get; set; }

        public string SelectedLAC { get; set; }

        public bool HasAccount { get; set; }

        public string AccountNumber { get; set; }

        public string PortInNumber { get; set; }

        public string AccountNumberSecond { get; set; }

        public string PortInNumberSecond { get; set; }

        private decimal voipPhonePrice;
        public decimal VoipPhonePrice
        {
            get => voipPhonePrice;
            set => SetProperty(ref voipPhonePrice, value, DataModelParams.VoipPhonePrice);
        }

        private decimal totalVoipPackagePrice;
        /// <summary>
        /// The type's price plus its package price times the lines.
        /// </summary>
        public decimal TotalVoipPackagePrice
        {
            get => totalVoipPackagePrice;
            set => SetProperty(ref totalVoipPackagePrice, value, DataModelParams.TotalVoipPackagePrice);
        }

        public void SetVoipPhonePriceAndTotalVoipPackagePrice()
        {
            VoipPhonePrice = SelectedPhone?.Price ?? 0;
            TotalVoipPackagePrice = SelectedVoipType == null ? 0
                : SelectedVoipType.Price + (SelectedVoipType.SelectedVoipPackage?.Price ?? 0) * SelectedVoipType.SelectedVoipLines;
        }

        /// <summary>
        /// Adds the type, package, lines and phone when selected, with the area code for a
        /// geographic number and the account and number pairs for a port-in with an account.
        /// </summary>
        public override void AddItemToAddOnItems()
        {
            if (!IsSelected || SelectedVoipType == null)
                return;

            AddOnItems.Add(new Item { Name = QuoteConstants.SCVoip, Value = SelectedVoipType.Id });
            AddOnItems.Add(new Item { Name = QuoteConstants.SCVoIPPackage, Value = SelectedVoipType.SelectedVoipPackage?.Id });
            AddOnItems.Add(new Item { Name = QuoteConstants.SCVoIPQty, Value = SelectedVoipType.SelectedVoipLines.ToString() });
            AddOnItems.Add(new Item { Name = QuoteConstants.SCVoIPPhoneType, Value = SelectedPhone?.Id });

            if (VoipMode == VoipMode.Geographic)
            {
                AddOnItems.Add(new Item { Name = QuoteConstants.SCLacCode, Value = SelectedLAC });
            }

            if (VoipMode == VoipMode.PortIn && HasAccount)
            {
                AddOnItems.Add(new Item { Name = QuoteConstants.PortInDonorAccountNumberOne, Value = AccountNumber });
                AddOnItems.Add(new Item { Name = QuoteConstants.PortInTelephoneNumberOne, Value = PortInNumber });
                if (SelectedVoipType.SelectedVoipLines == 2)
                {
                    AddOnItems.Add(new Item { Name = QuoteConstants.PortInDonorAccountNumberTwo, Value = AccountNumberSecond });
                    AddOnItems.Add(new Item { Name = QuoteConstants.PortInTelephoneNumberTwo, Value = PortInNumberSecond });
                }
            }
        }
    }
}
