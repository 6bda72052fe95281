// Namespaces named in `using` lines that hold no type, declared here so that those lines compile.
namespace MelnoVia.Droid.BindingDescription { }
namespace SharedProject.Droid.Experimental { }
namespace SharedProject.Droid.ViewModels.Main { }
