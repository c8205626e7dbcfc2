/*
 * One entry in a tour list page; the list view models send the Id of the last entry as last to
 * fetch the following page.
 */
namespace EvriMex.Core.Models.BusinessModels
{
    public class TourModel
    {
        public int Id { get; set; }

        public string Desctiption { get; set; }

        public string Category { get; set; }

        public string Position { get; set; }

        public string ImageUrl { get; set; }

        public string Name { get; set; }

        public double Rating { get; set; }
    }
}
