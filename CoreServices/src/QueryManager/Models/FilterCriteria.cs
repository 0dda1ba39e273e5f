/*
 * Criteria for one field: the download strategy, which defaults to AllInTheSameQuery, the total
 * criteria count and the selected criteria.
 */
using System.Collections.Generic;
using CoreServices.Interfaces;

namespace CoreServices.QueryManager.Models
{
	public class FilterCriteria
	{
		public FilterCriteria()
		{
			DownloadStrategy = DownloadStrategy.AllInTheSameQuery;
		}

		public DownloadStrategy DownloadStrategy { get; set; }

		public string FieldIdentyfication { get; set; }

		public int NumberOfCriteria { get; set; }

		public int NumberOfSelectedCriteria
		{
			get
			{
				// Reading the count creates an empty list when none is set. After that read the
				// count is 0 and SelectedCriteria is no longer null.
				if (SelectedCriteria == null)
				{
					SelectedCriteria = new List<PropertyViewModel>();
				}

				return SelectedCriteria.Count;
			}
		}

		public List<PropertyViewModel> SelectedCriteria { get; set; }
	}
}
