using Umeng;

namespace FenriNex
{
    /// <summary>
    /// Reports levels and pages to the analytics service. Levels are named "level" + number and
    /// pages by their PageId name.
    /// </summary>
    public class DataLog
    {
        public static readonly DataLog Instance = new DataLog();

        DataLog()
        {
        }

        public void StartLevel(int level)
        {
            Analytics.StartLevel("level" + level);
        }

        /// <summary>
        /// A won level is reported finished, a lost one failed.
        /// </summary>
        public void OverLevel(int level, bool isWin)
        {
            if (isWin)
            {
                Analytics.FinishLevel("level" + level);
            }
            else
            {
                Analytics.FailLevel("level" + level);
            }
        }

        public void PageBegin(PageId page)
        {
            Analytics.PageBegin(page.ToString());
        }

        public void PageEnd(PageId page)
        {
            Analytics.PageEnd(page.ToString());
        }
    }
}
