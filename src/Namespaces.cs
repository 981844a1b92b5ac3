// Namespaces the module names only in `using` lines.
namespace Core { internal static class NamespaceCore { } }
namespace com.service.response { internal static class NamespaceResponse { } }
namespace ARWorldMap.UI { internal static class NamespaceUI { } }
namespace ARWorldMap.Product { internal static class NamespaceProduct { } }
namespace ARWorldMap.Data { internal static class NamespaceData { } }
namespace ARWorldMap.Controller { internal static class NamespaceController { } }
