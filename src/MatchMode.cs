/// <summary>
/// The mode of a match; it picks the list's title and score format.
/// </summary>
public enum MatchMode {
	DistanceMode,
	SurvivalMode,
	TimeMode,
	CooperationMode,
	EnduranceMode
}
