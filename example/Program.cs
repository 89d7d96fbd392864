// The host's part: builds the scenes and runs the game's frames (see README.md).
public static class Program
{
	public static int Main(string[] args) { return 0; }
}
