/*
 * Holds package filter labels, the matching property names and a provider key.
 */
namespace BranoTor.Constants
{
    public static class PackageConstants
    {
        public const string Provider = "Provider";
        public const string DataType = "Data Type";
        public const string ContractTerm = "Contract Term";
        public const string Bandwidth = "Bandwidth";
        public const string General = "General";
        public const string Price = "Price";
        public const string DataCap = "Data Cap";

        /// <summary>
        /// These are space-free forms of labels above: "Data Type" pairs with "DataType" and
        /// "Contract Term" with "ContractTerm", while "Provider" becomes "ProviderName".
        /// </summary>
        public const string ProviderNameProperty = "ProviderName";
        public const string DataTypeProperty = "DataType";
        public const string ContractTermProperty = "ContractTerm";

        public const string MirirexFibreKey = "Mirirex  Fibre";
    }
}
