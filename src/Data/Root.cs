/*
 * Root holds every package and a star total that is recounted from the level records whenever the
 * kept total is zero.
 */
using System.Linq;

namespace Data
{
    public class Root
    {
        public PackageTables packageTables;
        public int totalStars;

        public void SetTotalStars(int stars)
        {
            totalStars = stars;
        }

        /// <summary>
        /// A kept total of 0 is recounted from the stars of every level.
        /// </summary>
        public int GetTotalStars()
        {
            // Headers are skipped because they have no levels; the sum adds into the field, and a
            // recount that still finds no stars leaves 0, so the next call counts again.
            if (totalStars == 0)
            {
                foreach (Package package in packageTables.packages.Where(package => !PackageHelper.IsHeader(package)))
                    totalStars += package.levelTables.levels.Sum(level => level.record.starCount);
            }
            return totalStars;
        }
    }

    public class PackageTables
    {
        public Package[] packages;
    }
}
