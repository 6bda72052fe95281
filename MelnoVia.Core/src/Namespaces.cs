// Namespaces named in `using` lines that hold no type, declared here so that those lines compile.
namespace MelnoVia.Core.DataAccessLayer { }
namespace MelnoVia.Core.Enums { }
namespace MelnoVia.Core.Structures { }
