namespace AssemblyCSharp
{
	/// <summary>
	/// A level object that rests while it lies far ahead of the window; World calls Defrost once it
	/// comes near again.
	/// </summary>
	public interface IFreezable
	{
		void Defrost();
	}
}
