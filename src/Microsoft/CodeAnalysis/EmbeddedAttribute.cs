/*
 * Declares an empty internal sealed attribute class with default usage, applicable to any target.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute { }
}
