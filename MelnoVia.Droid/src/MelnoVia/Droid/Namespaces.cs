// Namespaces named in `using` lines that hold no type, declared here so that those lines compile.
// An empty namespace is seen only inside its own assembly, so the core's ones used here are declared here too.
namespace MelnoVia.Core.ApplicationModels { }
namespace MelnoVia.Core.Cache { }
namespace MelnoVia.Core.ChartValues { }
namespace MelnoVia.Core.Converters.Binding { }
namespace MelnoVia.Core.Extensions { }
namespace MelnoVia.Core.Visitor { }
namespace MelnoVia.Droid.BindingDescription { }
namespace SharedProject.Droid.Experimental { }
namespace SharedProject.Droid.ViewModels.Main { }
