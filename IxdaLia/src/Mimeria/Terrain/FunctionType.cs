namespace Mimeria.Terrain
{
	/// <summary>
	/// Shape of a FunctionPart.
	/// </summary>
	public enum FunctionType
	{
		LINEAR,
		SINE,
		COSINE
	}
}
