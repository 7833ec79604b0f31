public enum TutorialStep
{
	Mission
}
