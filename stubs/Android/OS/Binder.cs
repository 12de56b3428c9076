// Stand-in for Android.OS.Binder, IBinder and StrictMode (no-ops).
namespace Android.OS
{
    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }

    public sealed class StrictMode
    {
        /// <summary>
        /// Ignores the policy, which Android would install.
        /// </summary>
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy
        {
            public sealed class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
