/*
 * Declares a sealed, internal attribute class that has no members of its own.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
