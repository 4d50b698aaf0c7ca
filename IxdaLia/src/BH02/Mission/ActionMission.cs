using System.Globalization;

namespace BH02.Mission
{
	/// <summary>
	/// A mission to do an action a number of times, optionally under a constraint value.
	/// The description key is formatted with the amount as {0} and the constraint value as {1}.
	/// </summary>
	public class ActionMission : AbstractMission
	{
		public int Amount { get; set; }

		public float ConstraintValue { get; set; }

		public string DescriptionKey { get; set; }

		public override string Description
		{
			get
			{
				if (DescriptionKey == null)
				{
					return string.Empty;
				}
				return string.Format(CultureInfo.InvariantCulture, DescriptionKey.Localize(), Amount, ConstraintValue);
			}
		}
	}
}
