/*
 * Contract for a mission condition that is checked against a Hashtable of values and can be reset.
 */
using System.Collections;

namespace BH02.Mission
{
	public interface IMissionConstraint
	{
		bool Check(Hashtable data);
		
		void Reset();
	}
}
