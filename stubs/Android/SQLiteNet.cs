// Stand-in for the two SQLite.Net types that App registers: the platform object names the
// platform only; sqlite-net-pcl's own native SQLite does the storage.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : SQLite.Net.Interop.ISQLitePlatform
    {
    }
}
