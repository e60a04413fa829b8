// Namespaces that files of the project import while taking no type from them.
namespace CALLAZA.Base.Business { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.DataTypes { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.Directory { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.Entity { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.Forms { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.Matrix { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.Objects { internal class CALLAZA_Namespace { } }
namespace CALLAZA.Base.UIFramework { internal class CALLAZA_Namespace { } }
