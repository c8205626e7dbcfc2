/*
 * Filter choices that ToursService.GetFilterData deserializes from JSON, one list of code and name
 * pairs per filter kind. A chosen Code is sent back through SelectedFilterModel: integer codes for
 * most kinds, a string code for countries. Durations add a language code, and regions add the
 * country they belong to.
 */
using System.Collections.Generic;

namespace EvriMex.Core.Models.BusinessModels
{
    public class FilterModel
    {
        public List<FilterItemModel> Categories { get; set; }

        public List<FilterItemModel> Companies { get; set; }

        public List<CountryFilterModel> Countries { get; set; }

        public List<DurationFilterModel> Durations { get; set; }

        public List<FilterItemModel> Prices { get; set; }

        public List<RegionsFilterModel> Regions { get; set; }

        public List<FilterItemModel> Transports { get; set; }
    }

    public class FilterItemModel
    {
        public int Code { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Country codes are strings, matching the string Country in SelectedFilterModel.
    /// </summary>
    public class CountryFilterModel
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }

    public class DurationFilterModel : FilterItemModel
    {
        public string LanguageCode { get; set; }
    }

    public class RegionsFilterModel : FilterItemModel
    {
        public string Country { get; set; }
    }
}
