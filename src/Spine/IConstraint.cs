/*
 * Spine constraint contract: an updatable object that also exposes an integer Order.
 */
namespace Spine {
    public interface IConstraint : IUpdatable {
        int Order { get; }
    }
}
