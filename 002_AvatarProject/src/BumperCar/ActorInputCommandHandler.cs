/*
 * Defines input command payloads and the handler that applies them to an actor. Commands wait in
 * the host actor's InputDataMap. ExecuteCommands walks every entry, dispatches on CommandType,
 * then asks the host to reset its commands. Forward-change commands are applied, and any other
 * type is logged.
 */
using UnityEngine;
namespace BumperCar
{
    //输入指令数据
    public class InputCommandData
    {
        //类型
        public ECommandType CommandType { get; protected set; }
        public InputCommandData()
        {
            // Subclasses overwrite this through the protected setter in their own constructors.
            CommandType = ECommandType.NullCommand;
        }
        //清除
        public virtual void Clear()
        {

        }
    }

    public class ChangeForwardCommandData : InputCommandData
    {
        //方向
        public Vector3 forward;

        public ChangeForwardCommandData()
        {
            CommandType = ECommandType.ForwardChangeCommand;
        }
        public override void Clear()
        {
            base.Clear();
            // Clearing resets the direction to Vector3.forward, not to zero.
            forward = Vector3.forward;
        }
    }


    public class ActorInputCommandHandler
    {
        protected Actor mHost;

        public ActorInputCommandHandler(Actor _actor)
        {
            // A null host is logged but still stored; ExecuteForwardChangeCommand checks it again
            // before use.
            if (_actor == null)
            {
                DebugHelper.LogError("Host is null!!!");
            }
            mHost = _actor;
        }

        //执行指令
        public void ExecuteCommands()
        {
            foreach (var item in mHost.InputDataMap)
            {
                InputCommandData data = item.Value;
                ECommandType type = data.CommandType;
                if (type == ECommandType.ForwardChangeCommand)
                {
                    // The as cast yields null when the data is not a ChangeForwardCommandData, and
                    // the callee logs that as a parameter error.
                    ExecuteForwardChangeCommand(data as ChangeForwardCommandData);
                }
                else
                {
                    DebugHelper.LogError("未处理的输入命令： " + data.CommandType);
                }
            }
            // The reset runs once after the loop, even when the map held no commands.
            mHost.ResetInputCommands();
        }

        //执行方向改变指令，让人物方向改变
        protected virtual void ExecuteForwardChangeCommand(ChangeForwardCommandData data)
        {
            if (mHost == null)
            {
                DebugHelper.LogError("no host !!!");
                return;
            }

            if (data == null)
            {
                DebugHelper.LogError("params Error");
                return;
            }

            // BackUpState and DieState set CanChangeForward to false, so a forward command
            // arriving while they are active is dropped without a log.
            if (mHost.CanChangeForward)
            {
                mHost.Forward = data.forward;
            }
        }
    }

}
