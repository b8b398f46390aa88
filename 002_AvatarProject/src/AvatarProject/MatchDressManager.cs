/*
 * Maps detected face features to match results. Init creates one context per feature and starts
 * each context's asynchronous table load. Each Match method turns the feature's enum fields into a
 * flat index, using the weights its context uses when loading, and asks that context. Init must
 * run before any Match method; until a table finishes loading, that context returns string.Empty.
 */
namespace AvatarProject
{
    public class MatchDressManager
    {
        private IMatchContext mGirlHairMatch;
        private IMatchContext mGlassesMatch;
        private IMatchContext mEyelidMatch;
        private IMatchContext mMustacheMatch;
        private IMatchContext mBoyHairMatch;

        public void Init()
        {
            mGirlHairMatch = new GirlHairMatchContext();
            mGlassesMatch = new GlassesMatchContext();
            mEyelidMatch = new EyelidMatchContext();
            mMustacheMatch = new MustacheMatchContext();
            mBoyHairMatch = new BoyHairMatchContext();

            // Each call only starts a background load and returns at once, so the tables are not
            // ready when Init returns.
            mGirlHairMatch.GetMatchRules();
            mGlassesMatch.GetMatchRules();
            mEyelidMatch.GetMatchRules();
            mMustacheMatch.GetMatchRules();
            mBoyHairMatch.GetMatchRules();
        }
        public string MatchGlasses(STFaceFeatureGlass glassFeature)
        {
            // For example, frame 1, shape 2, thickness 0 and type 1 give 36 + 18 + 0 + 1 = 55. The
            // weights must match GlassesMatchContext's loader.
            int index = 36 * (int)glassFeature.frame + 9 * (int)glassFeature.shape + 3 *
                            (int)glassFeature.thickness + (int)glassFeature.type;
            return mGlassesMatch.Match(index);
        }
        public string MatchEyelid(STFaceFeatureEyelid eyelidFeature)
        {
            // The eyelid type value is used directly as the row index.
            int index = (int)eyelidFeature.type;
            return mEyelidMatch.Match(index);
        }
        public string MatchGirlHair(STFaceFeatureHairGirl hairFeature)
        {
            // For example, buckle 1, fringe 2 and length 3 give 35 + 14 + 3 = 52, the same slot
            // GirlHairMatchContext fills for row "1|2|3|…".
            int index = 35 * (int)hairFeature.buckle + 7 * (int)hairFeature.fringe +
                        (int)hairFeature.length;
            return mGirlHairMatch.Match(index);
        }
        public string MatchBoyHair(STFaceFeatureHairBoy boyHair)
        {
            // The boy hair type value is used directly as the row index.
            int index = (int)boyHair.type;
            return mBoyHairMatch.Match(index);
        }
        public string MatchMustache(STFaceFeatureMustache mustacheFeature)
        {
            // For example, bottom 1, bottom_side 2 and middle 3 give 12 + 8 + 3 = 23. The weights
            // must match MustacheMatchContext's loader.
            int index = 12 * (int)mustacheFeature.position_bottom + 4 *
                            (int)mustacheFeature.position_bottom_side +
                        (int)mustacheFeature.position_middle;
            return mMustacheMatch.Match(index);
        }
    }
}
