/*
 * Empty internal marker attribute, usable repeatedly on methods and not inherited by overrides.
 */
namespace System.Security
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    internal sealed class DynamicSecurityMethodAttribute : Attribute
    {
        public DynamicSecurityMethodAttribute()
        {
        }
    }
}
