/*
 * Maps each ETextEffectType to its package, component names and effect class, and builds an effect
 * on request. Create looks up the entry, instantiates the class, and calls Init with the parent,
 * so the subclass builds its UI at once. Types with no entry give null. The static constructor
 * fills the table before the first Create.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FairyGUI;

namespace AvatarProject
{
    public static class TextEffectCreator
    {
        static TextEffectCreator()
        {
            // Keys are the enum values cast to int, and Add throws on a duplicate key. The barrage
            // entry has no forward resource, so its resForward stays empty.
            _TextEffectConfig.Add((int)ETextEffectType.BarrageEffect, new TextEffectResConfig("VirtualRecorderPackage", "BarrageEffect", typeof(BarrageTextEffect)));
            // The back component is "BackText" and the front component is
            // "ForwardBolderTextEffect".
            _TextEffectConfig.Add((int)ETextEffectType.ForwardBorderEffect, new TextEffectResConfig("VirtualRecorderPackage", "BackText", "ForwardBolderTextEffect", typeof(FrontBorderEffect)));
        }

        static Dictionary<int, TextEffectResConfig> _TextEffectConfig = new Dictionary<int, TextEffectResConfig>();

        public static TextEffectBase Create(ETextEffectType effType, GComponent parentCom)
        {
            TextEffectResConfig cfg = null;

            if(_TextEffectConfig.TryGetValue((int)effType, out cfg))
            {
                var txtEff = cfg.New();

                txtEff.Init(cfg.pkgName, cfg.resName, cfg.resForward, parentCom);
                return txtEff;
            }

            return null;
        }

        class TextEffectResConfig
        {
            public TextEffectResConfig(string _pkgName, string _resName, Type _type)
            {
                pkgName = _pkgName;
                resName = _resName;
                type = _type;
            }

            public TextEffectResConfig(string _pkgName, string _resName, string _resForward, Type _type)
            {
                pkgName = _pkgName;
                resName = _resName;
                type = _type;
                resForward = _resForward;
            }
            /// <summary>
            /// Fariygui包名
            /// </summary>
            public string pkgName = "";

            /// <summary>
            /// Fairygui组件名
            /// </summary>
            public string resName = "";

            public string resForward = "";

            /// <summary>
            /// 文字特效类型
            /// </summary>
            public Type type;

            /// <summary>
            /// The type needs a public parameterless constructor and must derive from
            /// TextEffectBase, or the cast throws.
            /// </summary>
            public TextEffectBase New()
            {
                return (TextEffectBase)System.Activator.CreateInstance(type);
            }
        }
    }
}
