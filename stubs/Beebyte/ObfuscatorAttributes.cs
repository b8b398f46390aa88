// Stand-in for Beebyte.Obfuscator (build-time obfuscator attributes): plain markers, nothing reads them.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class SkipAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public class ObfuscationAttribute : Attribute
    {
        public bool Exclude { get; set; }
        public string Feature { get; set; }
    }
}
