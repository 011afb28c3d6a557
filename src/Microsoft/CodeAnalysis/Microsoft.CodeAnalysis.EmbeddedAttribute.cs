/*
 * Declares an empty, sealed marker attribute that carries no data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : Attribute
	{
		public EmbeddedAttribute()
		{
		}
	}
}
