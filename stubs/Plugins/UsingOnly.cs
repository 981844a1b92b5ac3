// Stand-ins for namespaces the module names only in `using` lines: DOTween, BestHTTP, KlakSpout, AR Foundation, Unity.Collections.
namespace DG.Tweening { internal static class DOTweenStandIn { } }
namespace BestHTTP { internal static class BestHTTPStandIn { } }
namespace KlakSpout { internal static class KlakSpoutStandIn { } }
namespace UnityEngine.XR.ARFoundation { internal static class ARFoundationStandIn { } }
namespace UnityEngine.XR.ARSubsystems { internal static class ARSubsystemsStandIn { } }
namespace Unity.Collections { internal static class CollectionsStandIn { } }
