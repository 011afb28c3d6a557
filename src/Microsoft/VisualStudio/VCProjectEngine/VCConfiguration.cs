/*
 * Declares COM interop views of Visual C++ project engine interfaces. A project exposes its
 * configurations and its active configuration. A configuration exposes its rules collection and
 * evaluated property values. Rule property storage reads and sets properties. Every member is
 * implemented by the runtime through COM, so these interfaces hold no code. Their Guid and
 * TypeIdentifier attributes let the runtime treat them as equivalent to interfaces with the same
 * GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Collections;
using System.Reflection;

namespace Microsoft.VisualStudio.VCProjectEngine
{
	[ComImport, TypeIdentifier, Guid("921DD76B-A230-4028-8DAE-7FC88A605676")]
	public interface VCConfiguration
	{
		[DispId(781)]
		IVCCollection Rules
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(781)]
			get;
		}
		/// <summary>
		/// The property value comes back from COM as a BSTR, which is marshaled into a managed
		/// string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610743892)]
		string GetEvaluatedPropertyValue([In, MarshalAs(UnmanagedType.BStr)] string bstrPropertyName);
	}

	[ComImport, TypeIdentifier, DefaultMember("Item"), Guid("EF0EF512-4AB7-4EEC-91D1-9E5E222EED81")]
	public interface IVCCollection : IEnumerable
	{
		/// <summary>
		/// DispId -4 is the standard new-enumerator member; the custom marshaler wraps the returned
		/// COM enumerator so that foreach can walk the collection.
		/// </summary>
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
		/// <summary>
		/// DispId 0 is the default member, matching DefaultMember("Item"). The element comes back
		/// as an IDispatch object that callers must cast to the interface they expect.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		object Item([MarshalAs(UnmanagedType.Struct)] object Index);
	}

	[ComImport, TypeIdentifier, Guid("DBF177F2-06DB-4A47-8AAD-C8E12BFD6C86")]
	public interface VCProject : VCProjectItem
	{
		[DispId(0x328)]
		object Configurations
		{
			// The configurations come back as a plain IDispatch object rather than as a typed
			// collection.
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x328)]
			get;
		}
		[DispId(1610809432)]
		VCConfiguration ActiveConfiguration
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809432)]
			get;
		}
	}

	/// <summary>
	/// Has no members here; it exists so that VCProject can declare it as a base interface.
	/// </summary>
	[ComImport, TypeIdentifier, Guid("60DDDAB8-1862-477F-8995-BB83FB33FCDA")]
	public interface VCProjectItem
	{
	}

	/// <summary>
	/// Bound by vtable slot, not by DispId, so the slot of the uncalled GetUnevaluatedPropertyValue
	/// is kept by a gap.
	/// </summary>
	[ComImport, TypeIdentifier, Guid("E642C68E-B883-4F4F-B946-787A07FB3975"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVCRulePropertyStorage
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		string GetEvaluatedPropertyValue([In, MarshalAs(UnmanagedType.BStr)] string bstrPropertyName);
		/// <summary>
		/// Removing or reordering this placeholder would shift SetPropertyValue into the wrong
		/// vtable slot.
		/// </summary>
		void _VtblGap1_1();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetPropertyValue([In, MarshalAs(UnmanagedType.BStr)] string bstrPropertyName, [In, MarshalAs(UnmanagedType.BStr)] string bstrUnevaluatedPropertyValue);
	}
}
