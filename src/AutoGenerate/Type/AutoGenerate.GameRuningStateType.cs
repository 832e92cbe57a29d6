/*
 * Top-level game states: build, attack and level map, numbered 1 to 3.
 */
namespace AutoGenerate.Type
{
	public enum GameRuningStateType
	{
		GameBuildState = 1,
		GameAttackState = 2,
		LevelMapState = 3,
	}
}
