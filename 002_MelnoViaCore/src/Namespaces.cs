// Namespaces named in `using` lines that hold no type, declared here so that those lines compile.
namespace MelnoVia.Core.ApplicationModels { }
namespace MelnoVia.Core.Cache { }
namespace MelnoVia.Core.ChartValues { }
namespace MelnoVia.Core.Converters.Binding { }
namespace MelnoVia.Core.DataAccessLayer { }
namespace MelnoVia.Core.Enums { }
namespace MelnoVia.Core.Extensions { }
namespace MelnoVia.Core.Structures { }
namespace MelnoVia.Core.Visitor { }
