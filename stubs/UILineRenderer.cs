// Stand-in for UILineRenderer (Unity UI Extensions): a UI Graphic that would draw a line; with no
// renderer here it keeps its color and enabled state, and nothing more.
using UnityEngine.UI;

public class UILineRenderer : Graphic
{
}
