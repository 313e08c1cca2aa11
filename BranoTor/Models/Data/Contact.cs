/*
 * Holds one contact's identity, account link, personal and identity-document details for JSON
 * exchange. Each property stores into its field through the inherited SetProperty with its
 * DataModelParams entry, and Newtonsoft attributes map several properties to other JSON keys and
 * date formats.
 */
using Newtonsoft.Json;
using BranoTor.Models.Helpers;
using System;

namespace BranoTor.Models.Data
{
	public class Contact : BaseDataModel
	{
		private string contactId;
		public string ContactId
		{
			get => contactId;
			set => SetProperty( ref contactId, value, DataModelParams.ContactId );
		}

		private string contactPartyUID;
		/// <summary>
		/// Serialized under the key ContactPartyUId even though the property is named
		/// ContactNumber.
		/// </summary>
		[JsonProperty("ContactPartyUId")]
		public string ContactNumber
		{
			get => contactPartyUID;
			set => SetProperty( ref contactPartyUID, value, DataModelParams.ContactNumber );
		}

		private string accountId;
		public string AccountId
		{
			get => accountId;
			set => SetProperty( ref accountId, value, DataModelParams.AccountId );
		}

		private string accountNumber;
		public string AccountNumber
		{
			get => accountNumber;
			set => SetProperty( ref accountNumber, value, DataModelParams.AccountNumber );
		}

		private string lastName;
		public string LastName
		{
			get => lastName;
			// FullName is passed along with LastName because FullName has no field and is rebuilt
			// from both name parts; FirstName does the same.
			set => SetProperty( ref lastName, value, DataModelParams.FullName, DataModelParams.LastName );
		}

		private string firstName;
		public string FirstName
		{
			get => firstName;
			set => SetProperty( ref firstName, value, DataModelParams.FullName, DataModelParams.FirstName );
		}

		private string title;
		[JsonProperty("MM")]
		public string Title
		{
			get => title;
			set => SetProperty( ref title, value, DataModelParams.Title );
		}

		private string jobTitle;
		public string JobTitle
		{
			get => jobTitle;
			set => SetProperty( ref jobTitle, value, DataModelParams.JobTitle );
		}

		private string emailAddress;
		public string EmailAddress
		{
			get => emailAddress;
			set => SetProperty( ref emailAddress, value, DataModelParams.EmailAddress );
		}

		private string cellularPhone;
		public string CellularPhone
		{
			get => cellularPhone;
			set => SetProperty( ref cellularPhone, value, DataModelParams.CellularPhone );
		}

		/// <summary>
		/// Starts at the current date and time, so a birth date never set reads as the moment the
		/// contact was created.
		/// </summary>
		private DateTime dateOfBirth = DateTime.Now;
		/// <summary>
		/// The format string goes to CustomDateConverter as a constructor argument; it is month
		/// first here but day first on IdExpiry.
		/// </summary>
		[JsonProperty("DateofBirth")]
		[JsonConverter(typeof(CustomDateConverter), "MM/dd/yyyy")]
		public DateTime DateOfBirth
		{
			get => dateOfBirth;
			set => SetProperty( ref dateOfBirth, value, DataModelParams.DateOfBirth );
		}

		private string gender;
		public string Gender
		{
			get => gender;
			set => SetProperty( ref gender, value, DataModelParams.Gender );
		}

		/// <summary>
		/// IdType defaults to the text ID Number and IdNumber to an empty string, so both are
		/// non-null on a new contact.
		/// </summary>
		private string idType = "ID Number";
		[JsonProperty("IDType")]
		public string IdType
		{
			get => idType;
			set => SetProperty( ref idType, value, DataModelParams.IdType );
		}

		private string idNumber = "";
		[JsonProperty("IDInformation")]
		public string IdNumber
		{
			get => idNumber;
			set => SetProperty( ref idNumber, value, DataModelParams.IdNumber );
		}

		private DateTime idExpiry = DateTime.Now;
		[JsonProperty("IDExpirationDate")]
		[JsonConverter(typeof(CustomDateConverter), "dd/MM/yyyy")]
		public DateTime IdExpiry
		{
			get => idExpiry;
			set => SetProperty(ref idExpiry, value, DataModelParams.IdExpiry );
		}

		private string idCountry;
		[JsonProperty("IDState")]
		public string IdCountry
		{
			get => idCountry;
			set => SetProperty( ref idCountry, value, DataModelParams.IdCountry );
		}

		/// <summary>
		/// Plain concatenation: a null FirstName with Smith yields " Smith", and both null yield a
		/// single space.
		/// </summary>
		[JsonIgnore]
		public string FullName => FirstName + " " + LastName;

    }
}
