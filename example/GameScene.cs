// PLACEHOLDER by the lead so the example builds: the game-scene helper owns this file and replaces it.
public static partial class Scenes
{
	static void GameScene() { }
	static void GamePrefabs() { }
}
