/*
 * Empty base type; ISQLiteProvider's generic methods constrain their table types to it.
 */
namespace EvriMex.Core.Models.DBModels
{
    public class DBModel
    {
    }
}
