using System;

namespace Spine {
    /// <summary>
    /// Each engine implements this to load an atlas page's texture from path and to release it
    /// later.
    /// </summary>
    public interface TextureLoader {
        void Load (AtlasPage page, String path);

        void Unload (object texture);
    }

    /// <summary>
    /// Determines how to mix from the current pose to the applied pose.
    /// </summary>
    public enum MixPose {
        /// <summary>
        /// The setup pose is used.
        /// </summary>
        Setup,
        /// <summary>
        /// The current pose ignoring the layer's alpha is used.
        /// </summary>
        Current,
        /// <summary>
        /// Same as <see cref="Current"/> except alpha is mixed in.
        /// </summary>
        CurrentLayered
    }

    /// <summary>
    /// Determines the direction of the mix.
    /// </summary>
    public enum MixDirection {
        /// <summary>
        /// In mixes toward an animation, Out mixes away from it.
        /// </summary>
        In,
        Out
    }
}
