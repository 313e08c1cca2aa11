using System.Collections.Generic;
using Newtonsoft.Json;
using BranoTor.Enums;
using BranoTor.Models.Constants;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// The quote built up along the journey and sent to the server. The address, account, contact,
    /// mode and contract term are local only; what is sent is the customer numbers, the contact
    /// number, the items and the attachments.
    /// </summary>
    public class Quote
    {
        [JsonIgnore]
        public Address Address { get; set; }

        [JsonIgnore]
        public Account Account { get; set; }

        [JsonIgnore]
        public Contact Contact { get; set; }

        [JsonIgnore]
        public Mode Mode { get; set; }

        [JsonIgnore]
        public string SelectedContractTerm { get; set; }

        public string ContactNumber { get; set; }

        public string ServiceCustomerNumber { get; set; }

        public string BillingCustomerNumber { get; set; }

        public string OwnerCustomerNumber { get; set; }

        public string Comments { get; set; }

        public string CreateQuoteComment { get; set; }

        public string QueueName { get; set; }

        public string ConvertFlag { get; set; }

        /// <summary>
        /// The photos as a JSON list of attachments.
        /// </summary>
        public string Attachments { get; set; }

        public List<Item> Items { get; set; } = new List<Item>();

        /// <summary>
        /// Rebuilds Items: the package, each selected add-on's items and the selected interim
        /// package. Any argument may be null.
        /// </summary>
        public void IncludeAllAddOns(VoipAddOn voip, UpsAddOn ups, LteAddOn lte, ShowMaxAddOn showMax, Package package, InterimPackage interim)
        {
            Items = new List<Item>();

            if (package != null)
            {
                Items.Add(new Item { Name = QuoteConstants.SCPackage, Value = package.Id });
            }

            foreach (AddOn addOn in new AddOn[] { voip, ups, lte, showMax })
            {
                if (addOn == null)
                    continue;

                addOn.RemoveAddOn();
                addOn.AddItemToAddOnItems();
                Items.AddRange(addOn.AddOnItems);
            }

            var interimItem = interim?.GetInterimPackageItem();
            if (interimItem != null)
            {
                Items.Add(interimItem);
            }
        }
    }
}
