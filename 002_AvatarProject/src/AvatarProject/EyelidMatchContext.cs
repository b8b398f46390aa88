/*
 * Loads the eyelid match table from a local text file on a background task and answers lookups by
 * eyelid type index. Lines that start with "**" are skipped, a "##|n" line allocates n slots, and
 * any other line "index|value" fills one slot. Until loading finishes, and for any index out of
 * range, Match logs a warning and returns string.Empty.
 */
using System.IO;
using System.Threading.Tasks;

namespace AvatarProject
{
    public class EyelidMatchContext : IMatchContext
    {
        /// <summary>
        /// Volatile, so the array published by the task when it finishes is visible to threads that
        /// call Match.
        /// </summary>
        private volatile string[] mMatchResult;

        public void GetMatchRules()
        {
            mMatchResult = null;
            Task.Run(() =>
            {
                string[] lines = File.ReadAllLines(AssetsDataPath.EyelidMatchLocalPath);
                string[] result = null;
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].StartsWith("**"))
                    {
                        continue;
                    }
                    else if (lines[i].StartsWith("##"))
                    {
                        // For example, "##|3" creates three slots. A later "##" line replaces the
                        // array and drops earlier rows.
                        string len = lines[i].Split('|')[1];
                        result = new string[int.Parse(len)];
                    }
                    else
                    {
                        string[] keyAndValue = lines[i].Split('|');
                        // A first field that is not numeric makes int.Parse throw, which ends the
                        // task with mMatchResult still null.
                        int index = int.Parse(keyAndValue[0]);
                        // Rows before the header, rows without a value, and out-of-range indices
                        // are ignored.
                        if (result != null && keyAndValue.Length > 1 && index >= 0 && index < result.Length)
                        {
                            result[index] = keyAndValue[1];
                        }
                    }
                }
                mMatchResult = result;
            });
        }

        public string Match(int index)
        {
            if (index >= 0 && mMatchResult != null && index < mMatchResult.Length)
            {
                return mMatchResult[index];
            }
            else
            {
                DebugHelper.LogWarning($"Eyelid Not Match,The index is {index}");
                return string.Empty;
            }
        }
    }
}
