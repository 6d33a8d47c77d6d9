/// <summary>
/// RandomFrom picks uniformly among the options and needs at least one; SingularPlural gives the
/// singular only for a count of exactly 1.
/// </summary>
public static class GGFormat
{
	public static string RandomFrom(params string[] options)
	{
		return options[UnityEngine.Random.Range(0, options.Length)];
	}

	public static string SingularPlural(string singular, string plural, int count)
	{
		return count == 1 ? singular : plural;
	}
}
