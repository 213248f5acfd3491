using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of shadow volume rendering back-ends (also used in Shadow.shader)
/// </summary>
public enum ShadowVolumeBackend
{
  /// Require stencil buffer, use two-sided stencil mode. Fast.
  StencilBuffer = 0,

  /// Require stencil buffer, use front-face and back-face culling passes. Slow.
  StencilBufferNoTwoSided,

  /// Use alpha channel, requires blend op. Slow. Hack for cameras that can't
  /// clear the stencil buffer
  AlphaChannel,

  /// Use alpha channel and a GLES-friendly min-blend mode. Slower. Hack for cameras that can't
  /// clear the stencil buffer
  AlphaChannelNoBlendOp
}
