// Stand-in for UnityEngine.HideInInspector: an inspector hint, nothing more.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
