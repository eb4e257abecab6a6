/// <summary>
/// Owner of the GUI panels that a GUIInterface registers with.
/// </summary>
public class GUIPanelManager
{
}
