/// <summary>
/// Stages of a turn's screen flow, from course selection through hole play and replays to results;
/// None is 0.
/// </summary>
public enum FlowState
{
	None = 0,
	PlayerOnHole = 1,
	ReplayHole = 2,
	HoleResults = 3,
	EndOfTurn = 4,
	FinalResults = 5,
	CourseInfo = 6,
	CourseSelection = 7,
	HoleResultsTurnOver = 8,
	VersusScreen = 9,
	PreTurnScorecard = 10,
	PreTurnMiniGoalsScreen = 11,
	PostTurnMiniGoalsScreen = 12,
	ReplayHoleFromScoreCard = 13,
	TournamentCourseSelection = 14,
}
