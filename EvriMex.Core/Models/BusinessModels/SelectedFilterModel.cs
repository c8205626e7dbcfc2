/*
 * The current tour filter; ToursService.GetTourList adds each value that is set as a query
 * parameter and skips nulls and empty strings.
 */
namespace EvriMex.Core.Models.BusinessModels
{
    public class SelectedFilterModel
    {
        public string SearchQuery { get; set; }
        
        public int? Category { get; set; }
        
        public string Country { get; set; }
        
        public int? Region { get; set; }
        
        public int? Duration { get; set; }
        
        public int? Transport { get; set; }
        
        public int? Company { get; set; }
        
        public int? Price { get; set; }
    }
}
