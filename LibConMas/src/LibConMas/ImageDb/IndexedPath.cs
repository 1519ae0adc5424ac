/*
 * Builds a file path from an id by nesting it under two folder levels, each found by integer
 * division by 4096.
 */
namespace LibConMas.ImageDb
{
    public class IndexedPath
    {
        private IndexedPath()
        {
        }

        /// <summary>
        /// Converts the given id and directory info into the true path
        /// </summary>
        /// <param name="directory">The directory - without ending backslash</param>
        /// <param name="id">The id for which to search</param>
        /// <returns>The full path to the backend file</returns>
        public static string ToIndexedPath(string directory, int id)
        {
            var suffix = id / 4096 / 4096;
            var folder = id / 4096;
            // For id 10000000, folder is 2441 and suffix is 0, giving
            // directory\0000\2441\10000000.cm.
            return $@"{directory}\{suffix:D4}\{folder:D4}\{id:D8}.cm";
        }
    }
}
