/*
 * Holds the property names the data models pass to SetProperty for their change notifications.
 * Each value must spell its property exactly, because bindings match notifications by name. One
 * constant serves every model that has a property of that name.
 */
namespace BranoTor.Models.Data
{
    /// <summary>
    /// Names of the data models' properties, raised in their change notifications.
    /// </summary>
    public static class DataModelParams
    {
        /// <summary>
        /// Changing a value here without renaming its property leaves bindings to that property
        /// without updates.
        /// </summary>
        public const string AccountId = "AccountId";
        public const string AccountNumber = "AccountNumber";
        public const string AddOnId = "AddOnId";
        public const string AddOnItems = "AddOnItems";
        public const string CellularPhone = "CellularPhone";
        public const string ContactId = "ContactId";
        public const string ContactNumber = "ContactNumber";
        public const string ContractTerm = "ContractTerm";
        /// <summary>
        /// Package.DataType is read from JSON as data_type, but its notification still uses this
        /// name; the JSON name plays no part in notifications.
        /// </summary>
        public const string DataType = "DataType";
        public const string DateOfBirth = "DateOfBirth";
        public const string EmailAddress = "EmailAddress";
        public const string FibreStatus = "FibreStatus";
        public const string FirstName = "FirstName";
        public const string FullName = "FullName";
        public const string Gender = "Gender";
        public const string Id = "Id";
        public const string IdCountry = "IdCountry";
        public const string IdExpiry = "IdExpiry";
        public const string IdNumber = "IdNumber";
        public const string IdType = "IdType";
        public const string Inclusion = "Inclusion";
        public const string InterimPackage = "InterimPackage";
        public const string IsSelected = "IsSelected";
        public const string JobTitle = "JobTitle";
        public const string LastName = "LastName";
        public const string LteAddOn = "LteAddOn";
        public const string Name = "Name";
        public const string Notes = "Notes";
        public const string Package = "Package";
        public const string Packages = "Packages";
        public const string Phones = "Phones";
        /// <summary>
        /// Shared by Package.Price and UpsAddOn.Price.
        /// </summary>
        public const string Price = "Price";
        public const string ProviderName = "ProviderName";
        public const string Quantity = "Quantity";
        public const string Quote = "Quote";
        public const string SelectedPackage = "SelectedPackage";
        public const string SelectedValue = "SelectedValue";
        public const string ShowMaxAddOn = "ShowMaxAddOn";
        public const string Title = "Title";
        public const string TotalVoipPackagePrice = "TotalVoipPackagePrice";
        public const string Type = "Type";
        public const string Types = "Types";
        public const string UpsAddOn = "UpsAddOn";
        public const string Value = "Value";
        public const string VoipAddOn = "VoipAddOn";
        public const string VoipPhonePrice = "VoipPhonePrice";
    }
}
