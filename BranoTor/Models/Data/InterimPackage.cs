/*
 * Plain data for an interim package offer; once selected, GetInterimPackageItem turns it into a
 * name/value Item carrying its ProductId.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    public class InterimPackage
    {
		public string ProductId { get; set; }

		public string Name { get; set; }

		public string ContractTerm { get; set; }

		public string SubCategoryName { get; set; }

		public string PackageSpeed { get; set; }

		public string DataType { get; set; }

		public decimal Price { get; set; }

		public string FibreProvider { get; set; }

		public string PlanType { get; set; }

		/// <summary>
		/// Bound to the JSON key PackageInclusions3.
		/// </summary>
		[JsonProperty("PackageInclusions3")]
		public string PackageInclusions { get; set; }

		public string Included { get; set; }

		public bool IsSelected { get; set; }

		public Item GetInterimPackageItem()
		{
			// An unselected package yields null, so callers must skip null results.
			if( IsSelected )
			{
				return new Item
				{
					Name = "SCLTEInterimPackageCode",
					Value = ProductId
				};
			}

			return null;
		}
	}
}
