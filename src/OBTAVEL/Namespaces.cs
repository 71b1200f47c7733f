// Namespaces that some files import but take no type from.
namespace BonusSystem { }
namespace OBTAVEL.Popularity { }
namespace OBTAVEL.Shared.AdsDependency { }
namespace OBTAVEL.Tutorial { }
namespace OBTAVEL.Logic { }
