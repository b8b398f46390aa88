/*
 * Logs the attributes and features reported when automatic face pinching finishes. Execute treats
 * the event body as the finished-pinch event and takes out the hair, glasses and eyelid feature
 * structs. ShowAttributes then builds a category-to-label dictionary and logs it, and ShowFeatures
 * logs the feature fields. The dictionary is a field that is cleared at the start of each Execute,
 * so entries from an earlier event never carry over.
 */
using System.Text;
using System.Collections.Generic;

 namespace AvatarProject
{
    public class AutoPFFinshedCmd : ICommand
    {
        /// <summary>
        /// Maps each attribute category to the first label seen for it during one Execute; reused
        /// across calls, hence the Clear in Execute.
        /// </summary>
        private Dictionary<string, string> attributeDic = new Dictionary<string, string>();

        public void Execute(object body)
        {
            attributeDic.Clear();
            // The body must be an AutoPF_OnPFFinshedEvent: a cast with `as` gives null for any
            // other type, and the lines below use eve without a check.
            AutoPF_OnPFFinshedEvent eve = body as AutoPF_OnPFFinshedEvent;
            DebugHelper.Log(">>>>>>>>>>>>>>>Excute AutoPF Finished Cmd");

            // Both the boy and the girl hair structs are read and logged, whatever the attributes
            // say.
            STFaceFeatureHairBoy boyHair = eve.Features.hair.boyHair;
            STFaceFeatureHairGirl girlHair = eve.Features.hair.girlHair;
            STFaceFeatureGlass glass = eve.Features.glass;
            STFaceFeatureEyelid eyelid = eve.Features.eyelid;

            ShowAttributes(eve.Attributes);
            ShowFeatures(boyHair, girlHair, glass, eyelid);
        }

        private void ShowAttributes(STFaceAttributes attr)
        {
            StringBuilder labelSb = new StringBuilder();
            StringBuilder categorySb = new StringBuilder();
            for (int j = 0; j < attr.GetAttrInfos().Length; j++)
            {
                STAttribute item = attr.GetAttrInfos()[j];
                // The builder is empty at this point because it is cleared at the end of each
                // pass, so ToString gives only this item's label. Trim('\0') removes NUL
                // characters at both ends, for example "abc\0\0" becomes "abc".
                string label = labelSb.Append(item.label).ToString().Trim('\0');
                string category = categorySb.Append(item.category).ToString().Trim('\0');
                // If a category repeats, the first label is kept and later ones are dropped
                // without a log.
                if (!attributeDic.ContainsKey(category))
                {
                    attributeDic.Add(category, label);
                }
                labelSb.Clear();
                categorySb.Clear();
            }

            foreach (var item in attributeDic)
            {
                DebugHelper.Log(item.Key + ": " + item.Value);
            }
        }

        private void ShowFeatures(STFaceFeatureHairBoy boyHair, STFaceFeatureHairGirl girlHair, STFaceFeatureGlass glass, STFaceFeatureEyelid eyelid)
        {
            DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>>HairGirl");
            DebugHelper.Log(girlHair.buckle.ToString());
            DebugHelper.Log(girlHair.fringe.ToString());
            DebugHelper.Log(girlHair.length.ToString());

            DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>>HairBoy");
            DebugHelper.Log(boyHair.type.ToString());

            DebugHelper.Log(">>>>>>>>>>>>>>>>>>>>glass");
            DebugHelper.Log(glass.frame.ToString());
            DebugHelper.Log(glass.shape.ToString());
            DebugHelper.Log(glass.thickness.ToString());
            DebugHelper.Log(glass.type.ToString());

            DebugHelper.Log(">>>>>>>>>>>>>>>>>>eyelid");
            DebugHelper.Log(eyelid.type.ToString());
        }
    }
}
