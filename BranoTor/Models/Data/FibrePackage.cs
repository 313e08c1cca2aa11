/*
 * Extends Package with a fibre data type plus note and inclusion text lists, each stored through
 * the inherited SetProperty.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
	public class FibrePackage : Package
	{
		private string dataType;
		/// <summary>
		/// Read from and written to the JSON key data_type.
		/// </summary>
		[JsonProperty("data_type")]
		public string DataType
		{
			get => dataType;
			set => SetProperty(ref dataType, value, DataModelParams.DataType);
		}

		private string[] notes;
		public string[] Notes
		{
			get => notes;
			set => SetProperty(ref notes, value, DataModelParams.Notes);
		}

		private string[] inclusion;
		public string[] Inclusion
		{
			get => inclusion;
			set => SetProperty( ref inclusion, value, DataModelParams.Inclusion);
		}

	}
}
