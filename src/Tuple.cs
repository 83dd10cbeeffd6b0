/// <summary>
/// Two-item immutable tuple with value-style equality, a static Create helper that lets the
/// compiler infer the type arguments, and unpacking through out parameters or a callback.
/// </summary>
public static class Tuple
{
	public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 second)
	{
		return new Tuple<T1, T2>(item1, second);
	}

	public static void Unpack<T1, T2>(this Tuple<T1, T2> tuple, out T1 ref1, out T2 ref2)
	{
		ref1 = tuple.Item1;
		ref2 = tuple.Item2;
	}
}

public sealed class Tuple<T1, T2>
{
	private readonly T1 item1;
	private readonly T2 item2;

	public Tuple(T1 item1, T2 item2)
	{
		this.item1 = item1;
		this.item2 = item2;
	}

	public T1 Item1 {
		get {
			return this.item1;
		}
	}

	public T2 Item2 {
		get {
			return this.item2;
		}
	}

	public override string ToString()
	{
		return string.Format("Tuple({0}, {1})", this.Item1, this.Item2);
	}

	public override int GetHashCode()
	{
		// Combines the item hashes with the 17/23 pattern; a null item contributes 0.
		var hash = 17;
		hash = hash * 23 + (this.item1 == null ? 0 : this.item1.GetHashCode());
		hash = hash * 23 + (this.item2 == null ? 0 : this.item2.GetHashCode());
		return hash;
	}

	public override bool Equals(object o)
	{
		if (!(o is Tuple<T1, T2>))
			return false;

		var tuple = (Tuple<T1, T2>)o;
		// Delegates to == so that Equals and the operator always agree.
		return this == tuple;
	}

	public bool Equals(Tuple<T1, T2> other)
	{
		return this == other;
	}

	public void Unpack(System.Action<T1, T2> unpackerDelegate)
	{
		unpackerDelegate (this.Item1, this.Item2);
	}

	/// <summary>
	/// Handles null tuples, then compares items with object.Equals, which also treats null against
	/// non-null as unequal.
	/// </summary>
	public static bool operator == (Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		if (object.ReferenceEquals (a, null))
			return object.ReferenceEquals (b, null);
		if (object.ReferenceEquals (b, null))
			return false;

		if (a.item1 == null && b.item1 != null)
			return false;
		if (a.item2 == null && b.item2 != null)
			return false;

		return object.Equals (a.item1, b.item1) && object.Equals (a.item2, b.item2);
	}

	public static bool operator != (Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		return !(a == b);
	}
}
