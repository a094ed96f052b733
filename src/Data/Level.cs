/*
 * Each level has star thresholds and a saved record. CountStar turns a best score into stars, and
 * SaveContext writes the record under the key that PackageHelper.Init gives the level.
 */
using System.Linq;

namespace Data
{
    public class Level
    {
        public int num;
        public int[] star;
        public LevelRecord record = new LevelRecord();
        internal string key;

        /// <summary>
        /// One star for each threshold that the best score reaches.
        /// </summary>
        public int CountStar(int best)
        {
            // With thresholds 100, 200 and 300, a best of 250 reaches two of them and gives 2.
            return star.Count(threshold => best >= threshold);
        }

        public void SaveContext()
        {
            PackageHelper.Save(key, record);
        }
    }

    public class LevelRecord
    {
        public int best;
        public int starCount;
        public bool gotHint;
        public bool locked;
    }
}
