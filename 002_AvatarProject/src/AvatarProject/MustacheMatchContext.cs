/*
 * Loads the mustache match table from a local text file on a background task. Lines that start
 * with "**" are skipped, and a "##|n" line allocates n slots. Other lines "a|b|c|value" are stored
 * at 12*a + 4*b + c, the same index MatchDressManager.MatchMustache builds from position_bottom,
 * position_bottom_side and position_middle. Match returns string.Empty, with no log, until loading
 * finishes or for any index out of range.
 */
using System.IO;
using System.Threading.Tasks;

namespace AvatarProject
{
    public class MustacheMatchContext : IMatchContext
    {
        /// <summary>
        /// Volatile, so the array published by the task is visible to threads that call Match.
        /// </summary>
        private volatile string[] mMatchResult;

        public void GetMatchRules()
        {
            mMatchResult = null;
            Task.Run(() =>
            {
                string[] lines = File.ReadAllLines(AssetsDataPath.MustacheMatchLocalPath);
                string[] result = null;
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].StartsWith("**"))
                    {
                        continue;
                    }
                    else if (lines[i].StartsWith("##"))
                    {
                        // For example, "##|36" creates 36 slots. A later "##" line replaces the
                        // array.
                        string len = lines[i].Split('|')[1];
                        result = new string[int.Parse(len)];
                    }
                    else
                    {
                        string[] keyAndValue = lines[i].Split('|');
                        int index0 = int.Parse(keyAndValue[0]);
                        int index1 = int.Parse(keyAndValue[1]);
                        // The three key fields are parsed before the length check, so a shorter
                        // row or a non-numeric key throws and ends the task with no table.
                        int index2 = int.Parse(keyAndValue[2]);
                        // For example, "1|2|3|x" stores "x" at 12 + 8 + 3 = 23.
                        int realIndex = 12 * index0 + 4 * index1 + index2;
                        // Rows before the header, rows without a fourth field, and out-of-range
                        // indices are ignored.
                        if (result != null && keyAndValue.Length > 3 && realIndex >= 0 && realIndex < result.Length)
                        {
                            result[realIndex] = keyAndValue[3];
                        }
                    }
                }
                mMatchResult = result;
            });
        }

        public string Match(int index)
        {
            if (index >= 0 && mMatchResult !=null && index < mMatchResult.Length)
            {
                return mMatchResult[index];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
