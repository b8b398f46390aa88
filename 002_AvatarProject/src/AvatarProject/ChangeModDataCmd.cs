/*
 * Takes a PF_ChangeModCmdEvent, loads the PFBaseData asset at its Resources path, and raises
 * PF_ChangeModEvent with it and the data type. A missing asset leaves Data null; any other body
 * only logs a warning.
 */
using UnityEngine;

namespace AvatarProject
{
    public class ChangeModDataCmd : ICommand
    {
        public void Execute(object body)
        {
            var cmd = body as PF_ChangeModCmdEvent;
            if (cmd == null)
            {
                DebugHelper.LogWarning("invaild argument type");
                return;
            }
            var baseData = Resources.Load<PFBaseData>(cmd.Path);

            EventManager.instance.Raise(new PF_ChangeModEvent()
            {
                Data = baseData, 
                DataType = cmd.DataType
            });
        }
    }
}
