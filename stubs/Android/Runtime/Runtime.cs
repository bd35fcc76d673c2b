// Stand-in of Android.Runtime (Mono.Android): attributes and the .NET/Java object conversions.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
    }

    public interface IJavaObject : IDisposable { }
}
