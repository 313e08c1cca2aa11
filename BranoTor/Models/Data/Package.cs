/*
 * A package as the service returns it, deserialized by Json.NET and bindable: every setter goes
 * through SetProperty with the matching name from DataModelParams.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// A fibre package offered at an address. The bandwidth and data cap are read from the name,
    /// e.g. "50Mbps / 200GB".
    /// </summary>
    public class Package : BaseDataModel
    {
        private string id;
        public string Id
        {
            get => id;
            set => SetProperty(ref id, value, DataModelParams.Id);
        }

        private string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value, DataModelParams.Name);
        }

        /// <summary>
        /// Money is held as decimal, so sums such as 0.1 + 0.2 come out exactly 0.3.
        /// </summary>
        private decimal price;
        public decimal Price
        {
            get => price;
            set => SetProperty(ref price, value, DataModelParams.Price);
        }

        private string contractTerm;
        public string ContractTerm
        {
            get => contractTerm;
            set => SetProperty(ref contractTerm, value, DataModelParams.ContractTerm);
        }

        private string providerName;
        public string ProviderName
        {
            get => providerName;
            set => SetProperty(ref providerName, value, DataModelParams.ProviderName);
        }

        private string fibreStatus;
        public string FibreStatus
        {
            get => fibreStatus;
            set => SetProperty(ref fibreStatus, value, DataModelParams.FibreStatus);
        }

        private string dataType;
        /// <summary>
        /// The JSON field is data_type. The other properties need no attribute, because Json.NET
        /// matches names case-insensitively; for example, "price" fills Price.
        /// </summary>
        [JsonProperty("data_type")]
        public string DataType
        {
            get => dataType;
            set => SetProperty(ref dataType, value, DataModelParams.DataType);
        }
    }
}
