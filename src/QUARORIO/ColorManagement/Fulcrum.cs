namespace QUARORIO.ColorManagement
{
	/// <summary>
	/// One support point of a profile table: where it sits (Index, in the input colour space),
	/// the channel values it gives (Value, in the output colour space), and the Lab colour it
	/// should print (Target) next to the one measured (Current).
	/// </summary>
	public class Fulcrum
	{
		public Fulcrum(ColorValues index, ColorValues value, Lab target, Lab current)
		{
			Index = index;
			Value = value;
			Target = target;
			Current = current;
		}

		public ColorValues Index { get; private set; }

		public ColorValues Value { get; private set; }

		public Lab Target { get; set; }

		public Lab Current { get; private set; }
	}
}
