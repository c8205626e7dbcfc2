/*
 * Builds the full path of the local "lanvaVo.db" file inside SpecialFolder.Personal, recomputed on
 * every read.
 */
using System;
using System.IO;

namespace EvriMex.Droid.Helpers
{
    public class Constants
    {
        public static string DBPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "lanvaVo.db");
            }
        }
    }
}
