// Kwis has no Microsoft Surface SDK: TortaRio is its replacement. The engine files that Kwis links
// from 004_Obraro name the SDK's namespaces in their using lines; here those namespaces are empty,
// and the types the engine uses (ScatterView, ScatterViewItem, SurfaceWindow, the container
// manipulation event args) come from TortaRio, which Kwis.csproj imports for every file.
namespace Microsoft.Surface { }
namespace Microsoft.Surface.Presentation { }
namespace Microsoft.Surface.Presentation.Controls { }
namespace Microsoft.Surface.Presentation.Controls.TouchVisualizations { }
namespace Microsoft.Surface.Presentation.Generic { }
namespace Microsoft.Surface.Presentation.Input { }
