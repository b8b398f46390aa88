/*
 * Base asset holding one module's bone handle points, tagged with a module type that subclass
 * constructors set and the inspector hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarProject
{
    [Serializable]
    public class ModuleHandlePoint:ScriptableObject
    {
        [HideInInspector]
        public EModuleDataType ModuleType = EModuleDataType.eye;
        
        public List<BoneHandlePoint> HandlePoints = new List<BoneHandlePoint>();

        
    }
}
