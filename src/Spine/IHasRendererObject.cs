/*
 * Spine contract exposing an untyped RendererObject for rendering code.
 */
namespace Spine {
    public interface IHasRendererObject {
        object RendererObject { get; }
    }
}
