// Stands in for Prime31's FacebookSessionDefaultAudience: who sees what the app publishes.
public enum FacebookSessionDefaultAudience
{
	Friends
}
