/*
 * A list of Filter<T> entries with a group name set at construction.
 */
using System.Collections.Generic;

namespace BranoTor.Models.Data
{
    public class FilterGroup<T> : List<Filter<T>>
    {
		public FilterGroup(string groupName)
		{
			GroupName = groupName;
		}
		public string GroupName { get; set; }
	}
}
