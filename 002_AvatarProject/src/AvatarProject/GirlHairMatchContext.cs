using System.IO;
using System.Threading.Tasks;

namespace AvatarProject
{
    public class GirlHairMatchContext : IMatchContext
    {
        private string[] mMatchResult;

        public void GetMatchRules()
        {
            mMatchResult = null;
            Task.Run(() =>
            {
                string[] lines = File.ReadAllLines(AssetsDataPath.GirlHairMatchLocalPath);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].StartsWith("**"))
                    {
                        continue;
                    }
                    else if (lines[i].StartsWith("##"))
                    {
                        string len = lines[i].Split('|')[1];
                        mMatchResult = new string[int.Parse(len)];
                    }
                    else
                    {
                        string[] keyAndValue = lines[i].Split('|');
                        int index0 = int.Parse(keyAndValue[0]);
                        int index1 = int.Parse(keyAndValue[1]);
                        int index2 = int.Parse(keyAndValue[2]);
                        int realIndex = 35 * index0 + 7 * index1 + index2;
                        if (mMatchResult != null && keyAndValue.Length > 3 && realIndex >= 0 && realIndex < mMatchResult.Length)
                        {
                            mMatchResult[realIndex] = keyAndValue[3];
                        }
                    }
                }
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
                return string.Empty;
            }
        }
    }
}
