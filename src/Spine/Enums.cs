/*
 * Spine enums for blend modes, bone transform inheritance modes, and position, spacing and
 * rotation modes.
 */
namespace Spine {

    public enum BlendMode {
        Normal,
        Additive,
        Multiply,
        Screen
    }

    /// <summary>
    /// As flags, OnlyTranslation 7 is the bits 1, 2 and 4, and NoScaleOrReflection 6 is 2 and 4;
    /// bit 4 has no name of its own.
    /// </summary>
    [System.Flags]
    public enum TransformMode {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6
    }

    public enum PositionMode {
        Fixed,
        Percent
    }

    public enum SpacingMode {
        Length,
        Fixed,
        Percent
    }

    public enum RotateMode {
        Tangent,
        Chain,
        ChainScale
    }
}
