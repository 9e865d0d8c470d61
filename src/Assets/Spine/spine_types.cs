/*
 * Declares the shared Spine contracts and option enums: an attachment-factory interface, the
 * update and draw-order interfaces constraints implement, an accessor for a renderer-side object,
 * and small enums for blend, texture format and filter, mix and path-constraint modes.
 */
namespace Spine
{
    /// <summary>
    /// Has one factory method per attachment kind; only the region and mesh methods also take a
    /// path string, and the others get just the skin and name.
    /// </summary>
    public interface AttachmentLoader
    {
        RegionAttachment NewRegionAttachment(Skin skin, string name, string path);
        MeshAttachment NewMeshAttachment(Skin skin, string name, string path);
        BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name);
        PathAttachment NewPathAttachment(Skin skin, string name);
        PointAttachment NewPointAttachment(Skin skin, string name);
        ClippingAttachment NewClippingAttachment(Skin skin, string name);
    }

    public enum AttachmentType
    {
        Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
    }

    public enum BlendMode
    {
        Normal, Additive, Multiply, Screen
    }

    public enum Format
    {
        Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
    }

    /// <summary>
    /// A constraint is an IUpdatable that also exposes Order, an integer that can be used to sort
    /// constraints.
    /// </summary>
    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public interface IHasRendererObject
    {
        object RendererObject { get; }
    }

    public interface IUpdatable
    {
        void Update();
    }

    public enum MixDirection
    {
        In, Out
    }

    public enum MixPose
    {
        Setup, Current, CurrentLayered
    }

    public enum PositionMode
    {
        Fixed, Percent
    }

    public enum RotateMode
    {
        Tangent, Chain, ChainScale
    }

    public enum SpacingMode
    {
        Length, Fixed, Percent
    }

    public enum TextureFilter
    {
        Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
    }
}
