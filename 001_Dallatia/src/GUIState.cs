/// <summary>
/// The values of LaunchieGUI._guistate; ints so they compare with it directly.
/// </summary>
public static class GUIState{
	public const int WORKING=0;
	public const int PATCHAVAIL=1;
	public const int NOPATCHAVAIL=2;
	public const int DOWNLOADING=3;
	public const int PATCHING=4;
	public const int EXITING=5;
}
