/*
 * A local table row that marks a tour as a favourite by its tour id.
 */
namespace EvriMex.Core.Models.DBModels
{
    public class FavoriteTour : DBModel
    {
        public int TourId { get; set; }
    }
}
