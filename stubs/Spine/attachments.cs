// Stand-in for the Spine runtime (Spine): the skin and attachment types that the project's
// Assets/Spine/spine_types.cs names (AttachmentLoader). Nothing in the game calls them: empty.
namespace Spine
{
    public class Skin { }
    public class RegionAttachment { }
    public class MeshAttachment { }
    public class BoundingBoxAttachment { }
    public class PathAttachment { }
    public class PointAttachment { }
    public class ClippingAttachment { }
}
