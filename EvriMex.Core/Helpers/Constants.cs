/*
 * Holds the service base address and the image query fragments; Image.MobileUrl and ThumbUrl join
 * APIMapImageUrl, an image name and a type suffix.
 */
namespace EvriMex.Core.Helpers
{
    public class Constants
    {
        public Constants()
        {

        }

        public static string APIUrl = "http://tourmaps.example/defaultapi/";

        public static string APIImageUrl = "http://tourmaps.example/mobile_images/";

        public static string APIMapImageUrl = "http://tourmaps.example/defaultapi/GetImage?name=";

        public static string MobileImageType = "&type=_mobile";

        public static string ThumbImageType = "&type=_thumb";
    }
}
