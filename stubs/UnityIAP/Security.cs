// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): nothing is called;
// the namespace exists only so that `using UnityEngine.Purchasing.Security;` compiles.
namespace UnityEngine.Purchasing.Security
{
    internal static class SecurityStandIn { }
}
