/*
 * Gives the shape of the JSON that ToursService.GetTourDetails receives for one tour: company,
 * region, prices, ratings and a map of lines and markers. After deserializing, the service numbers
 * each Line's LineId by its position and sets IsFavorite from the local FavoriteTour table. The
 * other fields keep what the reply held. Image builds full image addresses from its ImageURL each
 * time a URL is read.
 */
using System;
using System.Collections.Generic;

namespace EvriMex.Core.Models.BusinessModels
{
    public class TourDetailsModel
    {
        public int Id { get; set; }

        public string CompanyName { get; set; }

        public string CompanyAddress { get; set; }

        public string CompanyCode { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyWebsite { get; set; }

        public int ComplexityCode { get; set; }

        public string ComplexityName { get; set; }

        public string CountryCode { get; set; }
    
        public string CountryName { get; set; }

        public string CulturalHeritage { get; set; }

        public string Description { get; set; }

        public double Duration { get; set; }

        public double Length { get; set; }

        public string Name { get; set; }

        public string NaturalHeritage { get; set; }

        public double Price { get; set; }

        public double Rating { get; set; }

        public int RegionCode { get; set; }

        public string RegionName { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// GetTourDetails sets this to true when a local FavoriteTour row matches the tour, and
        /// TourDetailsViewModel.AddToFavorites overwrites it with each toggle result.
        /// </summary>
        public bool IsFavorite { get; set; }

        public List<FilterItemModel> Categories { get; set; }

        /// <summary>
        /// GetTourDetails walks Map.Lines right after deserializing, so a reply is expected to
        /// carry a map with a lines list.
        /// </summary>
        public Map Map { get; set; }

        public List<Rate> Ratings { get; set; }

        public List<FilterItemModel> Transports { get; set; }
    }

    public class Map
    {
        public List<Line> Lines { get; set; }

        public List<Marker> Markers { get; set; }
    }

    public class Line
    {
        public List<Coordinate> Coordinates { get; set; }

        public ObjectInfo ObjectInfo { get; set; }

        public string Title { get; set; }

        public LineType Type { get; set; }

        /// <summary>
        /// Set by GetTourDetails to the line's index in Map.Lines, so the first line gets 0 and the
        /// second gets 1.
        /// </summary>
        public int LineId { get; set; }
    }

    public class LineType
    {
        public int Id { get; set; }

        public string Type { get; set; }
    }

    public class Coordinate
    {
        public decimal Lat { get; set; }

        public decimal Lng { get; set; }
    }

    public class Marker
    {
        public decimal Lat { get; set; }

        public decimal Lng { get; set; }

        public int MarkerType { get; set; }

        public int ObjectId { get; set; }

        public string ObjectInfoDescription { get; set; }

        public string ObjectInfoTitle { get; set; }

        public string Title { get; set; }

        public ObjectInfo ObjectInfo { get; set; }
    }

    public class Rate
    {
        public string Comment { get; set; }

        public string Name { get; set; }

        public double Rating { get; set; }

        public int RatingId { get; set; }

        public int TourId { get; set; }
    }

    public class ObjectInfo
    {
        public string Description { get; set; }

        public List<Image> Images { get; set; }

        public string Title { get; set; }
    }

    public class Image
    {
        public string ImageURL { get; set; }

        /// <summary>
        /// Built on each read from the current ImageURL: for "a.jpg" it yields APIMapImageUrl +
        /// "a.jpg" + "&amp;type=_mobile".
        /// </summary>
        public string MobileUrl
        {
            get
            {
                return EvriMex.Core.Helpers.Constants.APIMapImageUrl + ImageURL + EvriMex.Core.Helpers.Constants.MobileImageType;
            }
        }

        /// <summary>
        /// Built the same way as MobileUrl, but with the thumbnail type suffix.
        /// </summary>
        public string ThumbUrl
        {
            get
            {
                return EvriMex.Core.Helpers.Constants.APIMapImageUrl + ImageURL + EvriMex.Core.Helpers.Constants.ThumbImageType;
            }
        }
    }
}
