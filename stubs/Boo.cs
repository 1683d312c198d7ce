// Plain stand-in for Boo's runtime (Boo.Lang.Runtime), not the runtime: the one operator that the
// generator's converted code calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Boo's + on operands of any type: joins the two as text.</summary>
        public static string op_Addition(object left, object right) => string.Concat(left, right);
    }
}
