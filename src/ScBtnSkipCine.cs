/// <summary>
/// The button shown during cinematics to skip them; what it runs is set on the button like any ScBtnExecuteFunction.
/// ScUIManager hands it out through GetCineSkipBtn.
/// </summary>
public class ScBtnSkipCine : ScBtnExecuteFunction
{
}
