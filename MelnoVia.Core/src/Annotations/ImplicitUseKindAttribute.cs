using System;

namespace MelnoVia.Core.Annotations
{
	/// <summary>
	///     Specify how the symbol should be used by the implicit usage rules
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		///     When specified on a type, the type instances
		///     are marked as used implicitly (e.g. as if constructor was called)
		///     even where there is no explicit constructor call
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8,
		/// <summary>
		/// Default is 7, which is Access, Assign and InstantiatedWithFixedConstructorSignature
		/// combined.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,
		Access = 1,
		Assign = 2,
		Default = 7
	}

	/// <summary>
	///     Specify what is considered to be used implicitly
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Itself = 1,
		Members = 2,
		/// <summary>
		/// Itself plus Members, so the value is 3.
		/// </summary>
		WithMembers = Itself | Members,
		Default = Itself
	}
}
